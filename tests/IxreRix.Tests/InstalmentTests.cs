/*
 * Checks reading and saving instalments, and the reply queue, against the service and the finance
 * database. Instalments fetched by GetInstalment, either for one note or due by a date, are passed
 * to CreateInstalments, which writes them to InteconInstallment; the tests read those rows back
 * through a fresh FINDataContext. GetNextReply is checked for replies from a date and then by
 * count, and both kinds of call return empty with reply 3000 once the session is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FinDataLib;
using IxreRix.Classes.AllPS;
using Xunit;

public class InstalmentTests
{
    [Fact]
    public void An_instalment_is_fetched_and_saved_once()
    {
        string guid = Helpers.OpenSession();
        string[] Response;
        List<clsInstalments.Instalment> list = clsInstalments.GetInstalment(guid, "P000000001", "1", out Response);
        Assert.Equal("20261201", list.Single().inst_dt);
        clsInstalments.CreateInstalments(list);
        // Saving the same list twice must still leave a single stored row, which the Single below
        // checks.
        clsInstalments.CreateInstalments(list);

        InteconInstallment saved = new FINDataContext().InteconInstallments.Single(x => x.PromissoryID == "P000000001" && x.Installment == 1);
        // Amount is compared as the double 125.0, and the date string "20261201" is stored as 1
        // December 2026.
        Assert.Equal(new object[] { 125.0, "3 days", new DateTime(2026, 12, 1), "NAEDO", "Monthly" }, new object[] { saved.Amount, saved.Track, saved.InstDate, saved.TType, saved.Cycle });

        Assert.Empty(clsInstalments.GetInstalment(guid, "P000000001", "9", out Response));
        Assert.Equal("3024", Response[1]);
        Helpers.CloseSession(guid);
    }

    [Fact]
    public void The_instalments_due_are_collected_for_the_active_contracts()
    {
        Helpers.Sql("INSERT INTO InteconContract (ClientNumber, Initials, Surname, Empl, Reference, PromissoryID, Status, CreateDate, Value, InstAmt) VALUES ('C000001', 'T', 'Mokoena', 'PF0000900', 'PFN-0000000002', 'P000000002', 'ACTIVE', '2026-07-01', 1200, 100)");
        Helpers.Sql("INSERT INTO AgreementPromissory VALUES ('P000000002', TRUE, @p0)", Helpers.NextId());
        // With instalment 3 of P000000002 already stored, the list due by 10 December gives
        // instalment number 4 for that note.
        Helpers.Sql("INSERT INTO InteconInstallment (PromissoryID, Installment, InstDate, Amount) VALUES ('P000000002', 3, '2026-10-01', 100)");
        // A second active contract for the same client has no names or reference; the call must
        // still return, and only the P000000002 row is checked.
        Helpers.Sql("INSERT INTO InteconContract (ClientNumber, PromissoryID, Status, CreateDate, Value, InstAmt) VALUES ('C000001', 'P000000099', 'ACTIVE', '2026-07-01', 1200, 100)");
        Helpers.Sql("INSERT INTO AgreementPromissory VALUES ('P000000099', TRUE, @p0)", Helpers.NextId());
        Helpers.Sql("INSERT INTO InteconInstallment (PromissoryID, Installment, InstDate, Amount) VALUES ('P000000099', 3, '2026-10-01', 100)");
        string guid = Helpers.OpenSession();
        string[] Response;
        List<clsInstalments.Instalment> due = clsInstalments.GetInstalment(guid, new DateTime(2026, 12, 10), out Response);
        clsInstalments.Instalment fourth = due.Single(x => x.promissory_id == "P000000002");
        // Surname joins the surname and initials as "Mokoena, T", and Contract_Number comes back
        // as "NA" here.
        Assert.Equal(new[] { "4", "C000001", "Mokoena, T", "PFN-0000000002", "NA" }, new[] { fourth.inst_num, fourth.client_number, fourth.Surname, fourth.Reference, fourth.Contract_Number });
        clsInstalments.CreateInstalments(due);
        Assert.Equal("Mokoena, T", new FINDataContext().InteconInstallments.Single(x => x.PromissoryID == "P000000002" && x.Installment == 4).Surname);

        Helpers.CloseSession(guid);
        // After the close, the same query returns an empty list and reply 3000.
        Assert.Empty(clsInstalments.GetInstalment(guid, new DateTime(2026, 12, 10), out Response));
        Assert.Equal("3000", Response[1]);
    }

    [Fact]
    public void Queued_replies_are_fetched_from_a_date_then_by_count_once()
    {
        string guid = Helpers.OpenSession();
        string[] Response;
        Assert.Equal(new[] { "P000000001" }, clsGetNextReply.GetNextReply(guid, true, new DateTime(2026, 11, 25), out Response).Select(x => x.promissory_id));
        NextReply rest = clsGetNextReply.GetNextReply(guid, false, DateTime.Now, out Response).Single();
        Assert.Equal(new[] { "207", "555", "207", "P000000003" }, new[] { rest.reply_cd, rest.response_type, rest.response_cd, rest.promissory_id });
        Assert.Equal("3025", Response[1]);
        Assert.Empty(clsGetNextReply.GetNextReply(guid, false, DateTime.Now, out Response));

        Helpers.CloseSession(guid);
        Assert.Empty(clsGetNextReply.GetNextReply(guid, false, DateTime.Now, out Response));
        Assert.Equal("3000", Response[1]);
    }
}
