/*
 * Wraps ADO.NET access to one of four store types behind SQL built as text. Three private
 * factories create the connection, command and data adapter classes that match the current
 * DatabaseType, and nearly every public operation runs through them. Builders turn table names,
 * field/value arrays or Filter arrays into INSERT, UPDATE, DELETE and SELECT text, quoting and
 * escaping values by hand. ExecuteQuery and ExecuteRead then open a fresh connection for each
 * call, run the text and close the connection in a finally block. Column type names collected by
 * getDataTypes decide how filter and insert values are written. Most methods catch their own
 * exceptions, log them through the shared static logger and return false, null or an empty result.
 * A few, including the two OleDb batch inserts, let errors reach the caller.
 */
using System;
using System.Text;
using Finisar.SQLite;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data;
using System.Collections.Specialized;
using System.Data.OracleClient;
using Microsoft.Win32;
using log4net;
using log4net.Config;

namespace PrinoVex.Archiving.Engine
{
    /// <summary>
    /// Holds one connection string and one store type per instance. Each operation creates, opens
    /// and closes its own connection, so no connection stays open between calls.
    /// </summary>
    public class DataAccessLayer
    {
        /// <summary>
        /// Selects which provider classes the private factories build. The same value also picks
        /// the SQL dialect used in getDataTypes, TableExist and ExecuteQuery(query, out id).
        /// </summary>
        public enum StoreType
        {
            SqlServer,
            Oracle,
            SQLite,
            MSAccess
        }

        /// <summary>
        /// The constructor always overwrites this, so the SQLite default is never seen through the
        /// public constructor.
        /// </summary>
        private StoreType m_DatabaseType = StoreType.SQLite;
        /// <summary>
        /// Used by every connection the factories create, and by GetPrimaryKeys and TableExist. The
        /// two batch methods take their own connection string instead.
        /// </summary>
        private string m_ConnectionString;
        /// <summary>
        /// Shared by all instances and by the static prepareReadQuery. It is assigned once in the
        /// static constructor.
        /// </summary>
        public static ILog m_objLogFile = null;

        /// <summary>
        /// Runs once per type, before any instance or static member is used, so the logger exists
        /// before the first method that logs.
        /// </summary>
        static DataAccessLayer()
        {
            m_objLogFile = LogManager.GetLogger("DAL_Logger");
        }

        /// <summary>
        /// XmlConfigurator.Configure() with no arguments loads the log4net settings from the
        /// application configuration file. It runs on every construction, not just once.
        /// </summary>
        public DataAccessLayer(string ConnectString, StoreType Database)
        {
            m_ConnectionString = ConnectString;
            m_DatabaseType = Database;
            XmlConfigurator.Configure();
        }

        /// <summary>
        /// Gets and Sets the database type
        /// </summary>
        public StoreType DatabaseType
        {
            // Changing the type after construction keeps the same connection string. That string
            // then has to suit the new provider.
            get
            {
                return m_DatabaseType;
            }
            set
            {
                m_DatabaseType = value;
            }
        }

        /// <summary>
        /// Returns the required connection object based on the DataBaseType.
        /// </summary> 
        private IDbConnection getConnection()
        {
            // Builds the connection without opening it, so callers must call Open themselves. A
            // StoreType value outside the four cases leaves conn null, and callers then fail with
            // a NullReferenceException when they use it.
            try
            {
                IDbConnection conn = null;

                switch (m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        conn = new SqlConnection(m_ConnectionString);
                        break;

                    case StoreType.SQLite:
                        conn = new SQLiteConnection(m_ConnectionString);
                        break;

                    case StoreType.Oracle:
                        conn = new OracleConnection(m_ConnectionString);
                        break;

                    case StoreType.MSAccess:
                        conn = new OleDbConnection(m_ConnectionString);
                        break;
                }
                return conn;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  getConnection    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns the required command object based on the DataBaseType.
        /// </summary> 
        private IDbCommand getCommand(string CmdText, IDbConnection Connection)
        {
            // Casts the connection to the provider type that matches m_DatabaseType. If the
            // connection was built for a different type, the cast throws InvalidCastException,
            // which is logged, and null is returned.
            try
            {

                IDbCommand cmd = null;

                switch (m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        cmd = new SqlCommand(CmdText, (SqlConnection)(Connection));
                        break;

                    case StoreType.SQLite:
                        cmd = new SQLiteCommand(CmdText, (SQLiteConnection)(Connection));
                        break;

                    case StoreType.Oracle:
                        cmd = new OracleCommand(CmdText, (OracleConnection)(Connection));
                        break;

                    case StoreType.MSAccess:
                        cmd = new OleDbCommand(CmdText, (OleDbConnection)(Connection));
                        break;
                }
                return cmd;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  getCommand    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns the required Data Adapter object based on the DataBaseType.
        /// </summary> 
        private IDataAdapter getDataAdapter(IDbCommand command)
        {
            // Casts the command in the same way as getCommand. A mismatched command is logged and
            // gives null, and Fill on that null then fails in the caller.
            try
            {
                IDataAdapter dataAdapter = null;

                switch (m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        dataAdapter = new SqlDataAdapter((SqlCommand)(command));
                        break;

                    case StoreType.SQLite:
                        dataAdapter = new SQLiteDataAdapter((SQLiteCommand)(command));
                        break;

                    case StoreType.Oracle:
                        dataAdapter = new OracleDataAdapter((OracleCommand)(command));
                        break;

                    case StoreType.MSAccess:
                        dataAdapter = new OleDbDataAdapter((OleDbCommand)(command));
                        break;
                }
                return dataAdapter;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  getDataAdapter    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        #region Create Records
        // -----------------------------------------------------------------------
        /// <summary>
        /// This function Creates a new record.
        /// The table name,field and data is passed as parameters.
        /// </summary> 
        public bool CreateRecord(string tableName, string[] fields, string[] data)
        {
            // Any failure, including the exception PrepareInsertQuery rethrows, is logged here and
            // becomes false. So does a statement that reports zero affected rows.
            try
            {
                StringBuilder query = PrepareInsertQuery(tableName, fields, data);

                return ExecuteQuery(query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }



        public bool CreateRecordBatch(string tableName, DataTable p_objRecords, string p_ConnectionString)
        {
            StringBuilder insertQuery = new StringBuilder();

            // The adapter needs a select command to be constructed, but Update only calls
            // InsertCommand, and only for rows whose RowState is Added.
            string selectQuery = "SELECT * FROM " + p_objRecords.TableName;
            String cmdText = "INSERT INTO " + tableName + " (";
            String sVal = "(";
            int count = 1;
            for (int i = 0; i < p_objRecords.Columns.Count; i++)
            {
                DataColumn ctype = p_objRecords.Columns[i];
                cmdText = cmdText + ctype.ColumnName;

                // Placeholders are numbered from 1, matching the parameter names added below as i
                // + 1.
                sVal = sVal + "@Value" + count.ToString();

                if (i < p_objRecords.Columns.Count - 1)
                {
                    cmdText = cmdText + ",";
                    sVal = sVal + ",";
                }
                count++;
            }

            cmdText = cmdText + ") VALUES ";
            sVal = sVal + ")";

            cmdText = cmdText + sVal;

            // This connection belongs only to this call and is closed in the finally block below.
            OleDbConnection myConnection = new OleDbConnection(p_ConnectionString);
            OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(selectQuery, myConnection);

            myDataAdapter.InsertCommand = new OleDbCommand(cmdText);

            // OleDb binds parameters by position, so they are added in the same column order as
            // the placeholders. Each one reads its value from the DataTable column with the same
            // name.
            for (int i = 0; i < p_objRecords.Columns.Count; i++)
            {
                DataColumn ctype = p_objRecords.Columns[i];
                OleDbType oCType = GetOleDataType(ctype.DataType.ToString());



                // Each parameter is sized at 250, with its OleDbType taken from the CLR type of
                // the column.
                myDataAdapter.InsertCommand.Parameters.Add("@Value" + (i + 1).ToString(), oCType, 250, ctype.ColumnName);

            }

            myDataAdapter.InsertCommand.Connection = myConnection;
            // The connection is opened before the try, so a failed Open throws without reaching
            // the finally block. Errors from Update reach the caller after the connection is
            // closed.
            myDataAdapter.InsertCommand.Connection.Open();
            try
            {
                myDataAdapter.Update(p_objRecords);
            }
            finally
            {
                myDataAdapter.InsertCommand.Connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Matches the full CLR type name without regard to case. For example,
        /// typeof(int).ToString() gives System.Int32, which maps to Integer. Any other type, such
        /// as System.Double, falls back to LongVarChar.
        /// </summary>
        private OleDbType GetOleDataType(string p_strType)
        {
            switch (p_strType.ToUpper())
            {
                case "SYSTEM.STRING": return OleDbType.LongVarChar;
                case "SYSTEM.DATETIME": return OleDbType.DBDate;
                case "SYSTEM.INT32": return OleDbType.Integer;
                case "SYSTEM.BOOLEAN": return OleDbType.Boolean;

            }

            return OleDbType.LongVarChar;
        }
        // -----------------------------------------------------------------------
        /// <summary>
        ///  This function prepares the insert query that can be used to Create new Records 
        /// </summary>
        public StringBuilder PrepareInsertQuery(string tableName, string[] fields, string[] data)
        {
            // Builds INSERT INTO TABLE([f1],[f2]) values(v1,v2) with the table name upper-cased
            // and field names in brackets. fields and data are paired by index, so data needs at
            // least as many entries as fields.
            StringBuilder strQuery = new StringBuilder(100);
            try
            {
                int numScan = 0;
                string query = null;
                string qfields = null;
                for (int i = 0; i < fields.Length; i++)
                {
                    qfields = qfields + "[" + fields[i] + "],";
                    // A value is written unquoted only when it parses as an int and prints back
                    // the same. For example, 42 stays 42, while 007 parses to 7, does not match,
                    // and is quoted as '007'.
                    if (int.TryParse(data[i], out numScan) && numScan.ToString() == data[i])
                    {
                        query = query + data[i] + ",";
                    }
                    else
                    {

                        String strData = null;
                        // A null entry leaves strData null, which concatenates as empty, so null
                        // is written as an empty string literal rather than SQL null.
                        if (data[i] != null)
                            strData = Convert.ToString(data[i]).Replace("'", "''");
                        query = query + "'" + strData + "' ,";
                    }
                }
                // Drops the trailing comma. With an empty fields array, qfields is still null
                // here, and Substring throws. That exception is logged and rethrown below.
                qfields = qfields.Substring(0, qfields.Length - 1);
                qfields = qfields + ") values(";
                query = query.Substring(0, query.Length - 1);
                strQuery.Append("INSERT INTO " + tableName.ToUpper() + "(");
                // Worked example: table users, fields {Name, Age} and data {O'Neil, 42} give
                // INSERT INTO USERS([Name],[Age]) values('O''Neil' ,42).
                strQuery.Append(qfields + query + ")");
                return strQuery;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  prepareInsertQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                // Unlike most methods in this class, this one rethrows after logging, so the
                // caller sees the exception.
                throw ex;
            }

        }

        /// <summary>
        /// Replaces data[i] in place with the string obtained by encoding it to UTF-8 bytes and
        /// decoding them again. Null and empty entries are left unchanged.
        /// </summary>
        private void utf8Encoding(string[] data, int i)
        {
            try
            {
                if (data[i] != "" && data[i] != null)
                {
                    byte[] utf8 = Encoding.UTF8.GetBytes(data[i]);
                    data[i] = Encoding.UTF8.GetString(utf8);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  utf8Encoding    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                throw ex;
            }
        }
        #endregion

        #region Update Records
        /// <summary>
        /// Updates an existing record with the given values.
        /// </summary>	
        public bool UpdateRecord(string tableName, string[] fields, string[] data, string p_ConditionExpression)
        {
            // Kept outside the try so the catch can log the query text that was built, or null if
            // building failed.
            StringBuilder query = null;
            try
            {
                //Preparing Update Query according to the Params
                query = PrepareUpdateQuery(tableName, fields, data, p_ConditionExpression);
                // A null query from PrepareUpdateQuery makes ExecuteQuery throw inside its own
                // try, so the result is logged there and returned as false.
                return ExecuteQuery(query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  UpdateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + query);
            }
            return false;
        }

        /// <summary>
        /// Opens a new connection, runs the text as a non-query, and returns true only when at
        /// least one row was affected. An UPDATE whose WHERE matches nothing, for example, returns
        /// false even though it ran.
        /// </summary>
        public bool ExecuteQuery(StringBuilder query)
        {
            IDbConnection conn = null;
            IDbCommand cmd = null;

            try
            {
                conn = getConnection();
                cmd = getCommand(query.ToString(), conn);
                // The command is created before Open. A null connection or a failed command
                // creation both throw inside the try and are logged.
                conn.Open();

                if (cmd.ExecuteNonQuery() > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                // This log line includes the full query text but no timestamp.
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + query);
            }
            finally
            {
                // Closes only when Open succeeded, so a connection that never opened is left as it
                // is.
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Updates and existing record based on the given value
        /// </summary>
        public bool UpdateRecord(string tableName, string[] fields, string[] data, string colName, string id)
        {
            // Same flow as the UpdateRecord overload above, but the WHERE clause is built as
            // colName=id.
            StringBuilder query = null;
            try
            {
                //Preparing Update Query according to the Params
                query = PrepareUpdateQuery(tableName, fields, data, colName, id);
                return ExecuteQuery(query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  UpdateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + query);
            }
            return false;
        }

        // -----------------------------------------------------------------------
        /// <summary>
        ///  This function prepares the update query that can be used to update Records 
        /// </summary>
        public StringBuilder PrepareUpdateQuery(string tableName, string[] fields, string[] data, string colName, string id)
        {
            // Builds UPDATE TABLE SET f1 =  v1  ,f2 = 'v2'  with the table name upper-cased.
            // Values are chosen for quoting with the same int round-trip test used for inserts.
            StringBuilder strQuery = new StringBuilder(100);
            try
            {
                strQuery.Append("UPDATE " + tableName.ToUpper() + " SET ");
                int numScan = 0;
                for (int i = 0; i < fields.Length; i++)
                {
                    if (int.TryParse(data[i], out numScan) && numScan.ToString() == data[i])
                        strQuery.Append(fields[i] + " =  " + data[i] + "  ,");
                    else
                        strQuery.Append(fields[i] + " = '" + (data[i] ?? "").Replace("'", "''").Replace("\0", "\\0") + "' ,");
                }
                string temp = strQuery.ToString();
                strQuery = new StringBuilder("");
                // Removes only the final character, the trailing comma. With no fields, it removes
                // the space after SET instead, leaving UPDATE T SET.
                strQuery.Append(temp.Substring(0, temp.Length - 1));
                // The id is appended as written, with no quotes. For example, colName ID and id 7
                // give WHERE ID=7. A null id means no WHERE clause at all.
                if (id != null)
                {
                    strQuery.Append(" WHERE ");
                    strQuery.Append(colName);
                    strQuery.Append("=");
                    strQuery.Append(id);
                }
                return strQuery;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareUpdateQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            // Reached only after a logged exception, such as data being shorter than fields. The
            // null then makes the caller's ExecuteQuery log and return false.
            return null;
        }
        #endregion

        #region Create Records with Filter

        /// <summary>
        /// This function PrepareInsertQuery and Execute with ref Id generared.
        /// The table name and Filter is passed as parameters.
        /// </summary> 
        public bool CreateRecord(string tableName, Filter[] filters, ListDictionary ColumnDataTypes, out int id)
        {
            // id stays 0 unless ExecuteQuery(query, out id) reads back a generated key.
            id = 0;
            try
            {
                StringBuilder query = PrepareInsertQuery(tableName, filters, ColumnDataTypes);

                return ExecuteQuery(query, out id);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }
        /// <summary>
        /// This function Creates a new record.
        /// The table name and Filter is passed as parameters.
        /// </summary> 
        public bool CreateRecord(string tableName, Filter[] filters, ListDictionary ColumnDataTypes)
        {
            try
            {
                // Uses the Filter-based builder, so values are written according to the column
                // types in ColumnDataTypes rather than the int round-trip test.
                StringBuilder query = PrepareInsertQuery(tableName, filters, ColumnDataTypes);

                return ExecuteQuery(query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// This function prepares the insert query for a new record.
        /// </summary>
        public StringBuilder PrepareInsertQuery(string tableName, Filter[] filters, ListDictionary ColumnDataTypes)
        {
            // Builds INSERT INTO table(f1,f2) VALUES(v1,v2) from each filter's FieldName and
            // Value. The operator is ignored, and the table name keeps its case here.
            StringBuilder sbrQuery = new StringBuilder();
            string Query = "";
            string FieldName = "";
            string FieldValue = "";
            string sEncFieldValue;
            try
            {
                foreach (Filter objFilter in filters)
                {
                    // A filter that throws is logged and the loop moves on. Its field name may
                    // already have been appended by then.
                    try
                    {

                        FieldName = FieldName + objFilter.FieldName + ",";
                        // GetEncodedValue returns null after a conversion error, and null
                        // concatenates as empty. In that case the value slot stays empty while the
                        // field name is kept.
                        sEncFieldValue = GetEncodedValue(ColumnDataTypes, objFilter.FieldName, objFilter.Value);
                        FieldValue = FieldValue + sEncFieldValue + ",";
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareInsertQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                    }
                }
                // TrimEnd removes the trailing comma. With an empty filters array, the result is
                // INSERT INTO table() VALUES().
                FieldName = FieldName.TrimEnd(',');
                FieldValue = FieldValue.TrimEnd(',');

                Query = "INSERT INTO " + tableName + "(" + FieldName + ") VALUES(" + FieldValue + ")";

                // Replaces NUL characters throughout the finished statement, field names included,
                // with a backslash followed by 0.
                Query = Query.Replace("\0", "\\0");
                sbrQuery.Append(Query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareInsertQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return sbrQuery;
        }

        /// <summary>
        /// Turns one value into SQL literal text based on the column's CLR type name from
        /// ColumnDataTypes. A null value becomes the unquoted word null.
        /// </summary>
        private string GetEncodedValue(ListDictionary ColumnDataTypes, string vFieldName, object vFieldValue)
        {
            string sFieldValue = null;
            try
            {
                if (vFieldValue == null)
                {
                    sFieldValue = "null";
                }
                else
                {
                    // A field missing from ColumnDataTypes yields a null key lookup. A switch on a
                    // null string goes to the default branch, so the value is quoted as a string.
                    switch (((string)ColumnDataTypes[vFieldName]))
                    {
                        case "System.String":
                            if (vFieldValue != null)
                                sFieldValue = Convert.ToString(vFieldValue).Replace("'", "''");
                            sFieldValue = "'" + sFieldValue + "'";
                            break;
                        case "System.DateTime":
                            // The converted value is thrown away; this call only checks that the
                            // value reads as a date. If it does not, the exception is logged and
                            // null is returned.
                            Convert.ToDateTime(vFieldValue);
                            switch (DatabaseType)
                            {
                                case DataAccessLayer.StoreType.MSAccess:
                                    // For MSAccess, dates go between # marks with no quote
                                    // escaping. The other types get a quoted string with single
                                    // quotes doubled.
                                    sFieldValue = "#" + vFieldValue + "#";
                                    break;
                                default:
                                    sFieldValue = "'" + Convert.ToString(vFieldValue).Replace("'", "''") + "'";
                                    break;
                            }
                            break;
                        case "System.Int32":
                            // Converting and printing back normalises the text. For example, the
                            // string 42 or the long 42L both become 42, unquoted.
                            sFieldValue = Convert.ToInt32(vFieldValue).ToString();
                            break;
                        case "System.Double":
                            sFieldValue = Convert.ToDouble(vFieldValue).ToString();
                            break;

                        default:
                            // Any other type name, such as System.Boolean or System.Decimal, is
                            // written as a quoted string.
                            sFieldValue = "'" + Convert.ToString(vFieldValue).Replace("'", "''") + "'";
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  GetEncodedValue    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return sFieldValue;
        }

        /// <summary>
        ///  Returns the primary keys of the given table.
        /// </summary>
        public DataTable GetPrimaryKeys(string tablename)
        {
            // Always builds an OleDb connection from m_ConnectionString and opens it, whatever the
            // store type. Only MSAccess fills the table, so every other type returns null.
            OleDbConnection cn = new OleDbConnection(this.m_ConnectionString);
            DataTable st = null;
            cn.Open();
            switch (DatabaseType)
            {
                case DataAccessLayer.StoreType.MSAccess:
                    // The restriction array is catalog, schema, table name, so only key rows for
                    // that one table come back.
                    st = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, new object[] { null, null, tablename });
                    break;
                default:
                    break;
            }
            cn.Close();
            return st;
        }

        /// <summary>
        /// Get the value Type, If model not pass the value.
        /// </summary>
        public ListDictionary getDataTypes(string tableName)
        {
            // Maps each column name to its CLR full type name, for example EmailID to
            // System.Int32. These are the strings GetEncodedValue and prepareFilter switch on.
            // Keys are compared with their case.
            ListDictionary ColumnDataTypes = new ListDictionary();

            IDbConnection connection = null;
            IDbCommand command = null;
            IDataAdapter adapter = null;
            try
            {

                string query = null;
                // Only one row is needed because only the column schema is read. Each store type
                // has its own row-limiting syntax: TOP 1, ROWNUM <= 1, or Limit 1 for SQLite.
                if (m_DatabaseType == StoreType.MSAccess || m_DatabaseType == StoreType.SqlServer)
                {

                    query = "SELECT TOP 1 * FROM " + tableName;
                }
                else if (m_DatabaseType == StoreType.Oracle)
                {
                    query = "SELECT * FROM " + tableName + " WHERE ROWNUM <= 1";
                }
                else
                {
                    query = "SELECT * FROM " + tableName + " Limit 1";

                }


                connection = getConnection();
                command = getCommand(query, connection);
                adapter = getDataAdapter(command);

                DataSet ds = new DataSet();
                // Fill opens the closed connection itself and closes it again. An empty table
                // still gives the columns with zero rows.
                adapter.Fill(ds);

                DataTable table = ds.Tables[0];
                foreach (DataColumn clm in table.Columns)
                {
                    // A duplicate column name makes ListDictionary.Add throw. The caught exception
                    // leaves the dictionary holding only the columns before it.
                    ColumnDataTypes.Add(clm.ColumnName, clm.DataType.FullName);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  getDataTypes    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (connection != null)
                {
                    if (connection.State == ConnectionState.Open)
                        connection.Close();
                }
            }

            // After any failure, this may be partly filled or empty. Values for missing columns
            // are then quoted as strings by the callers.
            return ColumnDataTypes;
        }

        /// <summary>
        /// This function prepares the filter .
        /// </summary>
        public string prepareFilter(Filter[] filters, ListDictionary ColumnDataTypes)
        {
            // Builds a WHERE body without the word WHERE, joining one comparison per filter with
            // AND. For example, Name EQUALTO O'Neil (String) and Age GREATERTHAN 30 (Int32) give
            // Name = 'O''Neil' AND Age > 30.
            string Query = "";

            foreach (Filter objFilter in filters)
            {
                try
                {

                    string strQuery = null;
                    strQuery = strQuery + objFilter.FieldName + " ";
                    string Value = null;

                    if (objFilter.Value != null)
                        Value = objFilter.Value.ToString();
                    else
                        Value = null;

                    // Operator values with no case here are treated as EQUALTO.
                    switch (objFilter.Operator)
                    {
                        case Operator.EQUALTO:
                            {
                                strQuery += "= ";
                                break;
                            }
                        case Operator.GREATERTHAN:
                            {
                                strQuery += "> ";
                                break;
                            }
                        case Operator.GREATERTHANEQUALTO:
                            {
                                strQuery += ">= ";
                                break;
                            }
                        case Operator.LESSTHAN:
                            {
                                strQuery += "< ";
                                break;
                            }
                        case Operator.LESSTHANEQUALTO:
                            {
                                strQuery += "<= ";
                                break;
                            }
                        case Operator.NOTEQUALTO:
                            {
                                strQuery += "<> ";
                                break;
                            }
                        default:
                            {
                                strQuery += "= ";
                                break;
                            }
                    }

                    if (Value == null)
                    {
                        Value = "null";
                    }
                    else
                    {
                        // The lookup needs the filter's FieldName to match the column name's case
                        // as stored by getDataTypes; otherwise the value is quoted as a string.
                        switch (((string)ColumnDataTypes[objFilter.FieldName]))
                        {
                            case "System.Int32":
                                // A value that will not convert, such as abc for an Int32 column,
                                // throws here. The catch below then leaves this filter out of the
                                // result entirely.
                                Value = Convert.ToInt32(objFilter.Value).ToString();
                                break;
                            case "System.Double":
                                Value = Convert.ToDouble(objFilter.Value).ToString();
                                break;
                            case "System.String":
                                Value = "'" + Value.Replace("'", "''") + "'";
                                break;
                            case "System.DateTime":
                                // The converted value is thrown away; this call only checks that
                                // the text reads as a date before it is wrapped.
                                Convert.ToDateTime(Value);
                                switch (DatabaseType)
                                {
                                    case DataAccessLayer.StoreType.MSAccess:
                                        Value = "#" + Value + "#";
                                        break;
                                    default:
                                        Value = "'" + Value.Replace("'", "''") + "'";
                                        break;
                                }
                                break;
                            default:
                                Value = "'" + Value.Replace("'", "''") + "'";
                                break;

                        }
                    }

                    // The AND separator is added only once something is already in the result, so
                    // filters that failed leave no dangling AND.
                    if (!String.IsNullOrEmpty(Query))
                        Query += " AND ";
                    // Only EQUALTO with a null value is rewritten, from Field = null to Field Is
                    // null. Other operators keep the comparison with null as written.
                    if (strQuery.EndsWith(" = ") && Value == "null")
                        Query += (strQuery.Replace(" = ", " Is ") + Value);
                    else
                        Query += (strQuery + Value);
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  prepareFilter    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                }
            }

            return Query;
        }

        #endregion

        #region Create Records and return ref id generated
        /// <summary>
        /// This function Creates a new record.
        /// /// The table name,field and data is passed as parameters.
        /// </summary>
        public bool CreateRecord(string tableName, string[] fields, string[] data, out int id)
        {
            // Shares its builder with CreateRecord(tableName, fields, data), then asks
            // ExecuteQuery for the generated key.
            id = 0;
            try
            {
                //Preparing Insert Query according to the Params
                StringBuilder query = PrepareInsertQuery(tableName, fields, data);

                return ExecuteQuery(query, out id);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Inserts the Added rows of p_objTable into a fixed four-column table through OleDb, using
        /// the connection string passed in. Each parameter is LongVarChar of size 250 and reads the
        /// DataTable column of the same name.
        /// </summary>
        public bool ExecuteQueryBatch(DataTable p_objTable, string ConnectionString)
        {
            IDbConnection conn = null;

            conn = getConnection();
            string selectQuery = "SELECT * FROM p_objTable";
            string cmdText = "INSERT INTO ATTACHMENT_TABLE(ITEM_ID,ATTACMENT_TYPE,ATTACMENT_SIZE,M_ID) VALUES (@ITEM_ID, @ATTACMENT_TYPE, @ATTACMENT_SIZE, @M_ID)";

            OleDbConnection myConnection = new OleDbConnection(ConnectionString);
            OleDbDataAdapter myDataAdapter = new OleDbDataAdapter(selectQuery, myConnection);

            myDataAdapter.InsertCommand = new OleDbCommand(cmdText);

            // OleDb binds by position, so these four parameters must stay in the same order as the
            // VALUES list above.
            myDataAdapter.InsertCommand.Parameters.Add("@ITEM_ID", OleDbType.LongVarChar, 250, "ITEM_ID");
            myDataAdapter.InsertCommand.Parameters.Add("@ATTACMENT_TYPE", OleDbType.LongVarChar, 250, "ATTACMENT_TYPE");
            myDataAdapter.InsertCommand.Parameters.Add("@ATTACMENT_SIZE", OleDbType.LongVarChar, 250, "ATTACMENT_SIZE");
            myDataAdapter.InsertCommand.Parameters.Add("@M_ID", OleDbType.LongVarChar, 250, "M_ID");

            myDataAdapter.InsertCommand.Connection = myConnection;
            // Open happens before the try, and Update errors reach the caller after the finally
            // block closes the connection.
            myDataAdapter.InsertCommand.Connection.Open();
            try
            {
                myDataAdapter.Update(p_objTable);
            }
            finally
            {
                myDataAdapter.InsertCommand.Connection.Close();
            }
            return true;
        }


        public bool ExecuteQuery(StringBuilder query, out int id)
        {
            id = 0;
            IDbConnection conn = null;
            IDbCommand cmd = null;

            try
            {
                conn = getConnection();
                cmd = getCommand(query.ToString(), conn);
                conn.Open();

                if (cmd.ExecuteNonQuery() > 0)
                {
                    string idQry = m_DatabaseType == StoreType.SQLite ? "SELECT last_insert_rowid()" : "Select @@Identity";
                    cmd.CommandText = idQry;
                    // Convert.ToInt32 turns the scalar into the out value. If this throws, the
                    // catch logs it, id stays 0, and the result is false.
                    id = Convert.ToInt32(cmd.ExecuteScalar());
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + query);
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                }
            }
            return false;
        }
        #endregion

        #region Check

        /// <summary>
        /// Finds out whether the given table exists in the current Database
        /// </summary>
        public bool TableExist(string tableName)
        {
            // Each store type checks its own catalog. Any exception leaves the result false, so a
            // failed lookup reads the same as a missing table.
            bool exist = false;
            string query = null;
            try
            {
                switch (m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        // SCHEMA_ID() with no argument returns the caller's default schema, so
                        // tables in other schemas are not found.
                        query = "SELECT 1 FROM sys.tables WHERE name = '" + tableName.Replace("'", "''") + "' AND schema_id = SCHEMA_ID()";
                        exist = this.RecordExist(query);
                        break;

                    case StoreType.SQLite:
                        query = "SELECT 1 FROM sqlite_master WHERE type='table' AND name='" + tableName.Replace("'", "''") + "'";
                        exist = this.RecordExist(query);
                        break;

                    case StoreType.Oracle:
                        // user_tables lists only the current user's tables, and the name is
                        // compared exactly, so the caller must pass the case the catalog stores.
                        query = "SELECT 1 FROM user_tables WHERE table_name='" + tableName.Replace("'", "''") + "'";
                        exist = this.RecordExist(query);
                        break;

                    case StoreType.MSAccess:
                        OleDbConnection connection = new OleDbConnection(m_ConnectionString);
                        connection.Open(); // open connection

                        //The schema we need only tables
                        string[] restrictions = { null, null, null, "TABLE" };
                        DataTable metaTables = connection.GetSchema("tables", restrictions);


                        foreach (DataRow row in metaTables.Rows)
                        {
                            object[] arr = row.ItemArray;
                            if (arr == null) continue;
                            // Index 2 is the TABLE_NAME column of the tables schema. The
                            // comparison ignores case, and the loop keeps scanning after a match.
                            if (arr[2] == null) continue;
                            //Check table name
                            if (arr[2].ToString().ToUpper() == tableName.ToUpper())
                                exist = true;
                        }
                        connection.Close();
                        break;
                }
            }
            catch (Exception exp)
            {
                exist = false;
                m_objLogFile.Error(" DataAccessLayer    ->  TableExist    ->  " + exp.StackTrace + Environment.NewLine + exp.Message);
            }
            return exist;
        }

        /// <summary>
        /// Finds out whether an entry in the given table exists or not.
        /// This function takes the Filter as the Parameter
        /// </summary>
        public bool RecordExist(string tableName, string filter)
        {
            // Runs SELECT * with the filter through ReadRecord. A null DataSet from a failed read
            // throws at Tables[0], which is caught here and becomes false.
            DataSet ds = new DataSet();

            try
            {
                ds = ReadRecord(tableName, null, filter);
                if (ds.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  RecordExist    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Finds out whether an entry in the given table exists or not.
        /// </summary>
        public bool RecordExist(string Query)
        {
            DataSet ds = new DataSet();
            try
            {
                // Any query text works here. The result is true if it returns at least one row;
                // errors and empty results both give false.
                StringBuilder sbr = new StringBuilder(Query);
                ds = ExecuteRead(sbr);

                if (ds.Tables[0].Rows.Count > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  RecordExist    ->  Q ->" + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }
        // -----------------------------------------------------------------------
        /// <summary>
        /// This function Updates an existing record.
        /// The table name,field and data is passed as parameters.
        /// Where Condition will pass without WHERE. ex :- UserName='abc'
        /// </summary>	
        public StringBuilder PrepareUpdateQuery(string tableName, string[] fields, string[] data, string p_ConditionExpression)
        {
            // Same construction as the colName/id overload, but the caller supplies the whole
            // condition without the word WHERE, for example UserName='abc'. Unlike that overload,
            // NUL characters are left as they are.
            StringBuilder strQuery = new StringBuilder(100);
            try
            {
                strQuery.Append("UPDATE " + tableName.ToUpper() + " SET ");
                int numScan = 0;
                for (int i = 0; i < fields.Length; i++)
                {
                    if (int.TryParse(data[i], out numScan) && numScan.ToString() == data[i])
                        strQuery.Append(fields[i] + " =  " + data[i] + "  ,");
                    else
                        strQuery.Append(fields[i] + " = '" + (data[i] ?? "").Replace("'", "''") + "' ,");
                }
                string temp = strQuery.ToString();
                strQuery = new StringBuilder("");
                strQuery.Append(temp.Substring(0, temp.Length - 1));
                // A null condition means no WHERE clause, so every row of the table is updated.
                if (p_ConditionExpression != null)
                {
                    strQuery.Append(" WHERE " + p_ConditionExpression);
                }
                return strQuery;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareUpdateQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }
        // -----------------------------------------------------------------------
        /// <summary>
        /// This function Deletes a record from the specified table.
        /// The names of the table name and id is passed.
        /// </summary>	
        public bool DeleteRecord(string tableName, string id)
        {
            // The id argument is appended as the whole WHERE condition. For example,
            // DeleteRecord("email", "EmailID=5") gives DELETE FROM  EMAIL WHERE EmailID=5.
            StringBuilder query = new StringBuilder(100);

            // Get connection 
            IDbConnection conn = null;

            // Get command 
            IDbCommand cmd = null;

            query.Append("DELETE FROM  " + tableName.ToUpper());

            // When id is null, no WHERE clause is added, so every row in the table is deleted.
            if (id != null)
            {
                query.Append(" WHERE " + id);
            }

            // delete record 
            try
            {
                conn = getConnection();
                cmd = getCommand(query.ToString(), conn);
                conn.Open();

                // Returns true only if at least one row was removed. Deleting from an empty table
                // or matching nothing returns false.
                if (cmd.ExecuteNonQuery() > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  DeleteRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                }
            }
            return false;
        }
        #endregion

        #region Read
        // -----------------------------------------------------------------------
        /// <summary>
        /// This function reads a set of data from the specified table.
        /// The table name,a list of fields and a custom filter are passed as parameters.
        /// </summary>
        public DataSet ReadRecord(string tableName, string[] fields, string filter)
        {
            // The ArgumentNullException that prepareReadQuery throws for a missing table name is
            // caught here, logged, and returned as null.
            try
            {
                // For example, ReadRecord("email", new[] { "EmailID", "Subject" }, "EmailID > 5")
                // runs SELECT EmailID,Subject FROM EMAIL WHERE EmailID > 5.
                StringBuilder strquery = prepareReadQuery(tableName, fields, filter);
                return ExecuteRead(strquery);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ReadRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// This function Runs up to Select Query And Returns result as  DataSet
        /// The table name,a list of fields and a custom filter are passed as parameters.
        /// </summary>
        public DataSet ExecuteRead(StringBuilder selectQuery)
        {
            // Returns the filled DataSet, or null after any logged failure. Callers that index
            // into the result must expect null.
            DataSet ds = null;
            IDbConnection conn = null;
            IDataAdapter dataAdapter = null;
            IDbCommand command = null;

            try
            {
                // Get connection 
                conn = getConnection();
                // The connection is opened before Fill, so Fill leaves it open, and the finally
                // block is what closes it.
                conn.Open();

                command = getCommand(selectQuery.ToString(), conn);

                // Select a record 
                dataAdapter = getDataAdapter(command);

                // fill dataset from data adapter
                ds = new DataSet();
                dataAdapter.Fill(ds);
                return ds;

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteRead    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                }
            }
            return null;
        }

        // -----------------------------------------------------------------------
        /// <summary>
        /// This function prepares the select query that enables to read an existing record 
        /// </summary>
        private static StringBuilder prepareReadQuery(string tableName, string[] fields, string filter)
        {
            // This check runs outside the try, so the exception reaches ReadRecord instead of
            // being logged here.
            if (String.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName");
            }

            try
            {
                StringBuilder strQuery = new StringBuilder(100);
                strQuery.Append("SELECT ");

                // A null or empty fields array selects every column. Otherwise the names are
                // joined with commas exactly as given.
                if (fields != null)
                {
                    if (fields.Length > 0)
                    {
                        strQuery.Append(string.Join(",", fields));
                    }
                    else
                    {
                        strQuery.Append("*");
                    }
                }
                else
                {
                    strQuery.Append("*");
                }

                if (tableName != null)
                {
                    // The table name is upper-cased before it is appended.
                    strQuery.Append(" FROM " + tableName.ToUpper());
                }

                if (filter != null)
                {
                    filter = filter.Trim();
                    if (filter != "")
                    {
                        // A filter that already starts with the uppercase word WHERE is appended
                        // as it is. Any other non-empty filter gets WHERE added in front.
                        if (filter.StartsWith("WHERE") == false)
                        {
                            strQuery.Append(" WHERE " + filter);
                        }
                        else
                        {
                            strQuery.Append(" " + filter);
                        }
                    }
                }
                return strQuery;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareReadQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        #endregion
        public void InitialiseDataBase()
        {
            try
            {
                string query = null;
                Synchronous();
                query = "DROP INDEX EmailIndex; ";
                // ExecuteQuery logs and swallows a failure here, such as the index not existing,
                // so the CREATE INDEX below still runs.
                ExecuteQuery(new StringBuilder(query));

                query = "CREATE INDEX [EmailIndex] ON [Email] ([EmailID],[ReceivedTime])";
                ExecuteQuery(new StringBuilder(query));
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  InitialiseDataBase    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }
        public void Synchronous()
        {
            try
            {
                string query = null;
                query = "pragma synchronous = off";
                ExecuteQuery(new StringBuilder(query));
                query = "pragma temp_store = memory";
                ExecuteQuery(new StringBuilder(query));
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  InitialiseDataBase    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Drops and re-creates the same index as InitialiseDataBase, but both statements share one
        /// open connection. IF EXISTS lets the drop succeed when the index is absent.
        /// </summary>
        public void IndexQuery()
        {
            IDbCommand cmd1 = null;
            IDbCommand cmd2 = null;
            IDbConnection conn = null;
            string query = null;
            try
            {
                conn = getConnection();
                conn.Open();
                query = "DROP INDEX IF EXISTS EmailIndex; ";
                cmd1 = getCommand(query, conn);
                // An exception in either statement skips the rest and is logged. The finally block
                // closes the shared connection either way.
                cmd1.ExecuteNonQuery();

                query = "CREATE INDEX [EmailIndex] ON [Email] ([EmailID],[ReceivedTime])";
                cmd2 = getCommand(query, conn);
                cmd2.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  IndexQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (conn != null)
                {
                    if (conn.State == ConnectionState.Open)
                        conn.Close();
                }
            }


        }

    }
}
