/*
 * Drives the employer and client calls of clsEmployer and clsClient end to end against a live
 * service session and, for dealers, the finance database. Most tests open a session with
 * Helpers.OpenSession, pass its guid to every call, check the reply code each call leaves in the
 * second slot of Response, and close the session at the end. NewDealer and NewClient take fresh
 * numbers from Helpers.NextId, so repeated adds in one run never reuse an earlier record's number.
 */
using System;
using System.Linq;
using FinDataLib;
using IxreRix.Classes.AllPS;
using Xunit;

public class EmployerClientTests
{
    static DealerInfo NewDealer()
    {
        // PrefixDealer "PF" is the prefix CreateDealerNumber puts in front of the padded DealerId,
        // so dealer 42 gets employer code "PF0000042".
        return new DealerInfo { DealerId = Helpers.NextId(), PrefixDealer = "PF", TradingName = "Dealer", TelNumber = "0115550100" };
    }

    static ClientUser NewClient(string employer)
    {
        // One id feeds both the client number and the ID number, so no two clients made here share
        // either; the used-ID rule is tested by changing only the client number.
        int id = Helpers.NextId();
        return new ClientUser
        {
            InteconClientNumber = "T" + id, IdNumber = "90" + id, FirstName = "Lerato", MiddleNames = "", LastName = "Dlamini", Initials = "L",
            InteconEmployerCode = employer, CellPhone = "0825550100", BirthDate = new DateTime(1990, 5, 17), PPExpiryDate = new DateTime(2031, 2, 3),
            Gender = "F", PPICountry = "ZAF", EmailName = "lerato@example.com"
        };
    }

    [Fact]
    public void Uploading_a_dealer_registers_it_and_marks_the_stored_dealer()
    {
        DealerInfo dealer = NewDealer();
        // The dealer is written to DealerInfo first because UpdateDealerInteconReg marks the
        // stored row by DealerId, and the final checks read that row back.
        Helpers.Sql("INSERT INTO DealerInfo (DealerId, PrefixDealer, TradingName, TelNumber) VALUES (@p0, 'PF', 'Dealer', '0115550100')", dealer.DealerId);

        // Element 1 of the returned array is the reply code, as in every Response array here.
        Assert.Equal("3005", clsEmployer.UploadDealerToIntecon(dealer)[1]);
        clsEmployer.UpdateDealerInteconReg(dealer.DealerId);

        // A fresh FINDataContext reads the row as UpdateDealerInteconReg left it in the database.
        DealerInfo stored = new FINDataContext().DealerInfos.Single(x => x.DealerId == dealer.DealerId);
        Assert.True(stored.InteconLoaded);
        Assert.Equal("BR001", stored.InteconBranchCode);
        Assert.Equal(clsEmployer.CreateDealerNumber(dealer.DealerId, "PF"), stored.InteconEmployerCode);
    }

    [Fact]
    public void Employers_are_added_updated_listed_and_removed()
    {
        string guid = Helpers.OpenSession();
        DealerInfo dealer = NewDealer();
        // The ampersand checks that a trading name with a special character still gets reply 3005
        // on add.
        dealer.TradingName = "Beds & Linen";
        string[] Response;
        clsEmployer.AddEmployer(guid, dealer, out Response);
        Assert.Equal("3005", Response[1]);
        dealer.TradingName = "Renamed Dealer";
        clsEmployer.UpdateEmployer(guid, dealer, out Response);
        Assert.Equal("207", Response[1]);
        // The listed employer is found by the code CreateDealerNumber builds and must carry the
        // new description, which shows the update reached the stored employer.
        Assert.Contains(clsEmployer.GetEmployerList(guid), x => x.employer_cd == clsEmployer.CreateDealerNumber(dealer.DealerId, "PF") && x.employer_desc == "Renamed Dealer");
        clsEmployer.RemoveEmployer(guid, dealer, out Response);
        Assert.Equal("3008", Response[1]);
        // Once the employer is removed, no listed employer keeps the renamed description.
        Assert.DoesNotContain(clsEmployer.GetEmployerList(guid), x => x.employer_desc == "Renamed Dealer");
        Helpers.CloseSession(guid);
    }

    [Fact]
    public void Employer_rules_refuse_duplicates_unknown_codes_and_employers_with_clients()
    {
        string guid = Helpers.OpenSession();
        DealerInfo dealer = NewDealer();
        string[] Response;
        // Updating before any add expects 3022; the dealer is then added, and a second identical
        // add expects 3006.
        clsEmployer.UpdateEmployer(guid, dealer, out Response);
        Assert.Equal("3022", Response[1]);
        clsEmployer.AddEmployer(guid, dealer, out Response);
        clsEmployer.AddEmployer(guid, dealer, out Response);
        Assert.Equal("3006", Response[1]);
        // Dealer 900 maps to employer code "PF0000900", the code the client tests attach clients
        // to, so removing it expects refusal with 3009.
        clsEmployer.RemoveEmployer(guid, new DealerInfo { DealerId = 900, PrefixDealer = "PF" }, out Response);
        Assert.Equal("3009", Response[1]);
        Helpers.CloseSession(guid);
    }

    [Fact]
    public void Clients_are_added_read_updated_listed_and_removed()
    {
        string guid = Helpers.OpenSession();
        ClientUser client = NewClient("PF0000900");
        string[] Response;
        clsClient.AddClient(guid, client, out Response);
        Assert.Equal("3014", Response[1]);
        clsClient.Client read = clsClient.GetClient(guid, client.InteconClientNumber);
        // Dates come back as yyyyMMdd strings, so 17 May 1990 reads as "19900517".
        Assert.Equal(new[] { "Dlamini", "19900517", "20310203", "0825550100" }, new[] { read.surname, read.birth_dt, read.pp_expiry_dt, read.cell_tel });
        client.LastName = "Nkosi";
        clsClient.UpdateClient(guid, client, out Response);
        Assert.Equal("207", Response[1]);
        Assert.Contains(clsClient.GetClientList(guid), x => x.client_no == client.InteconClientNumber && x.surname == "Nkosi");
        clsClient.RemoveClient(guid, client, out Response);
        Assert.Equal("207", Response[1]);
        // After removal, GetClient still returns an object, but its client_no is null.
        Assert.Null(clsClient.GetClient(guid, client.InteconClientNumber).client_no);

        clsClient.Client record = new clsClient.Client
        {
            guid = guid, org_cd = "ORG01", branch_cd = "BR001", client_no = "P" + Helpers.NextId(), id_no = "77" + Helpers.NextId(),
            first_name = "Sipho", surname = "Khumalo", employer_cd = "PF0000900", birth_dt = "19850301"
        };
        // AddPFClient takes a filled clsClient.Client record that carries the session guid itself,
        // not a guid and a ClientUser.
        clsClient.AddPFClient(record);
        Assert.Equal("Khumalo", clsClient.GetClient(guid, record.client_no).surname);

        ClientUser other = NewClient("PF0000900");
        // An ampersand in the email and a null passport expiry date must not stop the add, and the
        // email is read back unchanged.
        other.EmailName = "sales&accounts@example.com";
        other.PPExpiryDate = null;
        clsClient.AddClient(guid, other, out Response);
        Assert.Equal("sales&accounts@example.com", clsClient.GetClient(guid, other.InteconClientNumber).email_address);
        Helpers.CloseSession(guid);
    }

    [Fact]
    public void Client_rules_refuse_duplicates_unknown_employers_used_ids_and_clients_with_notes()
    {
        string guid = Helpers.OpenSession();
        ClientUser client = NewClient("NOSUCH");
        string[] Response;
        // Each refusal comes from one change: the unknown employer NOSUCH gives 3017, updating a
        // client never added gives 3021, a second add of the same client gives 3015, and a new
        // client number with the same ID number gives 3013.
        clsClient.AddClient(guid, client, out Response);
        Assert.Equal("3017", Response[1]);
        client.InteconEmployerCode = "PF0000900";
        clsClient.UpdateClient(guid, client, out Response);
        Assert.Equal("3021", Response[1]);
        clsClient.AddClient(guid, client, out Response);
        clsClient.AddClient(guid, client, out Response);
        Assert.Equal("3015", Response[1]);
        client.InteconClientNumber = "U" + Helpers.NextId();
        clsClient.AddClient(guid, client, out Response);
        Assert.Equal("3013", Response[1]);
        // Client C000001 holds the contracts the instalment and promissory tests use, so removing
        // it expects 3016.
        clsClient.RemoveClient(guid, new ClientUser { InteconClientNumber = "C000001" }, out Response);
        Assert.Equal("3016", Response[1]);
        Helpers.CloseSession(guid);
    }
}
