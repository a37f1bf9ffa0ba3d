/*
 * SQL Server stand-in: an ADO.NET provider, registered in the config's DbProviderFactories, that
 * hands the T-SQL written by LINQ to SQL and by the finance code to MariaDB through MySqlConnector,
 * after turning the few T-SQL forms that they use into MariaDB's.
 */
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Stubs
{
    public sealed class SqlServerOnMariaDbFactory : DbProviderFactory
    {
        public static readonly SqlServerOnMariaDbFactory Instance = new SqlServerOnMariaDbFactory();

        /// <summary>
        /// Only connections are made here; the other Create methods fall back to
        /// DbProviderFactory's defaults, which return null, whereas SqlClientFactory returns
        /// SqlClient objects.
        /// </summary>
        public override DbConnection CreateConnection() { return new SqlServerOnMariaDbConnection(); }
    }

    public sealed class SqlServerOnMariaDbConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public override string ConnectionString { get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbCommand CreateDbCommand() { return new SqlServerOnMariaDbCommand { Connection = this }; }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return new SqlServerOnMariaDbTransaction(this, Inner.BeginTransaction(isolationLevel)); }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    /// <summary>
    /// Disposing this leaves the inner transaction as it is, whereas a SqlTransaction disposed
    /// before Commit rolls back.
    /// </summary>
    public sealed class SqlServerOnMariaDbTransaction : DbTransaction
    {
        private readonly SqlServerOnMariaDbConnection connection;
        internal readonly MySqlTransaction Inner;

        public SqlServerOnMariaDbTransaction(SqlServerOnMariaDbConnection connection, MySqlTransaction inner) { this.connection = connection; Inner = inner; }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        public override void Commit() { Inner.Commit(); }
        public override void Rollback() { Inner.Rollback(); }
    }

    public sealed class SqlServerOnMariaDbCommand : DbCommand
    {
        private readonly MySqlCommand inner = new MySqlCommand();
        private SqlServerOnMariaDbConnection connection;
        private SqlServerOnMariaDbTransaction transaction;

        /// <summary>
        /// Reading CommandText gives the rewritten MariaDB text, not the text that was set, unlike
        /// SqlCommand.
        /// </summary>
        public override string CommandText { get { return inner.CommandText; } set { inner.CommandText = ToMariaDb(value); } }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqlServerOnMariaDbConnection)value; inner.Connection = connection == null ? null : connection.Inner; }
        }
        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = (SqlServerOnMariaDbTransaction)value; inner.Transaction = transaction == null ? null : transaction.Inner; }
        }
        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Prepare does nothing here, while SqlCommand prepares the statement on the server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }
        public override int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return inner.ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return inner.ExecuteReader(behavior); }

        //The T-SQL forms that LINQ to SQL and the finance code write, in MariaDB's words
        public static string ToMariaDb(string sql)
        {
            if (sql == null) return null;
            sql = Regex.Replace(sql, @"\s*SELECT CONVERT\(Int,SCOPE_IDENTITY\(\)\) AS \[value\]", ";SELECT LAST_INSERT_ID() AS value");
            Match top = Regex.Match(sql, @"^\s*SELECT TOP \(([^)]+)\) ");
            if (top.Success) sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            sql = Regex.Replace(sql, @"\[(\w+)\]", "`$1`");
            return sql.Replace("CONVERT(Int,", "(0+").Replace("CONVERT(Bit,", "(0+").Replace("LEN(", "CHAR_LENGTH(").Replace("GETDATE()", "NOW()");
        }
    }
}
