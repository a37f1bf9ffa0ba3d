/*
 * Pulls queued replies from the service in batches. GetNextReply chooses a plain or a dated
 * GetNextReply request once, then sends that same request repeatedly. It adds each reply's
 * NextReply items to one list until a reply carries a code other than success, no reply arrives,
 * or an exception is thrown. The returned three-slot array holds the message, the code and, on
 * failures, "Error".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using FinDataLib;
using IxreRix.ALLPS;
using IxreRix.Classes.General;


namespace IxreRix.Classes.AllPS
{
    public static class clsGetNextReply
    {

        /// <summary>
        /// Always asks with rsp_count 20 and no date.
        /// </summary>
        public static string BuildGetNextReplyRequest(string guid, string org_cd, string branch_cd)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(@"<methods><GetNextReply><guid>" + guid
                        + @"</guid><org_cd>" + org_cd + @"</org_cd>"
                        + @"<branch_cd>" + branch_cd + @"</branch_cd>"
                        + @"<rsp_count>20</rsp_count></GetNextReply></methods>");


            return sb.ToString();
        }

        /// <summary>
        /// Sends a type element instead of rsp_count; GetNextReply does not use this overload.
        /// </summary>
        public static string BuildGetNextReplyRequest(string guid, string org_cd, string branch_cd,string type)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(@"<methods><GetNextReply><guid>" + guid
                        + @"</guid><org_cd>" + org_cd + @"</org_cd>"
                        + @"<branch_cd>" + branch_cd + @"</branch_cd>"
                        + @"<type>" + type + @"</type></GetNextReply></methods>");


            return sb.ToString();
        }

        /// <summary>
        /// start_dt is inserted as given; GetNextReply formats it with ConvertDateToCCYYMMDD first.
        /// </summary>
        public static string BuildGetNextReplyDateRequest(string guid, string org_cd, string branch_cd,string start_dt)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(@"<methods><GetNextReply><guid>" + guid
                        + @"</guid><org_cd>" + org_cd + @"</org_cd>"
                        + @"<branch_cd>" + branch_cd + @"</branch_cd>"
                        + @"<start_dt>" + start_dt + @"</start_dt>"
                        + @"<rsp_count>20</rsp_count></GetNextReply></methods>");


            return sb.ToString();
        }


        /// <summary>
        /// Response starts as three nulls, so the loop condition holds on the first pass. Each pass
        /// deserializes the same reply text that set Response, so after a batch the while test only
        /// ever sees the success code in Response[1]. When ByDate is false, FromDate is ignored.
        /// </summary>
        public static List<NextReply> GetNextReply(string guid, bool ByDate, DateTime FromDate, out string[] Response)
        {
            FINDataContext Context = new FINDataContext();
            IntConfig IntConfig = new IntConfig();
            IntConfig = Context.IntConfigs.FirstOrDefault();

            string Request = "";

            Response = new string[3];

            List<NextReply> oNextReply = new List<NextReply>();

             CallResponseBody ResponseBody = new CallResponseBody();

            if (ByDate == true)
            {
                string FormattedDate = clsGeneralFunctions.ConvertDateToCCYYMMDD(FromDate);

                Request = BuildGetNextReplyDateRequest(guid, IntConfig.IntOrgCode, IntConfig.IntBranchCode,FormattedDate);
            }
            else
            {
                Request = BuildGetNextReplyRequest(guid, IntConfig.IntOrgCode, IntConfig.IntBranchCode);
            }

            try
            {
                while (Response[1] != clsMessages.Response_record_not_found.ToString())
                {
                    // A full garbage collection and a wait for finalizers run before every call,
                    // adding their cost to each pass.
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();

                    ResponseBody = clsCalls.GetResponse(Request);

                    // Any reply but a batch ends the fetch with its code, 3025 when none is left, and
                    // no reply at all ends it with 1000.
                    if (ResponseBody != null)
                    {
                        Response = clsMessages.GetResponseMessage(ResponseBody.CallResult);
                        if (Response[1] != clsMessages.Request_successfully_completed.ToString())
                            break;

                        List<NextReply> oReplys = new List<NextReply>();

                        // The out parameter replaces Response with a new array whose third slot is
                        // null.
                        oReplys = DeserializeNextReply(ResponseBody.CallResult.ToString(), "GetNextReply", out Response);

                        oNextReply.AddRange(oReplys);

                        // Clears the third slot, so only the failure paths leave "Error" in it.
                        Response[2] = "";
                    }
                    else
                    {
                        Response[0] = "Could not establish a connection with Intecon!";
                        Response[1] = "1000";
                        Response[2] = "Error";
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The replies already read are kept, and the failure is reported as the system error
                Response = new string[] { ex.Message, clsMessages.A_system_error_was_encountered.ToString(), "Error" };
            }

            return oNextReply;

        }

        
        /// <summary>
        /// Turns every MethodElement child of the root into a NextReply, keeping document order; a
        /// reply with no such child gives an empty list. Response gets the message and the code,
        /// and its third slot is left null.
        /// </summary>
        public static List<NextReply> DeserializeNextReply(string xmlString, string MethodElement, out string[] Response)
        {
            List<NextReply> Replys = new List<NextReply>();

            XDocument ReplyDoc = XDocument.Parse(xmlString);

            Response = new string[3];

            string[] xResponse;

            IEnumerable<XElement> oItems = ReplyDoc.Root.Elements(MethodElement);

            foreach (XElement oElement in oItems)
            {
                NextReply Reply = new NextReply();
                Reply = SerializationUtil.DeserializeSingle<NextReply>(oElement.ToString(),MethodElement);
                Replys.Add(Reply);
            }

            xResponse = clsMessages.GetResponseMessage(xmlString);

            Response[0] = xResponse[0];
            Response[1] = xResponse[1];

            return Replys;
        }
    }

}
