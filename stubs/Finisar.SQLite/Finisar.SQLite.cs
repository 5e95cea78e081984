// Stand-in for Finisar.SQLite (the ADO.NET provider for SQLite, not served by NuGet), holding
// only the members the program calls and doing the real work on SQLite through Mono's
// Mono.Data.Sqlite. Connection strings have Finisar's form, e.g.
// "Data Source=file.db;Version=3;New=True;".
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace Finisar.SQLite
{
    public sealed class SQLiteConnection : DbConnection
    {
        private string m_ConnectionString;
        internal readonly SqliteConnection m_Connection = new SqliteConnection();

        public SQLiteConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Data Source names the file; New=True lets Open create it, without it the file must exist.
        /// </summary>
        public override string ConnectionString
        {
            get { return m_ConnectionString; }
            set
            {
                m_ConnectionString = value;
                // Only Data Source and New are read here, so keys such as Version are ignored and
                // the file is always opened through Mono.Data.Sqlite as SQLite 3, whereas Finisar
                // uses Version to choose between SQLite 2 and SQLite 3 files.
                DbConnectionStringBuilder objFinisar = new DbConnectionStringBuilder();
                objFinisar.ConnectionString = value;
                object objNew;
                SqliteConnectionStringBuilder objSqlite = new SqliteConnectionStringBuilder();
                objSqlite.DataSource = Convert.ToString(objFinisar["Data Source"]);
                objSqlite.FailIfMissing = !(objFinisar.TryGetValue("New", out objNew) && Convert.ToBoolean(objNew));
                m_Connection.ConnectionString = objSqlite.ConnectionString;
            }
        }

        public override string Database { get { return m_Connection.Database; } }
        public override string DataSource { get { return m_Connection.DataSource; } }
        public override string ServerVersion { get { return m_Connection.ServerVersion; } }
        public override ConnectionState State { get { return m_Connection.State; } }
        public override void ChangeDatabase(string databaseName) { m_Connection.ChangeDatabase(databaseName); }
        public override void Open() { m_Connection.Open(); }
        public override void Close() { m_Connection.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return m_Connection.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new SQLiteCommand(null, this); }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Connection.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SQLiteCommand : DbCommand
    {
        private SQLiteConnection m_Connection;
        private readonly SqliteCommand m_Command = new SqliteCommand();

        public SQLiteCommand(string cmdText, SQLiteConnection connection)
        {
            CommandText = cmdText;
            DbConnection = connection;
        }

        public override string CommandText { get { return m_Command.CommandText; } set { m_Command.CommandText = value; } }
        public override int CommandTimeout { get { return m_Command.CommandTimeout; } set { m_Command.CommandTimeout = value; } }
        public override CommandType CommandType { get { return m_Command.CommandType; } set { m_Command.CommandType = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return m_Command.UpdatedRowSource; } set { m_Command.UpdatedRowSource = value; } }
        public override bool DesignTimeVisible { get { return m_Command.DesignTimeVisible; } set { m_Command.DesignTimeVisible = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return m_Command.Parameters; } }
        protected override DbTransaction DbTransaction { get { return m_Command.Transaction; } set { m_Command.Transaction = (SqliteTransaction)value; } }

        protected override DbConnection DbConnection
        {
            get { return m_Connection; }
            set
            {
                m_Connection = (SQLiteConnection)value;
                m_Command.Connection = m_Connection == null ? null : m_Connection.m_Connection;
            }
        }

        public override void Cancel() { m_Command.Cancel(); }
        public override void Prepare() { m_Command.Prepare(); }
        protected override DbParameter CreateDbParameter() { return m_Command.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return m_Command.ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return m_Command.ExecuteNonQuery(); }
        public override object ExecuteScalar() { return m_Command.ExecuteScalar(); }
    }

    public sealed class SQLiteDataAdapter : DbDataAdapter
    {
        public SQLiteDataAdapter(SQLiteCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }
}
