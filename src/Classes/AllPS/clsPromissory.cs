/*
 * Builds XML method calls for an external debit-order service, sends them through
 * clsCalls.GetResponse, and turns the GetPromissory replies into Promissory objects. Those objects
 * hold strings only, and ConvertProm changes them into the typed PromissoryTyped.
 * ProcessAuthentications and GetPromissoryStatus share one call order: open a session with the
 * credentials in the first IntConfig row, take the guid from its reply, make every note request
 * with that guid, then close the session with a CloseAsi call. ProcessAuthentications also writes
 * to the database: for active notes it adds a contract row, links the note to the lay-by
 * agreement, updates the agreement's status and marks the notification as attended.
 */
using FinAdmin;
using FinDataLib;
using IxreRix.ALLPS;
using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using IxreRix.Classes.General;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using System.Xml.Linq;


namespace IxreRix.Classes.AllPS
{
    public static class clsPromissory
    {
        /// <summary>
        /// Builds an AddEmployer method call. Each argument is placed between its tags as passed,
        /// the description escaped as XML text.
        /// </summary>
        public static string BuildAddPromissoryRequest(string guid, string org_cd, string branch_cd, string employer_cd, string employer_desc, string tel_no)
        {
            string req = @"<methods><AddEmployer><guid>" + guid + @"</guid><org_cd>" + org_cd
                    + @"</org_cd><branch_cd>" + branch_cd + @"</branch_cd><employer_cd>" + employer_cd + @"</employer_cd><employer_desc>" + SecurityElement.Escape(employer_desc) + @"</employer_desc><tel_no>" + tel_no + @"</tel_no></AddEmployer></methods>";
            return req;
        }

        /// <summary>
        /// Same layout as the add request, wrapped in an EditEmployer element instead.
        /// </summary>
        public static string BuildEditPromissoryRequest(string guid, string org_cd, string branch_cd, string employer_cd, string employer_desc, string tel_no)
        {
            string req = @"<methods><EditEmployer><guid>" + guid + @"</guid><org_cd>" + org_cd
                    + @"</org_cd><branch_cd>" + branch_cd + @"</branch_cd><employer_cd>" + employer_cd + @"</employer_cd><employer_desc>"
                    + SecurityElement.Escape(employer_desc) + @"</employer_desc><tel_no>" + tel_no + @"</tel_no></EditEmployer></methods>";
            return req;
        }


        /// <summary>
        /// Only the guid, org, branch and employer code identify the record, so no description or
        /// phone number is sent.
        /// </summary>
        public static string BuildDeletePromissoryRequest(string guid, string org_cd, string branch_cd, string employer_cd)
        {
            string req = @"<methods><DeleteEmployer><guid>" + guid + @"</guid><org_cd>" + org_cd
                    + @"</org_cd><branch_cd>" + branch_cd + @"</branch_cd><employer_cd>" + employer_cd + @"</employer_cd></DeleteEmployer></methods>";
            return req;
        }

        /// <summary>
        /// Adds a restart element after promissory_id. GetPromissoryList sends "T" here on its
        /// first call and an empty promissory_id.
        /// </summary>
        public static string BuildGetPromissoryRequest(string guid, string org_cd, string branch_cd, string promissory_id, string restart)
        {
            string req = @"<methods><GetPromissory><guid>" + guid + @"</guid><org_cd>" + org_cd
                    + @"</org_cd><branch_cd>" + branch_cd + @"</branch_cd><promissory_id>" + promissory_id + @"</promissory_id><restart>" + restart + @"</restart></GetPromissory></methods>";
            return req;
        }

        /// <summary>
        /// Same GetPromissory call without the restart element. GetPromissoryNote uses it to fetch
        /// one note by its id.
        /// </summary>
        public static string BuildGetPromissoryRequest(string guid, string org_cd, string branch_cd, string promissory_id)
        {
            string req = @"<methods><GetPromissory><guid>" + guid + @"</guid><org_cd>" + org_cd
                    + @"</org_cd><branch_cd>" + branch_cd + @"</branch_cd><promissory_id>" + promissory_id + @"</promissory_id></GetPromissory></methods>";
            return req;
        }

        /// <summary>
        /// Still calls the GetPromissory method, but selects the note by contract_ref instead of
        /// promissory_id.
        /// </summary>
        public static string BuildGetPromissoryByRefRequest(string guid, string org_cd, string branch_cd, string contract_ref)
        {
            string req = @"<methods><GetPromissory><guid>" + guid + @"</guid><org_cd>" + org_cd
                    + @"</org_cd><branch_cd>" + branch_cd + @"</branch_cd><contract_ref>" + contract_ref + @"</contract_ref></GetPromissory></methods>";
            return req;
        }

        /// <summary>
        /// Reads the org and branch codes from the first IntConfig row. It sends a first
        /// GetPromissory with an empty id and restart "T", deserializes the reply and adds it to
        /// the result list. The caller must pass the guid of an open session.
        /// </summary>
        public static List<Promissory> GetPromissoryList(string guid)
        {
            List<Promissory> ResultList = new List<Promissory>();
            Promissory Prom = new Promissory();

            FinDataLib.FINDataContext context = new FinDataLib.FINDataContext();
            var cfg = new IntConfig();
            cfg = context.IntConfigs.FirstOrDefault();
            string RestartValue = "T";
            string[] Response = new String[2];
            string req = BuildGetPromissoryRequest(guid, cfg.IntOrgCode, cfg.IntBranchCode, "", RestartValue);
            CallResponseBody resp = new CallResponseBody();
            resp = clsCalls.GetResponse(req);
            Prom = DeserializePromissory(resp.CallResult.ToString(), "GetPromissory", out Response);
            ResultList.Add(Prom);
            RestartValue = "F";
            while (RestartValue == "F")
            {
                string req1 = BuildGetPromissoryRequest(guid, cfg.IntOrgCode, cfg.IntBranchCode, "", RestartValue);
                CallResponseBody resp1 = new CallResponseBody();
                resp1 = clsCalls.GetResponse(req1);
                Prom = DeserializePromissory(resp1.CallResult.ToString(), "GetPromissory", out Response);
                ResultList.Add(Prom);

                if (Response[1] != clsMessages.Request_successfully_completed.ToString())
                { RestartValue = "T"; }
                else { RestartValue = "F"; }
            }

            return ResultList;
        }

        /// <summary>
        /// Fetches one note in the session given by guid. ResponseR receives the reply message
        /// pair, and callers test its index 1 as the reply code. If IntConfigs has no row,
        /// FirstOrDefault returns null and reading IntOrgCode throws.
        /// </summary>
        public static Promissory GetPromissoryNote(string guid, string promissory_id, out string[] ResponseR)
        {
            FinDataLib.FINDataContext context = new FinDataLib.FINDataContext();
            var cfg = new IntConfig();
            cfg = context.IntConfigs.FirstOrDefault();
            ResponseR = new String[2];
            string req = BuildGetPromissoryRequest(guid, cfg.IntOrgCode, cfg.IntBranchCode, promissory_id);
            CallResponseBody resp = new CallResponseBody();
            resp = clsCalls.GetResponse(req);
            return DeserializePromissory(resp.CallResult.ToString(), "GetPromissory", out ResponseR);
        }

        /// <summary>
        /// Works like GetPromissoryNote, but the request selects the note by contract reference.
        /// </summary>
        public static Promissory GetPromissoryNoteByRef(string guid, string contract_ref, out string[] ResponseR)
        {
            FinDataLib.FINDataContext context = new FinDataLib.FINDataContext();
            var cfg = new IntConfig();
            cfg = context.IntConfigs.FirstOrDefault();
            ResponseR = new String[2];
            string req = BuildGetPromissoryByRefRequest(guid, cfg.IntOrgCode, cfg.IntBranchCode, contract_ref);
            CallResponseBody resp = new CallResponseBody();
            resp = clsCalls.GetResponse(req);
            return DeserializePromissory(resp.CallResult.ToString(), "GetPromissory", out ResponseR);
        }

        /// <summary>
        /// Parses the reply and deserializes each child of the root whose name is MethodElement. If
        /// several match, the last one wins. If none match, the method returns a new Promissory
        /// with every field null. Response is read from the whole reply string, whatever the
        /// outcome.
        /// </summary>
        public static Promissory DeserializePromissory(string xmlString, string MethodElement, out string[] Response)
        {
            Promissory oProm = new Promissory();
            foreach (XElement oElement in XDocument.Parse(xmlString).Root.Elements(MethodElement))
            {
                // The root name is overridden with MethodElement, so a GetPromissory element maps
                // onto the Promissory type.
                oProm = SerializationUtil.DeserializeSingle<Promissory>(oElement.ToString(), MethodElement);
            }
            Response = clsMessages.GetResponseMessage(xmlString);

            return oProm;
        }

        /// <summary>
        /// Converts the string fields to typed values. A missing date becomes the current UTC time,
        /// a missing number becomes 0, and a missing flag becomes false. Convert.ToInt32 and
        /// Convert.ToDecimal throw on text that is present but not numeric.
        /// </summary>
        public static PromissoryTyped ConvertProm(Promissory Prom)
        {
            PromissoryTyped TypedProm = new PromissoryTyped();

            TypedProm.guid = Prom.guid;
            TypedProm.org_cd = Prom.org_cd;
            TypedProm.branch_cd = Prom.branch_cd;
            TypedProm.promissory_id = Prom.promissory_id;
            TypedProm.loan_ref_no = Prom.loan_ref_no;
            TypedProm.status = Prom.status;
            TypedProm.client_no = Prom.client_no;
            // Convert8NumericDateToDate handles the eight-digit date text, and only its date part
            // is kept. The fallback keeps the time of day, though.
            TypedProm.create_dt = Prom.create_dt != null ? clsGeneralFunctions.Convert8NumericDateToDate(Prom.create_dt).Date : DateTime.Now.ToUniversalTime();
            TypedProm.first_dt = Prom.first_dt != null ? clsGeneralFunctions.Convert8NumericDateToDate(Prom.first_dt).Date : DateTime.Now.ToUniversalTime();
            TypedProm.date_adj = Prom.date_adj != null ? Convert.ToInt32(Prom.date_adj) : 0;
            TypedProm.pmt_cycle = Prom.pmt_cycle != null ? Convert.ToInt32(Prom.pmt_cycle) : 0;
            TypedProm.prom_type = Prom.prom_type;
            // Amounts arrive as whole cents. For example, "150050" becomes 1500.50, and "99"
            // becomes 0.99.
            TypedProm.value = Prom.value != null ? Math.Round(Convert.ToDecimal(Prom.value) / 100, 2) : 0.00M;
            TypedProm.instalment = Prom.instalment != null ? Math.Round(Convert.ToDecimal(Prom.instalment) / 100, 2) : 0.00M;
            TypedProm.ifee_type = Prom.ifee_type != null ? Prom.ifee_type : "N";
            // The percentage is scaled by 100 as well. For example, "1250" becomes 12.50.
            TypedProm.ifee_perc = Prom.ifee_perc != null ? Math.Round(Convert.ToDecimal(Prom.ifee_perc) / 100, 2) : 0.00M; 
            TypedProm.ifee_amt = Prom.ifee_amt != null ? Math.Round(Convert.ToDecimal(Prom.ifee_amt) / 100, 2) : 0.00M; 
            TypedProm.ifee_inst_amt = Prom.ifee_inst_amt != null ? Math.Round(Convert.ToDecimal(Prom.ifee_inst_amt) / 100, 2) : 0.00M; 
            TypedProm.track_cd = Prom.track_cd != null ? Convert.ToInt32(Prom.track_cd) : 0;
            TypedProm.first_amt = Prom.first_amt != null ? Math.Round(Convert.ToDecimal(Prom.first_amt) / 100, 2) : 0.00M;
            TypedProm.max_inst_amt = Prom.max_inst_amt != null ? Math.Round(Convert.ToDecimal(Prom.max_inst_amt) / 100, 2) : 0.00M;
            TypedProm.collection_day = Prom.collection_day != null ? Convert.ToInt32(Prom.collection_day) : 0;
            TypedProm.inst_adj_freq = Prom.inst_adj_freq != null ? Convert.ToInt32(Prom.inst_adj_freq) : 0;
            TypedProm.inst_adj_amt = Prom.inst_adj_amt != null ? Math.Round(Convert.ToDecimal(Prom.inst_adj_amt) / 100, 2) : 0.00M;
            TypedProm.inst_adj_rate = Prom.inst_adj_rate != null ? Math.Round(Convert.ToDecimal(Prom.inst_adj_rate) / 100, 2) : 0.00M;
            // Only the exact text "T" gives true. "F", lowercase "t" and null all give false.
            TypedProm.allow_tracking = Prom.allow_tracking == "T";
            TypedProm.allow_date_chg = Prom.allow_date_chg == "T";
            TypedProm.allow_max_inst = Prom.allow_max_inst == "T";
            TypedProm.mac = Prom.mac;

            return TypedProm;
        }

        /// <summary>
        /// Records a typed note as a contract row for the given lay-by. The client's initials,
        /// surname and employer code come from the agreement's ClientUser, and the note supplies
        /// the amounts. A LayById with no agreement leaves LB null, so reading ClientUser throws.
        /// </summary>
        public static void InsertIntContractFromProm(PromissoryTyped Contract,int LayById)
        {
            using (FinDataLib.FINDataContext db = new FinDataLib.FINDataContext())
            {
                try
                {
                    var LB = new LayByAgreement();
                    LB = db.LayByAgreements.Where(x=> x.LayById == LayById).FirstOrDefault();
                    var NewContract = new InteconContract();
                    NewContract.ClientNumber = Contract.client_no;
                    NewContract.Initials = LB.ClientUser.Initials;
                    NewContract.Surname = LB.ClientUser.LastName;
                    NewContract.Empl = LB.ClientUser.InteconEmployerCode;
                    NewContract.Reference = Contract.loan_ref_no;
                    NewContract.PromissoryID = Contract.promissory_id;
                    NewContract.Status = Contract.status;
                    NewContract.CreateDate = Contract.create_dt;
                    // The contract row stores amounts as double, so the decimal values are cast
                    // here.
                    NewContract.Value = (double)Contract.value;
                    NewContract.InstAmt = (double)Contract.instalment;
                    db.InteconContracts.InsertOnSubmit(NewContract);
                    db.SubmitChanges();

                    using (FinAdmin.LBLocalDataContext LBdb = new LBLocalDataContext())
                    {
                        // Copies the agreement's instalment method into LBLookup through a second
                        // data context, with the Promissory status that ProcessAuthentications
                        // gives the agreement once this call returns. ExecuteCommand passes the
                        // {0} to {2} placeholders as parameters.
                        LBdb.ExecuteCommand("UPDATE LBLookup Set PaymentMethod = {0}, AgreementStatus = {1} WHERE LayById = {2}", LB.InstalmentMethod, (int)enumAgreementStatus.Promissory, LayById);
                    }

                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Pads the id with leading zeros to ten digits after the prefix. For example, 1234 has 4
        /// digits, so the loop adds 6 zeros and the result is "PFN-0000001234".
        /// </summary>
        public static string CreateLoanNumber(int LoanApplicationID)
        {
            int LoanApplicationCount = LoanApplicationID.ToString().Length;
            string Loan_Ref_Number = "PFN-";
            string Builder = "";
            for (int i = 0; i < 10 - LoanApplicationCount; i++)
            {
                Builder = Builder + "0";
            }
            Loan_Ref_Number = Loan_Ref_Number + Builder + LoanApplicationID.ToString();
            return Loan_Ref_Number;
        }

        /// <summary>
        /// Handles the given notifications in one session. Only notifications of type 10 are
        /// processed, and the session is opened only if at least one exists.
        /// </summary>
        public static void ProcessAuthentications(List<Notification> NList, string UserName)
        {
            String guid;
            FinDataLib.IntConfig cfg = new IntConfig();
            FinDataLib.FINDataContext context = new FinDataLib.FINDataContext();
            PromissoryTyped Prom = new PromissoryTyped();
            try
            {

                List<Notification> NTList = new List<Notification>();
                NTList = NList.Where(x => x.NotificationType == 10).ToList();
                if (NTList.Count > 0)
                {
                    cfg = context.IntConfigs.FirstOrDefault();
                    // The session credentials, machine name and product details all come from the
                    // first IntConfig row.
                    var reqSess = clsRequests.BuildOpenAsiRequest(cfg.Int_uid, cfg.Int_pwd, cfg.Int_machine_name, cfg.Int_integrator, cfg.Int_product, cfg.Int_product_version);
                    IxreRix.ALLPS.CallResponseBody respSess = new CallResponseBody();
                    respSess = clsCalls.GetResponse(reqSess);
                    String[] responseSess = new String[2];
                    // Deserializer returns the session guid from the first OpenAsi reply.
                    // Every request that follows in this method must carry that guid.
                    guid = clsRequests.Deserializer(respSess.CallResult.ToString(), out responseSess);
                    if (responseSess[1] == clsMessages.Request_successfully_completed.ToString())
                    {
                        foreach (Notification Item in NTList)
                        {
                            FinDataLib.NextReply NR = new FinDataLib.NextReply();
                            // RecordID points to a NextReply row, and that row holds the
                            // promissory_id to fetch. If no row matches, NR is null and the
                            // condition below throws.
                            NR = context.NextReplies.Where(x => x.Id == Item.RecordID).FirstOrDefault();
                            // Only a reply record with reply_cd 207, response_type 555 and
                            // response_cd 207 leads to a note fetch.
                            if (NR.reply_cd == clsMessages.Request_successfully_completed.ToString() && NR.response_type == "555" && NR.response_cd == clsMessages.Request_successfully_completed.ToString())
                            {
                                String[] Response = new String[2];
                                String promNote = NR.promissory_id;
                                Promissory Promissory = new Promissory();
                                // Prom is built from the note regardless of status. Only ACTIVE
                                // notes lead to any write.
                                Promissory = GetPromissoryNote(guid, promNote, out Response);
                                Prom = ConvertProm(Promissory);
                                if (Promissory.status == "ACTIVE")
                                {
                                    // The match on value, instalment, client, reference, id and
                                    // status stops a second contract row for a note that is
                                    // already recorded.
                                    if (!FinDataLib.clsAgreements.IsInIntContract((double)Prom.value, (double)Prom.instalment, Prom.client_no, Prom.loan_ref_no, Prom.promissory_id, Promissory.status))
                                    {
                                        // Steps run in order: the contract row, then the
                                        // AgreementPromissory link, then the agreement status is
                                        // set to Promissory. The contract insert commits through
                                        // its own context before the link is submitted here.
                                        InsertIntContractFromProm(Prom, Item.LayByID);
                                        AgreementPromissory Ap = new AgreementPromissory();
                                        Ap.IsActive = true;
                                        Ap.LayById = Item.LayByID;
                                        Ap.PromissoryID = Prom.promissory_id;
                                        context.AgreementPromissories.InsertOnSubmit(Ap);
                                        context.SubmitChanges();
                                        context.ExecuteCommand("UPDATE LayByAgreement set LayByStatusId = {0} WHERE LayById = {1}", (int)enumAgreementStatus.Promissory, Item.LayByID);
                                    }
                                    // The notification is marked attended for every ACTIVE note,
                                    // including one already recorded. Notes in any other status
                                    // stay unattended, so a later run handles them again.
                                    context.ExecuteCommand("UPDATE Notifications set Attended = 1,AttendedBy = {0}, DateFinalized = GETDATE() WHERE Id = {1}", UserName, Item.Id);
                                }
                            }
                        }

                        // Closes the session opened above. The reply is parsed with
                        // clsMessages.GetResponseMessage.
                        String reqClose = clsRequests.BuildCloseAsiRequest(guid.ToString());
                        CallResponseBody respClose = new CallResponseBody();
                        respClose = clsCalls.GetResponse(reqClose);
                        String[] responseClose = clsMessages.GetResponseMessage(respClose.CallResult.ToString());
                        context.Connection.Close();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks each given note id within one session. It returns one status row for each id
        /// whose reply code at index 1 is 207. Ids with any other code are left out, so the result
        /// can be shorter than PromIds. UserName is not used here.
        /// </summary>
        public static List<PromissoryStatus> GetPromissoryStatus(List<String> PromIds, string UserName)
        {
            List<PromissoryStatus> PStatusList = new List<PromissoryStatus>();
            String guid;
            FinDataLib.FINDataContext context = new FinDataLib.FINDataContext();
            FinDataLib.IntConfig cfg = new IntConfig();
            try
            {
                cfg = context.IntConfigs.FirstOrDefault();
                var reqSess = clsRequests.BuildOpenAsiRequest(cfg.Int_uid, cfg.Int_pwd, cfg.Int_machine_name, cfg.Int_integrator, cfg.Int_product, cfg.Int_product_version);
                IxreRix.ALLPS.CallResponseBody respSess = new CallResponseBody();
                respSess = clsCalls.GetResponse(reqSess);
                String[] responseSess = new String[2];
                guid = clsRequests.Deserializer(respSess.CallResult.ToString(), out responseSess);
                if (responseSess[1] == clsMessages.Request_successfully_completed.ToString())
                {
                    foreach (String item in PromIds)
                    {
                        string[] Response = new string[2];
                        String PromItem = item;
                        Promissory Promissory = GetPromissoryNote(guid, PromItem, out Response);
                        if (Response[1] == clsMessages.Request_successfully_completed.ToString())
                        {
                            PromissoryStatus tmpPStatus = new PromissoryStatus();
                            // The date and instalment are converted in the same way as in
                            // ConvertProm: eight-digit date text, and cents divided by 100.
                            tmpPStatus.create_dt = Promissory.create_dt != null ? clsGeneralFunctions.Convert8NumericDateToDate(Promissory.create_dt).Date : DateTime.Now.ToUniversalTime();
                            tmpPStatus.status = Promissory.status;
                            tmpPStatus.promissory_id = Promissory.promissory_id;
                            tmpPStatus.instalment = Promissory.instalment != null ? Math.Round(Convert.ToDecimal(Promissory.instalment) / 100, 2) : 0.00M;
                            // Alert is true only when the status text is exactly ACTIVE.
                            tmpPStatus.Alert = Promissory.status == "ACTIVE";
                            PStatusList.Add(tmpPStatus);
                        }
                    }

                    String reqClose = clsRequests.BuildCloseAsiRequest(guid.ToString());
                    CallResponseBody respClose = new CallResponseBody();
                    respClose = clsCalls.GetResponse(reqClose);
                    String[] responseClose = clsMessages.GetResponseMessage(respClose.CallResult.ToString());
                    context.Connection.Close();
                }

            }
            catch (Exception)
            {
                throw;
            }
            // Holds every row added. An empty list means no id got a 207 reply.
            return PStatusList;
        }

        /// <summary>
        /// Raw note as deserialized from the service reply. XmlSerializer matches each property to
        /// a child element of the same name, and every value stays as text.
        /// </summary>
        public class Promissory
        {
            public string guid { get; set; }
            public string org_cd { get; set; }
            public string branch_cd { get; set; }
            public string promissory_id { get; set; }
            public string loan_ref_no { get; set; }
            public string status { get; set; }
            public string client_no { get; set; }
            public string create_dt { get; set; }
            public string first_dt { get; set; }
            public string date_adj { get; set; }
            public string pmt_cycle { get; set; }
            public string prom_type { get; set; }
            public string value { get; set; }
            public string instalment { get; set; }
            public string ifee_type { get; set; }
            public string ifee_perc { get; set; }
            public string ifee_amt { get; set; }
            public string ifee_inst_amt { get; set; }
            public string track_cd { get; set; }
            public string first_amt { get; set; }
            public string max_inst_amt { get; set; }
            public string collection_day { get; set; }
            public string inst_adj_freq { get; set; }
            public string inst_adj_amt { get; set; }
            public string inst_adj_rate { get; set; }
            public string allow_tracking { get; set; }
            public string allow_date_chg { get; set; }
            public string allow_max_inst { get; set; }
            public string mac { get; set; }
        }

        /// <summary>
        /// Typed copy of Promissory made by ConvertProm. Here amounts are in currency units, dates
        /// are DateTime values and the flags are booleans.
        /// </summary>
        public class PromissoryTyped
        {
            public string guid { get; set; }
            public string org_cd { get; set; }
            public string branch_cd { get; set; }
            public string promissory_id { get; set; }
            public string loan_ref_no { get; set; }
            public string status { get; set; }
            public string client_no { get; set; }
            public DateTime create_dt { get; set; }
            public DateTime first_dt { get; set; }
            public int date_adj { get; set; }
            public int pmt_cycle { get; set; }
            public string prom_type { get; set; }
            public decimal value { get; set; }
            public decimal instalment { get; set; }
            public string ifee_type { get; set; }
            public decimal ifee_perc { get; set; }
            public decimal ifee_amt { get; set; }
            public decimal ifee_inst_amt { get; set; }
            public int track_cd { get; set; }
            public decimal first_amt { get; set; }
            public decimal max_inst_amt { get; set; }
            public int collection_day { get; set; }
            public int inst_adj_freq { get; set; }
            public decimal inst_adj_amt { get; set; }
            public decimal inst_adj_rate { get; set; }
            public Boolean allow_tracking { get; set; }
            public Boolean allow_date_chg { get; set; }
            public Boolean allow_max_inst { get; set; }
            public string mac { get; set; }
        }

        /// <summary>
        /// One summary row per note for GetPromissoryStatus.
        /// </summary>
        public class PromissoryStatus
        {
            public string promissory_id { get; set; }
            public DateTime create_dt { get; set; }
            public string status { get; set; }
            public decimal instalment { get; set; }
            public Boolean Alert { get; set; }
        }
    }
}
