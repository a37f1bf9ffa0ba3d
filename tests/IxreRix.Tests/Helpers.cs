/*
 * Shared plumbing for the integration tests: fresh ids, the stored service settings, opening and
 * closing service sessions, and raw SQL on the finance database. The assembly attribute turns off
 * parallel runs, so tests sharing that database and service run one after another.
 */
using System;
using System.Linq;
using System.Threading;
using FinDataLib;
using IxreRix.Classes.AllPS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Helpers
{
    /// <summary>
    /// The seed is the current second count modulo 100000, times 20. At second 12345 it starts at
    /// 246900, and NextId then gives 246901, 246902 and so on, incremented atomically across
    /// threads.
    /// </summary>
    static int seed = (int)(DateTime.UtcNow.Ticks / 10000000 % 100000) * 20;

    public static int NextId() { return Interlocked.Increment(ref seed); }

    /// <summary>
    /// Each read opens a new context and takes the first IntConfigs row; First throws when the
    /// table is empty.
    /// </summary>
    public static IntConfig Config { get { return new FINDataContext().IntConfigs.First(); } }

    public static string OpenSession(out string[] Response)
    {
        IntConfig c = Config;
        string request = clsRequests.BuildOpenAsiRequest(c.Int_uid, c.Int_pwd, c.Int_machine_name, c.Int_integrator, c.Int_product, c.Int_product_version);
        return clsRequests.Deserializer(clsCalls.GetResponse(request).CallResult, out Response);
    }

    public static string OpenSession() { string[] Response; return OpenSession(out Response); }

    public static string[] CloseSession(string guid)
    {
        return clsMessages.GetResponseMessage(clsCalls.GetResponse(clsRequests.BuildCloseAsiRequest(guid)).CallResult);
    }

    //Runs SQL with @p0, @p1… as parameters on the finance database and gives the first value
    public static object Sql(string sql, params object[] values)
    {
        using (var connection = clsConnection.Create("FINDataConnectionString"))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                var p = command.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i];
                command.Parameters.Add(p);
            }
            return command.ExecuteScalar();
        }
    }
}
