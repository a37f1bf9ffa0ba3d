/*
 * Runs the library once from end to end against the finance database and the collection service.
 * It stores a new dealer and registers it, opens a session with the first IntConfig row's
 * credentials, adds a client under the dealer's employer code, lists the service's employers and
 * clients, then stores the client with a lay-by agreement and a lookup row. Queued replies are
 * saved, each with a notification, and passed to ProcessAuthentications. Then the first instalment
 * of every stored contract, and all instalments due up to the cut-off date, are fetched and
 * stored. The guid from OpenAsi is passed to the later session calls, the last being CloseAsi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FinDataLib;
using IxreRix.Classes.AllPS;

// Uses the library as the back office does, against the finance database and the collection service:
// mono example/bin/Debug/net48/Example.exe [yyyy-MM-dd, the date the instalments fall due up to]
static class Program
{
    static void Main(string[] args)
    {
        // Without an argument the cut-off is today. The argument is read with DateTime.Parse in
        // the current culture and throws FormatException if it can't be read.
        DateTime DueDate = args.Length > 0 ? DateTime.Parse(args[0]) : DateTime.Today;
        // Ticks count 100-nanosecond steps, so dividing by 10,000,000 gives whole seconds, and the
        // remainder by 1,000,000 keeps 0 to 999,999. A count of 63,912,345,678 seconds gives
        // 345,678, which then serves as dealer id, user id, lay-by id and notification LayByID.
        int Id = (int)(DateTime.UtcNow.Ticks / 10000000 % 1000000);
        FINDataContext Context = new FINDataContext();
        // First throws InvalidOperationException when the IntConfig table is empty.
        IntConfig Config = Context.IntConfigs.First();

        DealerInfo Dealer = new DealerInfo { DealerId = Id, PrefixDealer = "PF", TradingName = "Example Motors", TelNumber = "0115550123" };
        Context.DealerInfos.InsertOnSubmit(Dealer);
        Context.SubmitChanges();
        string[] Response = clsEmployer.UploadDealerToIntecon(Dealer);
        clsEmployer.UpdateDealerInteconReg(Dealer.DealerId);
        Console.WriteLine("Upload dealer " + Dealer.DealerId + ": " + Response[1] + " " + Response[0]);

        string guid = clsRequests.Deserializer(clsCalls.GetResponse(clsRequests.BuildOpenAsiRequest(Config.Int_uid, Config.Int_pwd,
            Config.Int_machine_name, Config.Int_integrator, Config.Int_product, Config.Int_product_version)).CallResult, out Response);
        Console.WriteLine("Open session: " + Response[1] + " " + Response[0]);

        ClientUser Client = new ClientUser
        {
            UserId = Id, InteconClientNumber = "E" + Id, IdNumber = "85" + Id, FirstName = "Naledi", MiddleNames = "", LastName = "Molefe", Initials = "N",
            InteconEmployerCode = clsEmployer.CreateDealerNumber(Dealer.DealerId, Dealer.PrefixDealer), CellPhone = "0825550123",
            BirthDate = new DateTime(1985, 3, 14), PPExpiryDate = new DateTime(2032, 1, 1), Gender = "F", PPICountry = "ZAF", EmailName = "naledi@example.com"
        };
        clsClient.AddClient(guid, Client, out Response);
        Console.WriteLine("Add client " + Client.InteconClientNumber + ": " + Response[1] + " " + Response[0]);

        foreach (clsEmployer.Employer Employer in clsEmployer.GetEmployerList(guid).Where(x => x.employer_cd != null))
            Console.WriteLine("Employer " + Employer.employer_cd + " " + Employer.employer_desc);
        foreach (clsClient.Client Listed in clsClient.GetClientList(guid).Where(x => x.client_no != null))
            Console.WriteLine("Client " + Listed.client_no + " " + Listed.first_name + " " + Listed.surname);

        // ClientUser has no table property on the context, so it is reached through GetTable; it
        // is submitted together with the agreement.
        Context.GetTable<ClientUser>().InsertOnSubmit(Client);
        Context.LayByAgreements.InsertOnSubmit(new LayByAgreement { LayById = Id, UserId = Id, InstalmentMethod = "DebitOrder", LayByStatusId = 1 });
        Context.SubmitChanges();
        // LBLookup has no mapped class, so the row goes in as raw SQL; ExecuteCommand turns the
        // {0} to {2} placeholders into command parameters.
        Context.ExecuteCommand("INSERT INTO LBLookup (LayById, PaymentMethod, AgreementStatus) VALUES ({0}, {1}, {2})", Id, "Cash", 1);

        List<NextReply> Replies = clsGetNextReply.GetNextReply(guid, false, DateTime.Today, out Response);
        Console.WriteLine("Queued replies: " + Replies.Count + ", last code " + Response[1]);
        List<Notification> Notifications = new List<Notification>();
        foreach (NextReply Reply in Replies)
        {
            Context.NextReplies.InsertOnSubmit(Reply);
            // Submitting inside the loop fills the database-generated Reply.Id, which the
            // notification needs as its RecordID.
            Context.SubmitChanges();
            Notification Item = new Notification { NotificationType = 10, RecordID = Reply.Id, LayByID = Id };
            Context.GetTable<Notification>().InsertOnSubmit(Item);
            Context.SubmitChanges();
            Notifications.Add(Item);
            Console.WriteLine("Reply " + Reply.Id + " for note " + Reply.promissory_id + ": " + Reply.response_type + "/" + Reply.response_cd);
        }

        clsPromissory.ProcessAuthentications(Notifications, "example");
        foreach (InteconContract Contract in new FINDataContext().InteconContracts)
        {
            List<clsInstalments.Instalment> First = clsInstalments.GetInstalment(guid, Contract.PromissoryID, "1", out Response);
            clsInstalments.CreateInstalments(First);
            Console.WriteLine("Contract " + Contract.PromissoryID + " " + Contract.Reference + " " + Contract.Status + " " + Contract.Value + ", first instalment: " + Response[1]);
        }

        List<clsInstalments.Instalment> Due = clsInstalments.GetInstalment(guid, DueDate, out Response);
        clsInstalments.CreateInstalments(Due);
        Console.WriteLine("Instalments due up to " + DueDate.ToString("yyyy-MM-dd") + ": " + Due.Count);
        foreach (clsInstalments.Instalment Inst in Due)
            Console.WriteLine("Instalment " + Inst.promissory_id + " #" + Inst.inst_num + " " + Inst.inst_dt + " " + Inst.amount + " " + Inst.Surname);

        Console.WriteLine("Close session: " + clsMessages.GetResponseMessage(clsCalls.GetResponse(clsRequests.BuildCloseAsiRequest(guid)).CallResult)[1]);
    }
}
