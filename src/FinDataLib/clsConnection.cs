using System.Configuration;
using System.Data.Common;

namespace FinDataLib
{
    public static class clsConnection
    {
        //Opens the named connection string of the host's config through the provider that it names
        public static DbConnection Create(string Name)
        {
            ConnectionStringSettings Setting = ConfigurationManager.ConnectionStrings[Name];
            DbConnection Connection = DbProviderFactories.GetFactory(Setting.ProviderName).CreateConnection();
            Connection.ConnectionString = Setting.ConnectionString;
            return Connection;
        }
    }
}
