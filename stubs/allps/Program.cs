/*
 * Stand-in for the ALLPS debit-order collection web service, which can't be had here. It answers
 * the SOAP 1.1 Call operation on http://127.0.0.1:{port}/ and keeps its state in memory: its user,
 * organisation and branch, the employers and clients it starts with, and the promissory notes,
 * instalments and queued replies that come from the clients' authorisations outside the program,
 * all from the data file named by its argument (allps.xml beside it). A record is an element named
 * after the Get method that returns it; its attributes are the reply's fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

static class Program
{
    static XElement data;
    static readonly Dictionary<string, Dictionary<string, int>> sessions = new Dictionary<string, Dictionary<string, int>>();
    static readonly Dictionary<int, string> texts = new Dictionary<int, string>
    {
        [207] = "Request successfully completed", [3000] = "User not logged in", [3001] = "Invalid Organisation code",
        [3002] = "Invalid Branch code", [3005] = "Employer added successfully", [3006] = "Employer already exists",
        [3008] = "Employer deleted successfully", [3009] = "Employer referenced by clients. Employer not deleted",
        [3013] = "The Identity Number has already been used", [3014] = "Client added successfully",
        [3015] = "Client already exists", [3016] = "Client referenced by contracts. Client not deleted",
        [3017] = "The employer code is invalid", [3021] = "Client not found", [3022] = "Employer not found",
        [3023] = "Promissory note not found", [3024] = "Instalment not found", [3025] = "Response record not found",
        [3027] = "Invalid user name or password", [3045] = "A system error was encountered",
    };

    static void Main(string[] args)
    {
        data = XElement.Load(args.Length > 0 ? args[0] : "allps.xml");
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + (string)data.Attribute("port") + "/");
        listener.Start();
        Console.WriteLine("ALLPS stand-in listening on " + listener.Prefixes.First());
        while (true)
        {
            var context = listener.GetContext();
            string request = XDocument.Load(context.Request.InputStream).Descendants().First(e => e.Name.LocalName == "request").Value;
            XElement answer;
            try { answer = Answer(XElement.Parse(request).Elements().First()); }
            catch (System.Xml.XmlException)
            {
                // Text that isn't well-formed XML gets the system error, under the method name it starts with
                string method = Regex.Match(request, @"<methods>\s*<(\w+)").Groups[1].Value;
                answer = Reply(method == "" ? "methods" : method, 3045);
            }
            string result = answer.ToString(SaveOptions.DisableFormatting);
            byte[] body = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>"
                + "<CallResponse xmlns=\"http://intecon.co.za/webservices/allps/\"><CallResult>" + SecurityElement.Escape(result)
                + "</CallResult></CallResponse></s:Body></s:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    static XElement Reply(string method, int code, params XElement[] records)
    {
        if (records.Length == 0) records = new[] { new XElement(method) };
        return new XElement("responses", records.Select(r => new XElement(method, r.Attributes().Select(a => new XElement(a.Name, a.Value)),
            new XElement("reply_cd", code), new XElement("reply_str", texts[code]))));
    }

    static XElement Find(string kind, string field, string value)
    {
        return data.Elements(kind).FirstOrDefault(r => (string)r.Attribute(field) == value);
    }

    // The record named by the call's key field, or with restart the session's cursor: T the first, F the next
    static XElement Get(XElement call, Dictionary<string, int> cursors, string key, string value, int notFound)
    {
        string method = call.Name.LocalName;
        XElement record;
        if (value != "") record = Find(method, key, value);
        else
        {
            cursors[method] = Field(call, "restart") == "T" ? 0 : cursors.GetValueOrDefault(method) + 1;
            record = data.Elements(method).ElementAtOrDefault(cursors[method]);
        }
        return record == null ? Reply(method, notFound) : Reply(method, 207, record);
    }

    static string Field(XElement call, string name) { return ((string)call.Element(name) ?? "").Trim(); }

    // A new record of kind from the call's fields, less the guid
    static XElement Record(string kind, XElement call, Func<string, string> rename = null)
    {
        return new XElement(kind, call.Elements().Where(e => e.Name != "guid").Select(e => new XAttribute(rename == null ? e.Name.LocalName : rename(e.Name.LocalName), e.Value)));
    }

    // AddClient and EditClient send cell_tel_no; GetClient returns it as cell_tel
    static string ClientField(string name) { return name == "cell_tel_no" ? "cell_tel" : name; }

    static XElement Answer(XElement call)
    {
        string method = call.Name.LocalName;
        Func<string, string> f = name => Field(call, name);
        if (method == "OpenAsi")
        {
            if (f("uid") != (string)data.Attribute("uid") || f("pwd") != (string)data.Attribute("pwd")) return Reply(method, 3027);
            string guid = Guid.NewGuid().ToString();
            sessions[guid] = new Dictionary<string, int>();
            return Reply(method, 207, new XElement(method, new XAttribute("guid", guid), new XAttribute("org", (string)data.Attribute("org_cd")), new XAttribute("branch", (string)data.Attribute("branch_cd"))));
        }
        if (!sessions.TryGetValue(f("guid"), out var cursors)) return Reply(method, 3000);
        if (method == "CloseAsi")
        {
            sessions.Remove(f("guid"));
            return Reply(method, 207);
        }
        if (f("org_cd") != (string)data.Attribute("org_cd")) return Reply(method, 3001);
        if (f("branch_cd") != (string)data.Attribute("branch_cd")) return Reply(method, 3002);
        XElement employer = Find("GetEmployer", "employer_cd", f("employer_cd"));
        XElement client = Find("GetClient", "client_no", f("client_no"));
        switch (method)
        {
            case "AddEmployer":
                if (employer != null) return Reply(method, 3006);
                data.Add(Record("GetEmployer", call));
                return Reply(method, 3005);
            case "EditEmployer":
                if (employer == null) return Reply(method, 3022);
                employer.ReplaceWith(Record("GetEmployer", call));
                return Reply(method, 207);
            case "DeleteEmployer":
                if (employer == null) return Reply(method, 3022);
                if (Find("GetClient", "employer_cd", f("employer_cd")) != null) return Reply(method, 3009);
                employer.Remove();
                return Reply(method, 3008);
            case "GetEmployer":
                return Get(call, cursors, "employer_cd", f("employer_cd"), 3022);
            case "AddClient":
                if (client != null) return Reply(method, 3015);
                if (employer == null) return Reply(method, 3017);
                if (Find("GetClient", "id_no", f("id_no")) != null) return Reply(method, 3013);
                data.Add(Record("GetClient", call, ClientField));
                return Reply(method, 3014);
            case "EditClient":
                if (client == null) return Reply(method, 3021);
                client.ReplaceWith(Record("GetClient", call, ClientField));
                return Reply(method, 207);
            case "DeleteClient":
                if (client == null) return Reply(method, 3021);
                if (Find("GetPromissory", "client_no", f("client_no")) != null) return Reply(method, 3016);
                client.Remove();
                return Reply(method, 207);
            case "GetClient":
                return Get(call, cursors, "client_no", f("client_no"), 3021);
            case "GetPromissory":
                return f("contract_ref") != "" ? Get(call, cursors, "loan_ref_no", f("contract_ref"), 3023)
                    : Get(call, cursors, "promissory_id", f("promissory_id"), 3023);
            case "GetInstalment":
                if (Find("GetPromissory", "promissory_id", f("promissory_id")) == null) return Reply(method, 3023);
                XElement instalment = data.Elements(method).FirstOrDefault(r => (string)r.Attribute("promissory_id") == f("promissory_id") && (string)r.Attribute("inst_num") == f("inst_num"));
                return instalment == null ? Reply(method, 3024) : Reply(method, 207, instalment);
            case "GetNextReply":
                // Each queued reply is handed out once: from start_dt on and of the type where they are given
                XElement[] replies = data.Elements(method).Where(r => string.CompareOrdinal((string)r.Attribute("response_dt"), f("start_dt")) >= 0
                    && (f("type") == "" || (string)r.Attribute("response_type") == f("type"))).Take(int.TryParse(f("rsp_count"), out int count) ? count : 20).ToArray();
                foreach (XElement reply in replies) reply.Remove();
                return replies.Length == 0 ? Reply(method, 3025) : Reply(method, 207, replies);
            default:
                return Reply(method, 3045);
        }
    }
}
