using System.Linq;
using FinDataLib;
using IxreRix.Classes.AllPS;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void Session()
    {
        var c = new FINDataContext().IntConfigs.FirstOrDefault();
        var body = clsCalls.GetResponse(clsRequests.BuildOpenAsiRequest(c.Int_uid, c.Int_pwd, "m", "i", "p", "v"));
        string[] r;
        string guid = clsRequests.Deserializer(body.CallResult, out r);
        Assert.Equal("207", r[1]);
    }
}
