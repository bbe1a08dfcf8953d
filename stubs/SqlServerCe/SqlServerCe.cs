// Stand-in for System.Data.SqlServerCe: SQL Server Compact runs only on Windows. Only the members
// the program calls, each handed on to SQLite through Mono's Mono.Data.Sqlite; Database.sdf is a
// SQLite file made at build from src/Database.sql.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection
    {
        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            // |DataDirectory| is the application's folder, as on Windows. SQLite opens the file from
            // native code, where backslashes are not path separators.
            string dir = AppDomain.CurrentDomain.GetData("DataDirectory") as string
                ?? AppDomain.CurrentDomain.BaseDirectory;
            // Every backslash anywhere in the connection string is replaced, not only those in the
            // path; the real SqlCeConnection keeps the string as given.
            Inner = new SqliteConnection(connectionString.Replace("|DataDirectory|", dir + "\\")
                .Replace('\\', Path.DirectorySeparatorChar));
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        public SqlCeTransaction BeginTransaction() { return new SqlCeTransaction(Inner.BeginTransaction()); }
    }

    public sealed class SqlCeTransaction
    {
        internal readonly SqliteTransaction Inner;

        internal SqlCeTransaction(SqliteTransaction inner) { Inner = inner; }

        public void Commit() { Inner.Commit(); }
    }

    public sealed class SqlCeParameter
    {
        internal readonly SqliteParameter Inner;

        public SqlCeParameter(string parameterName, object value) { Inner = new SqliteParameter(parameterName, value); }
    }

    public sealed class SqlCeParameterCollection
    {
        private readonly SqliteParameterCollection inner;

        internal SqlCeParameterCollection(SqliteParameterCollection inner) { this.inner = inner; }

        public void Add(SqlCeParameter value) { inner.Add(value.Inner); }

        public void Clear() { inner.Clear(); }
    }

    public sealed class SqlCeCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SqlCeConnection connection;
        private SqlCeTransaction transaction;

        public SqlCeCommand() { Parameters = new SqlCeParameterCollection(inner.Parameters); }

        public SqlCeCommand(string commandText, SqlCeConnection connection) : this()
        {
            CommandText = commandText;
            Connection = connection;
        }

        public SqlCeParameterCollection Parameters { get; private set; }

        public CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }

        public string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }

        public SqlCeConnection Connection
        {
            get { return connection; }
            set { connection = value; inner.Connection = value == null ? null : value.Inner; }
        }

        public SqlCeTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; inner.Transaction = value == null ? null : value.Inner; }
        }

        public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
    }

    public sealed class SqlCeDataAdapter
    {
        private readonly SqliteDataAdapter inner;

        public SqlCeDataAdapter() { inner = new SqliteDataAdapter(); }

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
            inner = new SqliteDataAdapter(selectCommandText, selectConnection.Inner);
        }

        public int Fill(DataTable dataTable) { return inner.Fill(dataTable); }
    }
}
