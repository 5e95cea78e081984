// Stand-in for the Jet OLE DB provider as reached through System.Data.OleDb (Mono's own
// System.Data.OleDb throws "OleDb is not implemented", and Jet is a Windows component).
// It holds only the members the program calls and does the real work on SQLite through Mono's
// Mono.Data.Sqlite. Types defined here win over the ones in System.Data.dll (warning CS0436).
// Where Jet and SQLite differ on the SQL the program sends, this does what Jet does:
// "Select @@Identity" gives the last AutoNumber as Int32, Format(date, fmt) formats a stored
// date, and the Data Source of the Jet connection string may use '\'.
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Integer = 3,
        Boolean = 11,
        DBDate = 133,
        LongVarChar = 201
    }

    public sealed class OleDbSchemaGuid
    {
        public static readonly Guid Primary_Keys = new Guid("c8b522c5-5cf3-11ce-ade5-00aa0044773d");
    }

    public sealed class OleDbConnection : DbConnection
    {
        private string m_ConnectionString;
        internal readonly SqliteConnection m_Connection = new SqliteConnection();

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        /// <summary>
        /// Takes the Jet form "Provider=...;Data Source=path" and opens the file at that path;
        /// like Jet, a missing file is an error rather than a new database.
        /// </summary>
        public override string ConnectionString
        {
            get { return m_ConnectionString; }
            set
            {
                m_ConnectionString = value;
                DbConnectionStringBuilder objJet = new DbConnectionStringBuilder();
                objJet.ConnectionString = value;
                SqliteConnectionStringBuilder objSqlite = new SqliteConnectionStringBuilder();
                objSqlite.DataSource = Convert.ToString(objJet["Data Source"]).Replace('\\', '/');
                objSqlite.FailIfMissing = true;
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
        protected override DbCommand CreateDbCommand() { return new OleDbCommand(null, this); }

        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            return m_Connection.GetSchema(collectionName, restrictionValues);
        }

        /// <summary>
        /// Answers OleDbSchemaGuid.Primary_Keys for the table named in restrictions[2], with Jet's
        /// columns TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME, ORDINAL and PK_NAME.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (schema != OleDbSchemaGuid.Primary_Keys)
                throw new ArgumentException("Schema rowset not supported: " + schema);
            SqliteCommand objCommand = new SqliteCommand("SELECT NULL AS TABLE_CATALOG, NULL AS TABLE_SCHEMA, @table AS TABLE_NAME, "
                + "name AS COLUMN_NAME, pk AS ORDINAL, 'PrimaryKey' AS PK_NAME FROM pragma_table_info(@table) WHERE pk > 0 ORDER BY pk", m_Connection);
            objCommand.Parameters.AddWithValue("@table", restrictions[2]);
            DataTable objTable = new DataTable("Primary_Keys");
            new SqliteDataAdapter(objCommand).Fill(objTable);
            return objTable;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Connection.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class OleDbCommand : DbCommand
    {
        private OleDbConnection m_Connection;
        private readonly SqliteCommand m_Command;

        public OleDbCommand(string cmdText)
        {
            m_Command = new SqliteCommand(cmdText);
        }

        public OleDbCommand(string cmdText, OleDbConnection connection) : this(cmdText)
        {
            DbConnection = connection;
        }

        public new OleDbParameterCollection Parameters { get { return new OleDbParameterCollection(m_Command.Parameters); } }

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
                m_Connection = (OleDbConnection)value;
                m_Command.Connection = m_Connection == null ? null : m_Connection.m_Connection;
            }
        }

        public override void Cancel() { m_Command.Cancel(); }
        public override void Prepare() { m_Command.Prepare(); }
        protected override DbParameter CreateDbParameter() { return m_Command.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return m_Command.ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return m_Command.ExecuteNonQuery(); }

        /// <summary>
        /// Jet's "Select @@Identity" is the last AutoNumber of this connection, as Int32.
        /// </summary>
        public override object ExecuteScalar()
        {
            if (String.Compare(CommandText.Trim(), "Select @@Identity", StringComparison.OrdinalIgnoreCase) == 0)
            {
                using (SqliteCommand objIdentity = new SqliteCommand("SELECT last_insert_rowid()", m_Command.Connection))
                {
                    return Convert.ToInt32(objIdentity.ExecuteScalar());
                }
            }
            return m_Command.ExecuteScalar();
        }
    }

    public sealed class OleDbParameterCollection
    {
        private readonly SqliteParameterCollection m_Parameters;

        internal OleDbParameterCollection(SqliteParameterCollection parameters)
        {
            m_Parameters = parameters;
        }

        /// <summary>
        /// Adds a parameter filled from sourceColumn by OleDbDataAdapter.Update. The value is bound
        /// as given; the column's type converts it, as Jet does.
        /// </summary>
        public DbParameter Add(string name, OleDbType oleDbType, int size, string sourceColumn)
        {
            SqliteParameter objParameter = new SqliteParameter(name);
            objParameter.Size = size;
            objParameter.SourceColumn = sourceColumn;
            m_Parameters.Add(objParameter);
            return objParameter;
        }
    }

    /// <summary>
    /// Fill runs the select command; Update runs the insert command once per added row, binding
    /// each parameter from its SourceColumn (DbDataAdapter does both).
    /// </summary>
    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
            : this(new OleDbCommand(selectCommandText, selectConnection))
        {
        }

        public new OleDbCommand InsertCommand
        {
            get { return (OleDbCommand)base.InsertCommand; }
            set { base.InsertCommand = value; }
        }
    }

    /// <summary>
    /// Jet's Format(value, format) for dates: a date stored as text in the current culture's
    /// form comes back in the given format, e.g. Format(d, ' yyyy') gives " 2021". Text that is
    /// no date comes back unchanged. Mono.Data.Sqlite finds the attribute and adds the function to
    /// every connection it opens.
    /// </summary>
    [SqliteFunction(Name = "Format", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal sealed class JetFormatFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime dtValue;
            if (args[0] == null || args[0] is DBNull)
                return DBNull.Value;
            if (args[0] is string && DateTime.TryParse((string)args[0], CultureInfo.CurrentCulture, DateTimeStyles.None, out dtValue))
                return dtValue.ToString(Convert.ToString(args[1]), CultureInfo.CurrentCulture);
            return Convert.ToString(args[0], CultureInfo.CurrentCulture);
        }
    }
}
