/*
 * Looks up whether an instalment or contract row with given values is already stored, and inserts
 * instalment rows. Each call works on its own context, which is disposed when it returns.
 */
using System;
using System.Linq;

namespace FinDataLib
{
    public static class clsAgreements
    {
        //The text fields are compared after the fetch, so that a null matches a stored null
        public static bool IsInIntInstallments(double Amount, string InstStatus, int Installment, string IntClientNumber, string Reference, string PromissoryID, DateTime InstDate)
        {
            using (FINDataContext Context = new FINDataContext())
            {
                // Only the promissory id and instalment number are filtered in SQL. The amount
                // must equal the stored double exactly, and the date must match to the tick.
                return Context.InteconInstallments.Where(x => x.PromissoryID == PromissoryID && x.Installment == Installment).ToList()
                    .Any(x => x.Amount == Amount && x.InstStatus == InstStatus && x.IntClientNumber == IntClientNumber && x.Reference == Reference && x.InstDate == InstDate);
            }
        }

        public static void InsertIntInstallment(InteconInstallment Installment)
        {
            using (FINDataContext Context = new FINDataContext())
            {
                Context.InteconInstallments.InsertOnSubmit(Installment);
                // SubmitChanges fills the generated Id on the object the caller passed.
                Context.SubmitChanges();
            }
        }

        public static bool IsInIntContract(double Value, double InstAmt, string ClientNumber, string Reference, string PromissoryID, string Status)
        {
            using (FINDataContext Context = new FINDataContext())
            {
                return Context.InteconContracts.Where(x => x.PromissoryID == PromissoryID).ToList()
                    .Any(x => x.Value == Value && x.InstAmt == InstAmt && x.ClientNumber == ClientNumber && x.Reference == Reference && x.Status == Status);
            }
        }
    }
}
