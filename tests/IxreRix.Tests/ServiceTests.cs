/*
 * Checks opening and closing service sessions, and how calls behave with wrong credentials or a
 * closed session.
 */
using System;
using System.Threading.Tasks;
using IxreRix.Classes.AllPS;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void A_session_opens_and_closes()
    {
        string[] Response;
        string guid = Helpers.OpenSession(out Response);
        Assert.Equal("207", Response[1]);
        Assert.False(string.IsNullOrEmpty(guid));
        Assert.Equal("207", Helpers.CloseSession(guid)[1]);

        int loaded = AppDomain.CurrentDomain.GetAssemblies().Length;
        Helpers.CloseSession(Helpers.OpenSession());
        // A further open and close must load no new assemblies into the domain.
        Assert.Equal(loaded, AppDomain.CurrentDomain.GetAssemblies().Length);
    }

    [Fact]
    public void Wrong_credentials_and_closed_sessions_are_refused()
    {
        string[] Response;
        // The password holds & and <, and the open must still come back with reply 3027.
        clsRequests.Deserializer(clsCalls.GetResponse(clsRequests.BuildOpenAsiRequest("finadmin", "wrong&pass<1", "m", "i", "p", "1")).CallResult, out Response);
        Assert.Equal("3027", Response[1]);

        string guid = Helpers.OpenSession();
        Helpers.CloseSession(guid);
        Assert.Equal("3000", Helpers.CloseSession(guid)[1]);
        clsEmployer.AddEmployer(guid, new FinDataLib.DealerInfo { DealerId = 1, PrefixDealer = "PF", TradingName = "Closed", TelNumber = "1" }, out Response);
        Assert.Equal("3000", Response[1]);
        // List calls on a closed session must each return, with all three finishing within 30
        // seconds.
        Assert.True(Task.Run(() => { clsClient.GetClientList(guid); clsEmployer.GetEmployerList(guid); clsPromissory.GetPromissoryList(guid); }).Wait(TimeSpan.FromSeconds(30)));
    }
}
