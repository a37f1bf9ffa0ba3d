/*
 * Builds the XML method strings for adding, editing, deleting and reading clients, sends them
 * through clsCalls.GetResponse, and turns the replies into Client objects or into message arrays
 * from clsMessages.GetResponseMessage. The wrapper methods read the org and branch codes from the
 * first IntConfig row, so that table needs a row; the session guid comes from the caller. Listing
 * repeats GetClient calls and flips the restart flag until a reply code is not the success code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;
using FinDataLib;
using IxreRix.ALLPS;
using System.Windows;

namespace IxreRix.Classes.AllPS
{
    public static class clsClient
    {
        /// <summary>
        /// Flat record of one client as the service returns it. DeserializeClient fills it from a
        /// GetClient element, and AddPFClient sends it back, with cell_tel going into the
        /// cell_tel_no element.
        /// </summary>
        public class Client
        {
            public string guid { get; set; }
            public string org_cd { get; set; }
            public string branch_cd { get; set; }
            public string client_no { get; set; }
            public string surname { get; set; }
            public string initials { get; set; }
            public string first_name { get; set; }
            public string middle_names { get; set; }
            public string id_no { get; set; }
            public string employer_cd { get; set; }
            public string cell_tel { get; set; }
            public string birth_dt { get; set; }
            public string gender { get; set; }
            public string pp_expiry_dt { get; set; }
            public string ppi_country { get; set; }
            public string email_address { get; set; }       
        }

        /// <summary>
        /// Concatenates the values into a methods/AddClient document in a fixed element order. Only
        /// the two name fields, surname and email pass through SecurityElement.Escape, which turns
        /// &lt;, &gt;, &amp;, quotes and apostrophes into entities. The other values go in as
        /// given, so they must hold no markup characters. A null value yields an empty element, for
        /// example &lt;guid&gt;&lt;/guid&gt;.
        /// </summary>
        public static string BuildAddClientRequest(string guid, string org_cd, string branch_cd, string client_no,
                         string id_no, string first_name, string middle_names,
                         string surname, string employer_cd, string cell_tel_no,
                         string birth_dt, string gender, string pp_expiry_dt,
                         string ppi_country, string email_address)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(@"<methods>" +
                        @"<AddClient>" +
                        @"<guid>" + guid + @"</guid>" +
                        @"<org_cd>" + org_cd + @"</org_cd>" +
                        @"<branch_cd>" + branch_cd + @"</branch_cd>" +
                        @"<client_no>" + client_no + @"</client_no>" +
                        @"<id_no>" + id_no + @"</id_no>" +
                        @"<first_name>" + SecurityElement.Escape(first_name) + @"</first_name>" +
                        @"<middle_names>" + SecurityElement.Escape(middle_names) + @"</middle_names>" +
                        @"<surname>" + SecurityElement.Escape(surname) + @"</surname>" +
                        @"<employer_cd>" + employer_cd + @"</employer_cd>" +
                        @"<cell_tel_no>" + cell_tel_no + @"</cell_tel_no>" +
                        @"<birth_dt>" + birth_dt + @"</birth_dt>" +
                        @"<gender>" + gender + @"</gender>" +
                        @"<pp_expiry_dt>" + pp_expiry_dt + @"</pp_expiry_dt>" +
                        @"<ppi_country>" + ppi_country + @"</ppi_country>" +
                        @"<email_address>" + SecurityElement.Escape(email_address) + @"</email_address>" +
                        @"</AddClient>" +
                        @"</methods>");
            return sb.ToString();
        }

        /// <summary>
        /// Uses the same elements, order and escaping as BuildAddClientRequest; only the method
        /// element differs, being EditClient.
        /// </summary>
        public static string BuildEditClientRequest(string guid, string org_cd, string branch_cd, string client_no,
                         string id_no, string first_name, string middle_names,
                         string surname, string employer_cd, string cell_tel_no,
                         string birth_dt, string gender, string pp_expiry_dt,
                         string ppi_country, string email_address)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(@"<methods>" +
                        @"<EditClient>" +
                        @"<guid>" + guid + @"</guid>" +
                        @"<org_cd>" + org_cd + @"</org_cd>" +
                        @"<branch_cd>" + branch_cd + @"</branch_cd>" +
                        @"<client_no>" + client_no + @"</client_no>" +
                        @"<id_no>" + id_no + @"</id_no>" +
                        @"<first_name>" + SecurityElement.Escape(first_name) + @"</first_name>" +
                        @"<middle_names>" + SecurityElement.Escape(middle_names) + @"</middle_names>" +
                        @"<surname>" + SecurityElement.Escape(surname) + @"</surname>" +
                        @"<employer_cd>" + employer_cd + @"</employer_cd>" +
                        @"<cell_tel_no>" + cell_tel_no + @"</cell_tel_no>" +
                        @"<birth_dt>" + birth_dt + @"</birth_dt>" +
                        @"<gender>" + gender + @"</gender>" +
                        @"<pp_expiry_dt>" + pp_expiry_dt + @"</pp_expiry_dt>" +
                        @"<ppi_country>" + ppi_country + @"</ppi_country>" +
                        @"<email_address>" + SecurityElement.Escape(email_address) + @"</email_address>" +
                        @"</EditClient>" +
                        @"</methods>");
            return sb.ToString();
        }

        /// <summary>
        /// A client is named here only by guid, org, branch and client number.
        /// </summary>
        public static string BuildDeleteClientRequest(string guid, string org_cd, string branch_cd, string client_no)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(@"<methods><DeleteClient><guid>" + guid + @"</guid>" +
                                @"<org_cd>" + org_cd + @"</org_cd>" +
                                @"<branch_cd>" + branch_cd + @"</branch_cd>" +
                                @"<client_no>" + client_no + @"</client_no></DeleteClient></methods>");

            return sb.ToString();

        }

        /// <summary>
        /// Adds a restart element after client_no. GetClientList sends "T" on its first call and
        /// "F" on every call after it.
        /// </summary>
        public static string BuildGetClientRequest(string guid, string org_cd, string branch_cd, string client_no, string restart)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();


            sb.Append(@"<methods><GetClient><guid>" + guid + @"</guid><org_cd>" + org_cd
                        + @"</org_cd><branch_cd>" + branch_cd + @"</branch_cd><client_no>" + client_no + @"</client_no>"
                        + @"<restart>" + restart + @"</restart></GetClient></methods>");


            return sb.ToString();
        }
        /// <summary>
        /// Builds the same request without a restart element; GetClient uses it to read one client
        /// by number.
        /// </summary>
        public static string BuildGetClientRequest(string guid, string org_cd, string branch_cd, string client_no)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();


            sb.Append(@"<methods><GetClient><guid>" + guid + @"</guid><org_cd>" + org_cd
                        + @"</org_cd><branch_cd>" + branch_cd + @"</branch_cd><client_no>" + client_no + @"</client_no></GetClient></methods>");


            return sb.ToString();
        }

        /// <summary>
        /// Pages through clients with an empty client number. The first call sends restart "T", and
        /// its reply code is not checked. Each later call sends "F", and the loop goes on while the
        /// reply code equals the success code. Every reply adds one entry, the last one included,
        /// and a reply with no GetClient element adds an empty Client. Example: two successful
        /// continuation replies followed by a different code give a list of four.
        /// </summary>
        public static List<Client> GetClientList(string guid)
        {
            List<Client> Response = new List<clsClient.Client>();
            Client Cli = new Client();

            FINDataContext Context = new FINDataContext();
            IntConfig IntConfig = new IntConfig();
            // FirstOrDefault returns null on an empty table, and the use of IntConfig below then
            // throws.
            IntConfig = Context.IntConfigs.FirstOrDefault();

            string restart = "T";

            string[] Res = new string[2];

            CallResponseBody ResponseBody = new CallResponseBody();

            string Request = BuildGetClientRequest(guid, IntConfig.IntOrgCode, IntConfig.IntBranchCode, "", restart);

            ResponseBody = clsCalls.GetResponse(Request);

            // The first reply's code lands in Res, but the next call overwrites it before anything
            // reads it.
            Cli = clsClient.DeserializeClient(ResponseBody.CallResult.ToString(), "GetClient", out Res);

            Response.Add(Cli);

            restart = "F";

            while (restart == "F")
            {
                Request = BuildGetClientRequest(guid, IntConfig.IntOrgCode, IntConfig.IntBranchCode, "", restart);

                ResponseBody = clsCalls.GetResponse(Request);

                Cli = clsClient.DeserializeClient(ResponseBody.CallResult.ToString(), "GetClient", out Res);

                Response.Add(Cli);

                // Setting restart to "T" only ends the while loop; that value is not sent again.
                if (Res[1] != clsMessages.Request_successfully_completed.ToString())
                    restart = "T";
                else
                    restart = "F";
            }

            return Response;
        }

        /// <summary>
        /// Reads one client by number. The reply's message array is dropped, so a missing client
        /// comes back as an empty Client rather than as an error.
        /// </summary>
        public static Client GetClient(string guid, string ClientNumber)
        {
            Client Response = new Client();

            FINDataContext Context = new FINDataContext();
            IntConfig IntConfig = new IntConfig();
            IntConfig = Context.IntConfigs.FirstOrDefault();

            string[] Res = new string[2];

            CallResponseBody ResponseBody = new CallResponseBody();

            string Request = BuildGetClientRequest(guid, IntConfig.IntOrgCode, IntConfig.IntBranchCode, ClientNumber);

            ResponseBody = clsCalls.GetResponse(Request);

            Response = clsClient.DeserializeClient(ResponseBody.CallResult.ToString(), "GetClient", out Res);

            return Response;
        }

        /// <summary>
        /// Parses the reply, takes the root's children named MethodElement and deserializes each
        /// one into a Client. When several exist the last one wins, and when none exist the new
        /// Client, with all properties null, is returned. The message array is read separately from
        /// the whole reply string. XDocument.Parse throws on text that is not well-formed XML.
        /// </summary>
        public static Client DeserializeClient(string xmlString, string MethodElement, out string[] Response)
        {
            Client oClient = new Client();

            XDocument ClientDoc = XDocument.Parse(xmlString);

            IEnumerable<XElement> oClients = ClientDoc.Root.Elements(MethodElement);

            foreach (XElement oElement in oClients)
            {
                oClient = SerializationUtil.DeserializeSingle<Client>(oElement.ToString(), MethodElement);
            }

            Response = clsMessages.GetResponseMessage(xmlString);

            return oClient;
        }

        /// <summary>
        /// Maps a ClientUser onto the AddClient fields: InteconClientNumber to client_no, LastName
        /// to surname, CellPhone to cell_tel_no, EmailName to email_address and InteconEmployerCode
        /// to employer_cd. Org and branch come from IntConfig, and the service's message array is
        /// returned through Response.
        /// </summary>
        public static void AddClient(string guid, FinDataLib.ClientUser Client, out string[] Response)
        {
            FINDataContext Context = new FINDataContext();
            IntConfig Configs = new IntConfig();
            Configs = Context.IntConfigs.FirstOrDefault();

            CallResponseBody ResponseBody = new CallResponseBody();

            // BirthDate must have a value. It is sent as the integer from ConvertDateTo8Numeric,
            // written out as a string.
            int BirthDate =  FinDataLib.clsDateFunctions.ConvertDateTo8Numeric(Client.BirthDate.Value);
            // A missing passport expiry date is sent as an empty pp_expiry_dt element.
            string ExpiryDate = Client.PPExpiryDate.HasValue ? FinDataLib.clsDateFunctions.ConvertDateTo8Numeric(Client.PPExpiryDate.Value).ToString() : "";

            string Request = BuildAddClientRequest(guid, Configs.IntOrgCode, Configs.IntBranchCode, Client.InteconClientNumber,
                                Client.IdNumber, Client.FirstName, Client.MiddleNames, Client.LastName,
                                Client.InteconEmployerCode, Client.CellPhone, BirthDate.ToString(), Client.Gender, ExpiryDate,
                                Client.PPICountry, Client.EmailName);

            ResponseBody = clsCalls.GetResponse(Request);

            Response = clsMessages.GetResponseMessage(ResponseBody.CallResult);
        }

        /// <summary>
        /// Sends the same field mapping as AddClient, but as an EditClient request.
        /// </summary>
        public static void UpdateClient(string guid, FinDataLib.ClientUser Client, out string[] Response)
        {
            FINDataContext Context = new FINDataContext();
            IntConfig Configs = new IntConfig();
            Configs = Context.IntConfigs.FirstOrDefault();

            int BirthDate = FinDataLib.clsDateFunctions.ConvertDateTo8Numeric(Client.BirthDate.Value);
            string ExpiryDate = Client.PPExpiryDate.HasValue ? FinDataLib.clsDateFunctions.ConvertDateTo8Numeric(Client.PPExpiryDate.Value).ToString() : "";

            CallResponseBody ResponseBody = new CallResponseBody();

            string Request = BuildEditClientRequest(guid, Configs.IntOrgCode, Configs.IntBranchCode, Client.InteconClientNumber,
                               Client.IdNumber, Client.FirstName, Client.MiddleNames, Client.LastName,
                               Client.InteconEmployerCode, Client.CellPhone, BirthDate.ToString(), Client.Gender, ExpiryDate,
                               Client.PPICountry, Client.EmailName);

            ResponseBody = clsCalls.GetResponse(Request);

            Response = clsMessages.GetResponseMessage(ResponseBody.CallResult);
        }

        /// <summary>
        /// Deletes by InteconClientNumber only; the other ClientUser fields are not sent.
        /// </summary>
        public static void RemoveClient(string guid, FinDataLib.ClientUser Client, out string[] Response)
        {
            FINDataContext Context = new FINDataContext();
            IntConfig Configs = new IntConfig();
            Configs = Context.IntConfigs.FirstOrDefault();
            CallResponseBody ResponseBody = new CallResponseBody();

            string Request = BuildDeleteClientRequest(guid, Configs.IntOrgCode, Configs.IntBranchCode, Client.InteconClientNumber);

            ResponseBody = clsCalls.GetResponse(Request);

            Response = clsMessages.GetResponseMessage(ResponseBody.CallResult);
        }

        /// <summary>
        /// Sends a Client record as it stands, taking guid, org and branch from the record itself
        /// instead of from IntConfig. The reply is not returned, so the caller gets no result code.
        /// </summary>
        public static void AddPFClient(Client Client)
        {
            string Request = BuildAddClientRequest(Client.guid, Client.org_cd, Client.branch_cd, Client.client_no,
                                Client.id_no, Client.first_name, Client.middle_names, Client.surname,
                                Client.employer_cd, Client.cell_tel, Client.birth_dt, Client.gender, Client.pp_expiry_dt,
                                Client.ppi_country, Client.email_address);

            clsCalls.GetResponse(Request);
        }
    }
}
