/*
 * Keeps dealers registered as employers on the remote service. Request builders concatenate the
 * employer fields into methods XML, and the wrappers send them through clsCalls.GetResponse with
 * org and branch from the first IntConfig row. CreateDealerNumber turns a dealer id and prefix
 * into the employer code that the add, edit and delete wrappers send. UploadDealerToIntecon runs a
 * whole session: it opens with the IntConfig credentials, adds the employer under the returned
 * guid and closes, recording the guid and open state in static fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;
using FinDataLib;
using IxreRix.ALLPS;


namespace IxreRix.Classes.AllPS
{
    public static class clsEmployer
    {
        /// <summary>
        /// Record of one employer as a GetEmployer element returns it; DeserializeEmployer fills
        /// it.
        /// </summary>
        public class Employer
        {
            public string guid { get;set; }
            public string org_cd { get;set; }
            public string branch_cd { get;set; }
            public string employer_cd { get;set; }
            public string employer_desc { get;set; }
            public string tel_no { get;set; }
        }

        /// <summary>
        /// The field is static, so one value is shared by every caller in the process.
        /// UploadDealerToIntecon overwrites it on each open that gets a reply.
        /// </summary>
        public static string SessionGuid;
        /// <summary>
        /// Becomes true after an open reply, and false only when the close reply carries the
        /// success code.
        /// </summary>
        public static bool SessionOpen;

        #region Message Operations
        //Message Building Methods

        public static string BuildAddEmployerRequest(string guid, string org_cd,string branch_cd,string employer_cd,string employer_desc,string tel_no)
        {

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Only employer_desc is escaped with SecurityElement.Escape. The codes and tel_no go
            // in as given, and a null value gives an empty element.
            sb.Append(@"<methods><AddEmployer><guid>" + guid +
                      @"</guid><org_cd>" + org_cd + 
                      @"</org_cd><branch_cd>" + branch_cd +
                      @"</branch_cd><employer_cd>" + employer_cd +
                      @"</employer_cd><employer_desc>" + SecurityElement.Escape(employer_desc) +
                      @"</employer_desc><tel_no>" + tel_no +
                      @"</tel_no></AddEmployer></methods>");
                

            return sb.ToString();
        }


        /// <summary>
        /// Uses the same elements and escaping as the add request, under EditEmployer.
        /// </summary>
        public static string BuildEditEmployerRequest(string guid, string org_cd, string branch_cd, string employer_cd, string employer_desc, string tel_no)
        {

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(@"<methods><EditEmployer><guid>" + guid +
                    @"</guid><org_cd>" + org_cd +
                    @"</org_cd><branch_cd>" + branch_cd +
                    @"</branch_cd><employer_cd>" + employer_cd +
                    @"</employer_cd><employer_desc>" + SecurityElement.Escape(employer_desc) +
                    @"</employer_desc><tel_no>" + tel_no +
                    @"</tel_no></EditEmployer></methods>");


            return sb.ToString();
        }

        /// <summary>
        /// An employer is named here only by guid, org, branch and employer code.
        /// </summary>
        public static string BuildDeleteEmployerRequest(string guid, string org_cd, string branch_cd, string employer_cd)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(@"<methods><DeleteEmployer><guid>" + guid + @"</guid>" +
                                @"<org_cd>" + org_cd + @"</org_cd>" +
                                @"<branch_cd>" + branch_cd + @"</branch_cd>" +
                                @"<employer_cd>" + employer_cd + @"</employer_cd></DeleteEmployer></methods>");    
            return sb.ToString();
        }

        /// <summary>
        /// The restart value is sent as given. GetEmployerList uses "T" for its first call and "F"
        /// after that.
        /// </summary>
        public static string BuildGetEmployerRequest(string guid, string org_cd,string branch_cd,string employer_cd, string restart)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(@"<methods><GetEmployer><guid>" + guid
                        + @"</guid><org_cd>" + org_cd + @"</org_cd>"
                        + @"<branch_cd>" + branch_cd  + @"</branch_cd>"
                        + @"<employer_cd>" + employer_cd + @"</employer_cd>"
                        + @"<restart>" + restart + @"</restart></GetEmployer></methods>");


            return sb.ToString();
        }

        /// <summary>
        /// Pages through employers the same way GetClientList pages through clients. It makes one
        /// call with restart "T", whose code is not checked, then calls with "F" while each reply
        /// code is the success code. Each reply adds one Employer, the last one included, and a
        /// reply with no GetEmployer element adds an empty one.
        /// </summary>
        public static List<Employer> GetEmployerList(string guid)
        {
            List<Employer> Employers = new List<Employer>();
            
            FINDataContext Context = new FINDataContext();
            IntConfig IntConfig = new IntConfig();
            IntConfig = Context.IntConfigs.FirstOrDefault();

            string restart = "T";

            string[] Res = new string[2];

            CallResponseBody ResponseBody = new CallResponseBody();

            string Request = BuildGetEmployerRequest(guid, IntConfig.IntOrgCode, IntConfig.IntBranchCode, "", restart);

            ResponseBody = clsCalls.GetResponse(Request);

            Employer Emp = new Employer();

            Emp = DeserializeEmployer(ResponseBody.CallResult.ToString(), "GetEmployer", out Res);

            Employers.Add(Emp);

            restart = "F";

            while (restart == "F")
            {
                Request = BuildGetEmployerRequest(guid, IntConfig.IntOrgCode, IntConfig.IntBranchCode, "", restart);

                ResponseBody = clsCalls.GetResponse(Request);

                Emp = DeserializeEmployer(ResponseBody.CallResult.ToString(), "GetEmployer", out Res);

                Employers.Add(Emp);

                // A non-success code sets restart to "T", and that only ends the loop.
                if (Res[1] != clsMessages.Request_successfully_completed.ToString())
                    restart = "T";
                else
                    restart = "F";
            }

            return Employers;
        }

        /// <summary>
        /// The employer code comes from CreateDealerNumber, the description from TradingName and
        /// the number from TelNumber. The service's message array comes back through Response.
        /// </summary>
        public static void AddEmployer(string guid, DealerInfo EmpNew, out string[] Response)
        {
            FINDataContext Context = new FINDataContext();
            IntConfig Configs = new IntConfig();
            Configs = Context.IntConfigs.FirstOrDefault();

            CallResponseBody ResponseBody = new CallResponseBody();

            string EmpNumber = CreateDealerNumber(EmpNew.DealerId,EmpNew.PrefixDealer);

            string Request = BuildAddEmployerRequest(guid, Configs.IntOrgCode, Configs.IntBranchCode, EmpNumber, EmpNew.TradingName, EmpNew.TelNumber.ToString());

            ResponseBody = clsCalls.GetResponse(Request);

            Response = clsMessages.GetResponseMessage(ResponseBody.CallResult);
        }

        /// <summary>
        /// Rebuilds the employer code from the dealer id and prefix, so the prefix must match the
        /// one used when the employer was added.
        /// </summary>
        public static void RemoveEmployer(string guid, DealerInfo EmpNew, out string[] Response)
        {
            FINDataContext Context = new FINDataContext();
            IntConfig Configs = new IntConfig();
            Configs = Context.IntConfigs.FirstOrDefault();
            CallResponseBody ResponseBody = new CallResponseBody();

            string Request = BuildDeleteEmployerRequest(guid, Configs.IntOrgCode, Configs.IntBranchCode, CreateDealerNumber(EmpNew.DealerId, EmpNew.PrefixDealer));

            ResponseBody = clsCalls.GetResponse(Request);

            Response = clsMessages.GetResponseMessage(ResponseBody.CallResult);
        }

        /// <summary>
        /// Sends the same three fields as AddEmployer, under EditEmployer.
        /// </summary>
        public static void UpdateEmployer(string guid, DealerInfo EmpNew, out string[] Response)
        {
            FINDataContext Context = new FINDataContext();
            IntConfig Configs = new IntConfig();
            Configs = Context.IntConfigs.FirstOrDefault();

            CallResponseBody ResponseBody = new CallResponseBody();

            string Request = BuildEditEmployerRequest(guid, Configs.IntOrgCode, Configs.IntBranchCode, CreateDealerNumber(EmpNew.DealerId, EmpNew.PrefixDealer), EmpNew.TradingName, EmpNew.TelNumber.ToString());

            ResponseBody = clsCalls.GetResponse(Request);

            Response = clsMessages.GetResponseMessage(ResponseBody.CallResult);
        }
        
        /// <summary>
        /// Parses the same way as DeserializeClient: the last MethodElement child wins, none gives
        /// an empty Employer, and the message array is read from the whole reply.
        /// </summary>
        public static Employer DeserializeEmployer(string xmlString, string MethodElement, out string[] Response)
        {

           Employer oEmp = new Employer();

           XDocument DealerDoc = XDocument.Parse(xmlString);

           IEnumerable<XElement> oEmps = DealerDoc.Root.Elements(MethodElement);

           foreach (XElement oElement in oEmps)
            {
                oEmp = SerializationUtil.DeserializeSingle<Employer>(oElement.ToString(),MethodElement);
            }

           Response = clsMessages.GetResponseMessage(xmlString);

           return oEmp;

        }

        /// <summary>
        /// Returns the AddEmployer reply's message array when the open reply arrives. When the open
        /// reply body is null, it returns the connection message with code "1000" instead. The
        /// using block disposes the data context on every path.
        /// </summary>
        public static string[] UploadDealerToIntecon(DealerInfo EmpNew)
        {
            string[] Response = new string[2];

            using (FINDataContext Context = new FINDataContext())
            {

                IntConfig IntConfig = new IntConfig();
                IntConfig = Context.IntConfigs.FirstOrDefault();

                string Request = clsRequests.BuildOpenAsiRequest(IntConfig.Int_uid, IntConfig.Int_pwd, IntConfig.Int_machine_name,
                                                     IntConfig.Int_integrator, IntConfig.Int_product, IntConfig.Int_product_version);

                CallResponseBody ResponseBody = new CallResponseBody();

                ResponseBody = clsCalls.GetResponse(Request);

                if (ResponseBody != null)
                {

                    // Deserializer's message output fills Response here, but AddEmployer replaces
                    // it next, so the open reply's message is not returned.
                    SessionGuid = clsRequests.Deserializer(ResponseBody.CallResult.ToString(), out Response);
                    SessionOpen = true;

                    AddEmployer(SessionGuid, EmpNew, out Response);

                    // The close is sent whatever the add reply said.
                    string CloseRequest = clsRequests.BuildCloseAsiRequest(SessionGuid.ToString());

                    CallResponseBody CloseResponse = new CallResponseBody();
                    CloseResponse = clsCalls.GetResponse(CloseRequest);

                    // A null close body, or any other code, leaves SessionOpen true while
                    // SessionGuid still holds the guid.
                    if (CloseResponse != null && clsMessages.GetResponseMessage(CloseResponse.CallResult.ToString())[1] == clsMessages.Request_successfully_completed.ToString())
                        SessionOpen = false;
                    else
                        SessionOpen = true;
                }
                else
                {
                    Response[0] = "Could not establish a connection with Intecon!";
                    Response[1] = "1000";
                }
            }

            return Response;

        }

        /// <summary>
        /// Marks a dealer as loaded, stores the IntConfig branch code and the employer code, then
        /// saves with SubmitChanges. An id with no dealer row leaves Dealer null, and reading its
        /// prefix then throws.
        /// </summary>
        public static void UpdateDealerInteconReg(int DealerID)
        {
            using (FINDataContext Context = new FINDataContext())
            {
                IntConfig Configs = new IntConfig();
                Configs = Context.IntConfigs.FirstOrDefault();

                DealerInfo Dealer = new DealerInfo();
                Dealer = Context.DealerInfos.Where(x => x.DealerId == DealerID).FirstOrDefault();

                // The code is built the same way as in AddEmployer, so the stored code matches the
                // one sent as long as the prefix has not changed.
                string InteconCode = CreateDealerNumber(DealerID, Dealer.PrefixDealer);

                Dealer.InteconLoaded = true;
                Dealer.InteconBranchCode = Configs.IntBranchCode;
                Dealer.InteconEmployerCode = InteconCode;
                Context.SubmitChanges();
            }

            return;
         }

        /// <summary>
        /// Left-pads the id with zeros to seven characters and puts the prefix in front. Example:
        /// id 42 with prefix "AB" has length 2, so five zeros are added, giving "AB0000042". Ids of
        /// seven or more digits get no padding, and a null prefix counts as empty.
        /// </summary>
        public static string CreateDealerNumber(int DealerID, string Prefix)
        {
            int Len = DealerID.ToString().Length;
            string Num = "";

            for (int i = 0; i < 7 - Len; i++)
            {
                Num += "0";
            }

            string Code = Prefix + Num + DealerID.ToString();

            return Code;
        }
        #endregion

    }
}
