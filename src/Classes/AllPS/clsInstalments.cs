/*
 * Asks the remote debit-order service for instalment records over XML, turns each reply into
 * Instalment objects and saves new ones to the finance database. The dated GetInstalment walks
 * active contracts and takes the highest instalment number already stored for each. It requests
 * that instalment and the next, keeps replies that fall due in the fourteen days up to the given
 * date, and stamps them with client fields from the contract. The other GetInstalment fetches one
 * named instalment; both build the request with BuildGetInstalmentRequest, send it through
 * clsCalls.GetResponse and read it with DeserializeInstalment, whose reply message and code
 * replace the caller's Response array. CreateInstalments then writes the list, skipping rows it
 * finds already stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FinDataLib;
using System.Xml.Linq;
using System.Xml.XPath;
using IxreRix.ALLPS;
using IxreRix.Classes.AllPS;
using System.Globalization;

namespace IxreRix.Classes.AllPS
{
    public static class clsInstalments
    {
         /// <summary>
         /// Builds the GetInstalment call wrapped in a methods root, and every value goes in as
         /// plain text, e.g. inst_num 6 becomes &lt;inst_num&gt;6&lt;/inst_num&gt;.
         /// </summary>
         public static string BuildGetInstalmentRequest(string guid, string org_cd, string branch_cd, string promissory_id,  string inst_num)
        {
            return
                   "<methods>" +
                       "<GetInstalment>" +
                       "<guid>" + guid + "</guid>" +
                       "<org_cd>" + org_cd + "</org_cd>" +
                       "<branch_cd>" + branch_cd + "</branch_cd>" +
                       "<promissory_id>" + promissory_id + "</promissory_id>" +
                       "<inst_num>" + inst_num + "</inst_num>" +
                       "</GetInstalment>" +
                   "</methods>";
        }

        /// <summary>
        /// FromDate drives both the contract filter (created no more than 12 months before it) and
        /// the 14-day window an instalment date must fall in. Response returns the last reply's
        /// message and code, or "1000" in slot 1 when no reply came back.
        /// </summary>
        public static List<Instalment> GetInstalment(string guid, DateTime FromDate, out string[] Response)
        {
            List<Instalment> NRList = new List<Instalment>();
        using (FINDataContext lDB = new FINDataContext())
            {
                
                //Obtain integration settings from database
                FinDataLib.IntConfig IntRec = new FinDataLib.IntConfig();
                // Only the first configuration row is read, and its organisation and branch codes
                // go into every request below.
                IntRec = lDB.IntConfigs.FirstOrDefault();
                // Three slots are made here, but each reply swaps in a new array from
                // GetResponseMessage or DeserializeInstalment.
                Response = new string[3];
                CallResponseBody  GetInstalmentResponse = new CallResponseBody();
                using (FINDataContext DBContext = new FINDataContext())
                {                    
                // Active contracts with 10-character promissory IDs, created within a year before
                // FromDate, are loaded into a list first, so the query runs once before any
                // service call is made.
                foreach (InteconContract ptc in DBContext.InteconContracts.Where(x => x.CreateDate >= FromDate.AddMonths(-12) && x.Status == "ACTIVE" && x.PromissoryID.Length == 10 && x.AgreementPromissory.InteconInstallments.Max(i => i.Installment < 12)).ToList())
                {

                    // Seeds the code with the success value 207 so the while loop starts, because
                    // any text other than Instalment_not_found's keeps it running.
                    Response[1] = clsMessages.Request_successfully_completed.ToString();
                    while (Response[1] != clsMessages.Instalment_not_found.ToString())
                    {
                        // Inst is the highest instalment number already stored for this contract,
                        // and the requests below start from it.
                        var Inst = (ptc.AgreementPromissory.InteconInstallments == null) ? 0 : ptc.AgreementPromissory.InteconInstallments.Max(x => x.Installment);
                        DateTime InstDate = ptc.AgreementPromissory.InteconInstallments.Where(x => x.Installment == Inst).Select(x => x.InstDate).FirstOrDefault();
                        if (InstDate <= FromDate.AddDays(-32) && InstDate >= FromDate)
                        {
                            Response[1] = clsMessages.Instalment_not_found.ToString();
                            break;
                        }
                        // At instalment 12 the stop marker is set, yet the for loop below still
                        // asks for 12 and 13 before the while test ends this contract.
                        if (Inst == 12)
                        {
                            Response[1] = clsMessages.Instalment_not_found.ToString();
                        }
                        // Numbers past 12 leave the contract without sending any request.
                        if (Inst > 12)
                        {
                            break;
                        }
                        // Requests the stored top instalment and the one after it, e.g. Inst 5
                        // asks for 5 and then 6.
                        for (int i = Inst; i < Inst + 2; i++)
                        {
                            var xmlRequest = BuildGetInstalmentRequest(guid, IntRec.IntOrgCode, IntRec.IntBranchCode, ptc.PromissoryID, i.ToString());
                            GetInstalmentResponse = clsCalls.GetResponse(xmlRequest);

                            if (GetInstalmentResponse != null)
                            {
                                // Response now holds the reply's own reply_str and reply_cd.
                                Response = clsMessages.GetResponseMessage(GetInstalmentResponse.CallResult);
                                // A not-logged-in or not-found reply stops this pass over the two
                                // numbers before the later one is asked for.
                                if (Response[1] == clsMessages.User_not_logged_in.ToString() || Response[1] == clsMessages.Instalment_not_found.ToString())
                                {
                                    break;
                                }
                                else
                                {
                                    List<Instalment> tmpList = new List<Instalment>();
                                    // Deserialising replaces Response again with the message and
                                    // code read from the same reply.
                                    tmpList = (DeserializeInstalment(GetInstalmentResponse.CallResult.ToString(), "GetInstalment", out Response));

                                    // Service dates arrive as yyyyMMdd text, and only the first
                                    // record's date decides whether the whole batch is kept. A
                                    // failure reply holds no instalment and keeps nothing.
                                    DateTime InstalmentDate = Response[1] == clsMessages.Request_successfully_completed.ToString() ? DateTime.ParseExact(tmpList[0].inst_dt, "yyyyMMdd", CultureInfo.InvariantCulture) : DateTime.MinValue;
                                    // The batch is kept only if that date lies from 14 days before
                                    // FromDate up to FromDate, both ends included.
                                    if (InstalmentDate <= FromDate && InstalmentDate >= FromDate.AddDays(-14))
                                    {
                                       
                                        foreach (Instalment inst in tmpList)
                                        {
                                            // Client details are copied from the local contract
                                            // row, Bank is blanked and Contract_Number is fixed to
                                            // NA.
                                            inst.client_number = ptc.ClientNumber;
                                            inst.Bank = "";
                                            inst.Empl = ptc.Empl;
                                            inst.Reference = ptc.Reference;
                                            // Surname is stored as surname, a comma and space,
                                            // then initials.
                                            inst.Surname = ptc.Surname + ", " + ptc.Initials;
                                            inst.Contract_Number = "NA"; 
                                        }
                                        NRList.AddRange(tmpList);
                                    }

                                    // Once the second number has been handled the stop marker is
                                    // set, so the while loop ends for this contract after both
                                    // requests.
                                    if (i == Inst + 1)
                                    {
                                        Response[1] = clsMessages.Instalment_not_found.ToString();
                                    }
                                }
                            }
                            else
                            {
                                Response[0] = "Could not establish a connection with Intecon!";
                                // Code 1000 marks that clsCalls.GetResponse returned null.
                                Response[1] = "1000";
                            }
                        }
                        // A not-logged-in reply, or none at all, ends the walk with that code.
                        if (Response[1] == clsMessages.User_not_logged_in.ToString() || Response[1] == "1000")
                        {
                            return NRList;
                        }
                    }
                }
                // Returns every kept instalment across all contracts, or an empty list when none
                // matched.
                return NRList;
            }
            }
            
        }

        /// <summary>
        /// Fetches one instalment by promissory ID and number. The list stays empty when the reply
        /// code equals Instalment_not_found's text, and Response slot 1 holds "1000" when no reply
        /// came.
        /// </summary>
        public static List<Instalment> GetInstalment(string guid, string promissory_id, string inst_num, out string[] Response)
        {
            List<Instalment> NRList = new List<Instalment>();
            using (FINDataContext lDB = new FINDataContext())
            {

                //Obtain integration settings from database
                FinDataLib.IntConfig IntRec = new FinDataLib.IntConfig();
                IntRec = lDB.IntConfigs.FirstOrDefault();
                Response = new string[3];
                CallResponseBody GetInstalmentResponse = new CallResponseBody();

                var xmlRequest = BuildGetInstalmentRequest(guid, IntRec.IntOrgCode, IntRec.IntBranchCode, promissory_id, inst_num);
                GetInstalmentResponse = clsCalls.GetResponse(xmlRequest);

                if (GetInstalmentResponse != null)
                {
                    Response = clsMessages.GetResponseMessage(GetInstalmentResponse.CallResult);
                    // Any other code, failure codes included, goes on to DeserializeInstalment,
                    // which returns whatever GetInstalment elements the reply holds.
                    if (Response[1] != clsMessages.Instalment_not_found.ToString()) { 
                    {
                                    
                        List<Instalment> tmpList = new List<Instalment>();
                        tmpList = (DeserializeInstalment(GetInstalmentResponse.CallResult.ToString(), "GetInstalment", out Response));
                        
                        NRList.AddRange(tmpList);
                    }
                }
                }
                else
                {
                    Response[0] = "Could not establish a connection with Intecon!";
                    Response[1] = "1000";
                
            }

                return NRList;
            }


        }
        /// <summary>
        /// Parses the reply text and turns each direct child of the root named MethodElement into
        /// an Instalment through SerializationUtil. It reports the reply message and code in
        /// Response, and a reply with no such child gives an empty list.
        /// </summary>
        public static List<Instalment> DeserializeInstalment(string xmlString, string MethodElement, out string[] Response)
        {
            List<Instalment> NRList = new List<Instalment>();
            
            XDocument xDoc = XDocument.Parse(xmlString);


            // Only slots 0 and 1 are filled below, so slot 2 stays null.
            Response = new string[3];

            foreach (XElement tmp in xDoc.Root.Elements(MethodElement))
            {
                Instalment instalment = new Instalment();
                instalment = SerializationUtil.DeserializeSingle<Instalment>(tmp.ToString(), MethodElement);
                NRList.Add(instalment);
                
            }
            string[] Messages = new string[2];
            // reply_str and reply_cd are looked up across the whole reply, not per record, so all
            // records share one message and code.
            Messages = clsMessages.GetResponseMessage(xmlString);
            Response[0] = Messages[0];
            Response[1] = Messages[1];

            return NRList;
        }
        /// <summary>
        /// Every field is text with the service's element names, and conversion to dates and
        /// numbers happens in CreateInstalments.
        /// </summary>
        public class Instalment
        {
            /// <summary>
            /// client_number through Contract_Number are set by the dated GetInstalment from the
            /// local contract.
            /// </summary>
            public string client_number { get; set; }
            public string Surname { get; set; }
            public string Empl { get; set; }
            public string Bank { get; set; }
            public string Reference { get; set; }
            public string Contract_Number { get; set; }
            public string promissory_id { get; set; }
            public string inst_num { get; set; }
            public string reply_cd { get; set; }
            public string reply_str { get; set; }
            /// <summary>
            /// inst_dt is yyyyMMdd text, as both ParseExact calls expect.
            /// </summary>
            public string inst_dt { get; set; }
            public string tracking_cd { get; set; }
            public string status { get; set; }
            /// <summary>
            /// amount is in hundredths, and CreateInstalments divides it by 100.
            /// </summary>
            public string amount { get; set; }
            public string ifee_inst_amt { get; set; }
            public string pmt_stream { get; set; }
            
        }
        /// <summary>
        /// Maps each Instalment to an InteconInstallment row and inserts it only when
        /// clsAgreements.IsInIntInstallments returns false for its amount, status, number, client,
        /// reference, promissory ID and date.
        /// </summary>
        public static void CreateInstalments(List<Instalment> NRList)
        {
            foreach (Instalment inst in NRList)
            {
                InteconInstallment Insttmp = new InteconInstallment();
                Insttmp.IntClientNumber = inst.client_number;
                Insttmp.Surname = inst.Surname;
                Insttmp.Empl = inst.Empl;
                Insttmp.TType = inst.pmt_stream;
                Insttmp.Bank = inst.Bank;
                Insttmp.Reference = inst.Reference;
                Insttmp.PromissoryID = inst.promissory_id;
                Insttmp.InstStatus = inst.status;
                // inst_num and tracking_cd must be integer text, since Convert.ToInt32 throws
                // otherwise and the remaining items are then not saved.
                Insttmp.Installment = Convert.ToInt32(inst.inst_num);
                // Every saved row is marked Monthly with contract number NA, whatever the reply
                // holds.
                Insttmp.Cycle = "Monthly";
                Insttmp.InstDate = DateTime.ParseExact(inst.inst_dt, "yyyyMMdd", CultureInfo.InvariantCulture);
                // The numeric tracking code becomes a clsEnums.Tracking value, which is stored as
                // that value's description text.
                Insttmp.Track = clsEnums.GetDescription(clsEnums.GetEnumValue<clsEnums.Tracking>(Convert.ToInt32(inst.tracking_cd)));//GetTracking of tracking_cd
                // Hundredths become currency units, e.g. an amount of "12550" is stored as 125.5.
                Insttmp.Amount = Convert.ToDouble(inst.amount) / 100;
                Insttmp.Contract_Number = "NA";
                
                if (!clsAgreements.IsInIntInstallments(Insttmp.Amount, Insttmp.InstStatus, Insttmp.Installment, Insttmp.IntClientNumber, Insttmp.Reference, Insttmp.PromissoryID, Insttmp.InstDate))
                {
                    clsAgreements.InsertIntInstallment(Insttmp);
                }
            }
        }
       
    }
   
  
}
