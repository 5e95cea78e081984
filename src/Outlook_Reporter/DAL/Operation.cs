/*
 * Records the results of scanning a mailbox file in a Microsoft Access database and reads
 * summaries back for reports. Each file gets one master row, and its folders, items and
 * attachments are tied to that row by M_ID. Rows are written one at a time through CreateRecord,
 * or collected in in-memory DataTables and sent through CreateRecordBatch once a size threshold is
 * reached or the caller forces it. A caller must make a final forced call, or the rows still held
 * in memory are never written. The read methods build SQL text, run it through ExecuteRead and
 * rename the result columns to display headings; sizes are reported in megabytes rounded to two
 * places. Every public method catches any exception, logs it through ExceptionLogger and returns
 * the value it held at that point instead of throwing.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using PrinoVex.Archiving.Engine;
using Outlook_Reporter.Common;
using System.Data.OracleClient;
namespace Outlook_Reporter.DAL
{
    class Operation
    {
        /// <summary>
        /// The one data access object that every method here uses. If the constructor fails, this
        /// stays null, and each later call throws inside its own try block, where the error is
        /// logged.
        /// </summary>
        private	DataAccessLayer f_objDAL;
        System.Collections.ArrayList objDalRecordsAttachments;
        /// <summary>
        /// Flush threshold for the attachment buffer only. The email buffer flushes at a literal
        /// 100 rows instead.
        /// </summary>
        private const int BATCH_SIZE = 10;
        /// <summary>
        /// Attachment rows waiting to be written. The table is created on the first batched call
        /// and then kept across calls, being emptied only after a successful flush.
        /// </summary>
        private DataTable objDataTabAttachments;
        /// <summary>
        /// Email rows waiting to be written. Like the attachment buffer, the table is created
        /// lazily, persists between calls and is cleared only after CreateRecordBatch returns.
        /// </summary>
        private DataTable objDataEmailTable;


        /// <summary>
        /// Opens the data layer on the shared connection string as an MS Access store. A failure
        /// here is logged, not thrown, so the object is still created, but it cannot reach the
        /// database.
        /// </summary>
        public Operation()
        {
            try
            {
                f_objDAL = new DataAccessLayer(DataAccess.m_ConnectionString, DataAccessLayer.StoreType.MSAccess);
                objDalRecordsAttachments = new System.Collections.ArrayList();
            }
            catch(Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "Operation", ex);
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example,
        /// O'Neil becomes O''Neil. A null value is returned unchanged.
        /// </summary>
        private static string EscapeSqlValue(string p_strValue)
        {
            if (p_strValue == null)
            {
                return null;
            }
            return p_strValue.Replace("'", "''");
        }

        /// <summary>
        /// Inserts one master row. The values must come in the same order as the fields (file name,
        /// status, type). The returned count is whatever CreateRecord reports, and it stays 0 if
        /// the call throws first.
        /// </summary>
        public int creatreDatabaseMasterTable(string[] f_strValues)
        {
            int f_intCount = 0;
            try
            {
                string[] f_strFields ={ MasterField.StrPst, MasterField.StrPSTStatus, MasterField.StrPSTType };
                f_objDAL.CreateRecord(TableName.StrMaster, f_strFields, f_strValues, out f_intCount);
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "creatreDatabaseMasterTable", ex);
            }
            return f_intCount;
        }

        /// <summary>
        /// Inserts one folder row. The values must come in the order M_ID, folder path, folder
        /// type, folder name.
        /// </summary>
        public int creatreDatabaseFolderTable(string[] f_strValues)
        {
            int f_intCount = 0;
            try
            {
                string[] f_strFields ={ FolderTableField.StrMID, FolderTableField.StrFolderPath, FolderTableField.StrFolderType, FolderTableField.StrFolderName };
                f_objDAL.CreateRecord(TableName.StrFolderTable, f_strFields, f_strValues, out f_intCount);
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation", "creatreDatabaseFolderTable", ex);
            }
            return f_intCount;
        }

        /// <summary>
        /// Inserts one item row at once, with nine values in the column order of the field array
        /// below. This overload does no buffering.
        /// </summary>
        public int creatreDatabaseEmailTable(string[] f_strValues)
        {
            int f_intCount = 0;
            try
            {
                string[] f_strFields ={ EmailTable.StrFolderID, EmailTable.StrItemType, EmailTable.StrItemSize, EmailTable.StrAttachmentCount, EmailTable.StrSenderEmailAddress, EmailTable.StrRecipentEmailAddress, EmailTable.StrRecivedDate, EmailTable.StrFlagRead, EmailTable.StrMasterID };
                f_objDAL.CreateRecord(TableName.StrEmailTable, f_strFields, f_strValues, out f_intCount);
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "creatreDatabaseEmailTable", ex);
            }
            return f_intCount;
        }


        /// <summary>
        /// Buffered form of the item insert. A non-null array must hold at least nine values in
        /// column order, or indexing throws and the row is lost to the log. Calling with null and
        /// blForceExecute true flushes what is held without adding a row. The method returns true
        /// whether or not the write succeeded.
        /// </summary>
        public bool creatreDatabaseEmailTable(string[] f_strValues, bool blForceExecute)
        {
            try
            {
                // The columns are added by name only, so they default to string and every value is
                // stored as text until the batch layer writes it.
                if (objDataEmailTable == null)
                {
                    objDataEmailTable = new DataTable();
                    objDataEmailTable.TableName = "EmailTable";
                    objDataEmailTable.Columns.Add(EmailTable.StrFolderID);
                    objDataEmailTable.Columns.Add(EmailTable.StrItemType);
                    objDataEmailTable.Columns.Add(EmailTable.StrItemSize);
                    objDataEmailTable.Columns.Add(EmailTable.StrAttachmentCount);
                    objDataEmailTable.Columns.Add(EmailTable.StrSenderEmailAddress);
                    objDataEmailTable.Columns.Add(EmailTable.StrRecipentEmailAddress);
                    objDataEmailTable.Columns.Add(EmailTable.StrRecivedDate);
                    objDataEmailTable.Columns.Add(EmailTable.StrFlagRead);
                    objDataEmailTable.Columns.Add(EmailTable.StrMasterID);
                }

                if (f_strValues != null)
                {
                    objDataEmailTable.Rows.Add(f_strValues[0], f_strValues[1], f_strValues[2],
                    f_strValues[3], f_strValues[4], f_strValues[5], f_strValues[6], f_strValues[7],
                    f_strValues[8]);
                }
                // Example: with 99 rows held, the next call adds the 100th row and triggers the
                // flush. If CreateRecordBatch throws, the Clear below is skipped, and the same
                // rows are sent again with the next flush.
                if (objDataEmailTable.Rows.Count >= 100 || blForceExecute)
                {
                    f_objDAL.CreateRecordBatch(TableName.StrEmailTable, objDataEmailTable, DataAccess.m_ConnectionString);
                    objDataEmailTable.Clear();
                }
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "creatreDatabaseAttachmentTable", ex);
            }
            return true;
        }

        /// <summary>
        /// Buffered attachment insert. Each row takes three values in the order type, size, M_ID,
        /// unlike the four-value single-row overload. It flushes at BATCH_SIZE rows, or at once
        /// when blForceExecute is true; passing null with true only flushes.
        /// </summary>
        public void AddRecordDatabaseAttachmentTable(string[] f_strValues, bool blForceExecute)
        {
            try
            {
                if (objDataTabAttachments == null)
                {
                    objDataTabAttachments = new DataTable();
                    objDataTabAttachments.TableName = "Attachments";
                    objDataTabAttachments.Columns.Add(AttachmentTable.StrAttachmentType);
                    objDataTabAttachments.Columns.Add(AttachmentTable.StrAttachmentSize);
                    objDataTabAttachments.Columns.Add(AttachmentTable.StrMasterID);
                }

                if (f_strValues != null)
                {
                    objDataTabAttachments.Rows.Add(f_strValues[0], f_strValues[1], f_strValues[2]);
                }
                // Example: the tenth buffered attachment reaches BATCH_SIZE and sends all ten rows
                // in one batch, after which the buffer starts empty again.
                if (objDataTabAttachments.Rows.Count >= Operation.BATCH_SIZE || blForceExecute)
                {
                    f_objDAL.CreateRecordBatch(TableName.StrAttachTable, objDataTabAttachments, DataAccess.m_ConnectionString);
                    objDataTabAttachments.Clear();
                }
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "creatreDatabaseAttachmentTable", ex);
            }
        }

       

        /// <summary>
        /// Inserts one attachment row at once. The four values must come in the order item id,
        /// type, size, M_ID. The row count from CreateRecord is read but not returned.
        /// </summary>
        public void AddRecordDatabaseAttachmentTable(string[] f_strValues)
        {
            try
            {
                string[] f_strFields ={ AttachmentTable.StrItem_ID, AttachmentTable.StrAttachmentType, AttachmentTable.StrAttachmentSize, AttachmentTable.StrMasterID };
                int count = 0;
                f_objDAL.CreateRecord(TableName.StrAttachTable, f_strFields, f_strValues, out count);
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "creatreDatabaseAttachmentTable", ex);
            }
        }

        /// <summary>
        /// Groups one file's attachments by type. For each type it gives the count and the total
        /// size in megabytes, with the most frequent type first. Example: three PDFs totalling
        /// 3,145,728 bytes give Count 3 and Size 3. The result is null if the query or the renaming
        /// fails.
        /// </summary>
        public DataTable ReadAttachMentType(int p_intMID)
        {
            DataSet f_objData = null;
            DataTable f_objTable = null;
            try
            {
                // M_ID is compared with a quoted number, so the query depends on the database
                // converting the text for the comparison.
                string f_strQuery = "SELECT  ATTACHMENT_TABLE.ATTACMENT_TYPE, COUNT(ATTACMENT_TYPE),ROUND((SUM(ATTACMENT_SIZE)/(1024*1024)),2)" +
                        "  FROM ATTACHMENT_TABLE where M_ID='" + p_intMID + "'" +
                        "  Group By  ATTACHMENT_TABLE.ATTACMENT_TYPE ORDER BY Count(ATTACMENT_TYPE) DESC ";
                StringBuilder f_strSQLQuery = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQLQuery);
                f_objTable = new DataTable();
                // The new table made above is replaced at once by the first result table, so only
                // the query result is returned.
                f_objTable = f_objData.Tables[0];
                f_objTable.Columns[0].ColumnName = "Attachment Type";
                f_objTable.Columns[1].ColumnName = "Count";
                f_objTable.Columns[2].ColumnName = "Size";
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operatio::", "ReadAttachMentType", ex);
            }
            return f_objTable;
        }

        /// <summary>
        /// Counts the attachments of one type for one file and returns the raw first cell, boxed as
        /// the database gives it. The default value is a boxed int 0, which is returned when the
        /// query throws.
        /// </summary>
        public object ReadAttachMent(string p_strAttachtype, int p_intMID)
        {
            object f_strResult = 0;
            try
            {
                DataSet f_objData = null;
                string f_strQuery = "SELECT COUNT(ATTACMENT_TYPE) FROM ATTACHMENT_TABLE WHERE ATTACMENT_TYPE='" + EscapeSqlValue(p_strAttachtype)
                            + "' AND M_ID='" + p_intMID + "'";
                StringBuilder f_strSQL = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQL);
                DataTable f_objTable = f_objData.Tables[0];
                f_strResult = f_objTable.Rows[0][0];

            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "ReadAttachMent", ex);
            }
            return f_strResult;
        }

        /// <summary>
        /// Lists the distinct item types recorded for one file. The column keeps its database name,
        /// ITEM_TYPE, because this method renames nothing.
        /// </summary>
        public DataTable ReadItemType(int p_intMID)
        {
            DataSet f_objData = null;
            DataTable f_objTable = null;
            try
            {
                string f_strQuery = "SELECT  DISTINCT ITEM_TYPE " +
                                " FROM EMAIL_TABLE WHERE M_ID = '" + p_intMID + "' ";
                StringBuilder f_strSQLQuery = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQLQuery);
                f_objTable = new DataTable();
                f_objTable = f_objData.Tables[0];
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operatio::", "ReadAttachMentType", ex);
            }
            return f_objTable;
        }

        /// <summary>
        /// For each folder of one file, gives the item count, the total item size in megabytes and
        /// the total attachment count, found by joining items to folders on FOLDER_ID. Folders with
        /// no items are left out of the join.
        /// </summary>
        public DataTable FolderWise(int p_MID)
        {
            DataSet f_objData = null;
            DataTable f_objTable = null;
            try
            {
                string f_strQuery = "SELECT FOLDER_TABLE.FOLDER_NAME,FOLDER_TABLE.FOLDER_PATH,"
                        + "COUNT(EMAIL_TABLE.FOLDER_ID)  ,ROUND(SUM(ITEM_SIZE/(1024*1024)),2),SUM(ATTACHMENT_COUNT)"
                        + "FROM FOLDER_TABLE, EMAIL_TABLE WHERE (EMAIL_TABLE.FOLDER_ID =  FOLDER_TABLE.FOLDER_ID) AND EMAIL_TABLE.M_ID ='" + p_MID + "'"
                        + "GROUP BY (FOLDER_TABLE.FOLDER_PATH),FOLDER_TABLE.FOLDER_NAME";

                StringBuilder f_strSQLQuery = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQLQuery);
                // The renames below depend on the five SELECT columns staying in this order.
                f_objTable = f_objData.Tables[0];

                f_objTable.Columns[0].ColumnName = "Folder Name";
                f_objTable.Columns[1].ColumnName = "Folder Path";
                f_objTable.Columns[2].ColumnName = "Count";
                f_objTable.Columns[3].ColumnName = "Size";
                f_objTable.Columns[4].ColumnName = "Attachment";

            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "FolderWise", ex);
            }
            return f_objTable;
        }

        /// <summary>
        /// Counts one file's items of a given type and returns the raw first cell. The default
        /// value is a boxed 0, which is returned on failure.
        /// </summary>
        public object ReadItemCount(string p_strItemtype, int p_intMID)
        {
            object f_strResult = 0;
            try
            {
                DataSet f_objData = null;
                string f_strQuery = "SELECT COUNT(ITEM_TYPE) FROM EMAIL_TABLE WHERE ITEM_TYPE='" +
                                EscapeSqlValue(p_strItemtype) + "'AND M_ID='" + p_intMID + "'";
                StringBuilder f_strSQL = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQL);
                DataTable f_objTable = f_objData.Tables[0];
                f_strResult = f_objTable.Rows[0][0];

            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "ReadAttachMent", ex);
            }
            return f_strResult;
        }

        /// <summary>
        /// Returns the total byte size of one file's items of a given type.
        /// </summary>
        public long ReadItemSize(string p_strItemtype, int p_intMID)
        {
            long f_strResult = 0;
            try
            {
                DataSet f_objData = null;
                string f_strQuery = "SELECT SUM(ITEM_SIZE) FROM EMAIL_TABLE WHERE ITEM_TYPE='" +
                                EscapeSqlValue(p_strItemtype) + "'AND M_ID='" + p_intMID + "'";
                StringBuilder f_strSQL = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQL);
                DataTable f_objTable = f_objData.Tables[0];
                // When no rows match, SUM yields DBNull. Convert.ToInt64 throws on DBNull, and
                // this inner catch turns that into 0 without logging it.
                try
                {
                    f_strResult = Convert.ToInt64(f_objTable.Rows[0][0]);
                }
                catch (Exception ex)
                {
                    f_strResult = 0;
                }

            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "ReadAttachMent", ex);
            }
            return f_strResult;
        }

        /// <summary>
        /// Top recipients by item count for one file, with their total size in megabytes.
        /// </summary>
        public DataTable ReadTopRecipent(int p_intCount, int p_intMID)
        {
            DataTable f_objTable = null;
            DataSet f_objData = null;
            try
            {
                // Only rows whose ITEM_TYPE is exactly 'E-MAIL' are counted. The busiest
                // recipients come first, and only the first p_intCount of them are kept.
                string f_strQuery = "SELECT EMAIL_TABLE.RECIPIENT_EMIALID, Count(EMAIL_TABLE.RECIPIENT_EMIALID), ROUND((SUM(ITEM_SIZE)/(1024*1024)),2) FROM EMAIL_TABLE WHERE ITEM_TYPE='E-MAIL' AND"
                              + " M_ID='" + p_intMID + "' GROUP BY EMAIL_TABLE.RECIPIENT_EMIALID ORDER BY Count(EMAIL_TABLE.RECIPIENT_EMIALID) DESC";
                StringBuilder f_strSQLQuery = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQLQuery);
                f_objTable = f_objData.Tables[0];
                // Removes the row at index p_intCount until only p_intCount rows remain. Example:
                // with 25 rows and a count of 10, the row at index 10 is removed 15 times. A
                // negative count makes RemoveAt throw, and the table is then returned with its
                // database column names.
                while (f_objTable.Rows.Count > p_intCount)
                {
                    f_objTable.Rows.RemoveAt(p_intCount);
                }
                f_objTable.Columns[0].ColumnName = "Recipient";
                f_objTable.Columns[1].ColumnName = "Count";
                f_objTable.Columns[2].ColumnName = "Size";
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "ReadTopSender", ex);
            }
            return f_objTable;
        }

        /// <summary>
        /// Top senders for one file, giving each sender's item count and total size in megabytes,
        /// under the same trimming rule as the recipient report.
        /// </summary>
        public DataTable ReadTopSender(int p_intCount, int p_intMID)
        {
            DataTable f_objTable = null;
            DataSet f_objData = null;
            try
            {
                // The busiest senders come first, over 'E-MAIL' items only, and only the first
                // p_intCount of them are kept.
                string f_strQuery = "SELECT EMAIL_TABLE.SENDER_EMAILID , Count(EMAIL_TABLE.SENDER_EMAILID), "
                                + "ROUND(SUM((ITEM_SIZE)/(1024*1024)),2) FROM EMAIL_TABLE WHERE ITEM_TYPE='E-MAIL' "
                                + "AND M_ID ='" + p_intMID + "' GROUP BY EMAIL_TABLE.SENDER_EMAILID ORDER BY Count(EMAIL_TABLE.SENDER_EMAILID) DESC";
                StringBuilder f_strSQLQuery = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQLQuery);
                f_objTable = f_objData.Tables[0];
                while (f_objTable.Rows.Count > p_intCount)
                {
                    f_objTable.Rows.RemoveAt(p_intCount);
                }
                f_objTable.Columns[0].ColumnName = "Sender";
                f_objTable.Columns[1].ColumnName = "Count";
                f_objTable.Columns[2].ColumnName = "Size";
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "ReadTopSender", ex);
            }
            return f_objTable;
        }

        /// <summary>
        /// Groups one file's 'E-MAIL' items by the year they were received, with the count and size
        /// per year. Rows are ordered by count, not by year.
        /// </summary>
        public DataTable YearWise(int p_intMID)
        {
            DataTable f_objTable = null;
            DataSet f_objData = null;
            try
            {
                // The format string ' yyyy' starts with a space, so each year value carries a
                // leading space, for example " 2019".
                string f_strQuery = "SELECT Format(EMAIL_TABLE.RERCIVED_DATE,' yyyy') AS Expr1, Count(EMAIL_TABLE.RERCIVED_DATE) AS CountOfRERCIVED_DATE, "
                    + "ROUND((SUM(ITEM_SIZE)/(1024*1024)),2) FROM EMAIL_TABLE "
                    + "WHERE (((EMAIL_TABLE.[ITEM_TYPE])='E-MAIL')) AND M_ID='" + p_intMID + "' GROUP BY "
                    + "Format(EMAIL_TABLE.RERCIVED_DATE,' yyyy') ORDER BY Count(EMAIL_TABLE.RERCIVED_DATE) DESC";
                StringBuilder f_strSQLQuery = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQLQuery);
                f_objTable = f_objData.Tables[0];
                f_objTable.Columns[0].ColumnName = "Year";
                f_objTable.Columns[1].ColumnName = "Count";
                f_objTable.Columns[2].ColumnName = "Size";
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation::", "yearWise", ex);
            }
            return f_objTable;
        }

        /// <summary>
        /// Returns the M_ID of the first master row that has this file name and a Scan_Status of
        /// 'YES'. If no row matches, Rows[0] throws, the error is logged and 0 is returned, so 0
        /// means either not found or failed.
        /// </summary>
        public int ReadScanDetail(string p_strPSTName)
        {
            int FMID = 0;
            DataTable f_objTable = null;
            DataSet f_objData = null;
            try
            {
                string f_strQuery = "SELECT M_ID FROM MASTER_TABLE WHERE PST_NAME = '" + EscapeSqlValue(p_strPSTName) + "' AND Scan_Status = 'YES'";
                StringBuilder f_strSQLQuery = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQLQuery);
                f_objTable = f_objData.Tables[0];
                FMID = Convert.ToInt32(f_objTable.Rows[0][0].ToString());
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation", "ReadScanStatus", ex);
            }
            return FMID;
        }

        /// <summary>
        /// Returns the stored type of a scanned file, or null when no master row with Scan_Status
        /// 'YES' matches. The row count is checked, so a missing row gives null without being
        /// logged.
        /// </summary>
        public string ReadPSTType(string p_strPSTName)
        {
            DataTable f_objTable = null;
            DataSet f_objData = null;
            String f_strPSTType = null;
            try
            {
                string f_strQuery = "SELECT PST_TYPE FROM MASTER_TABLE WHERE PST_NAME = '" + EscapeSqlValue(p_strPSTName) + "' AND Scan_Status = 'YES'";
                StringBuilder f_strSQLQuery = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQLQuery);
                f_objTable = f_objData.Tables[0];
                if (f_objTable.Rows.Count > 0)
                {
                    f_strPSTType = f_objTable.Rows[0][0].ToString();
                }
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation", "ReadScanStatus", ex);
            }
            return f_strPSTType;
        }

        /// <summary>
        /// Updates the master row for one M_ID, pairing each field with the value at the same
        /// position. Unlike the read queries, the condition uses the number unquoted, for example
        /// M_ID=5. It returns false if the update throws.
        /// </summary>
        public bool UpdateScanStaus(string[] p_Field, string[] p_Values, int p_intMID)
        {
            bool f_blnResult = false;
            try
            {
                string f_strCondition = "M_ID=" + p_intMID;
                f_blnResult = f_objDAL.UpdateRecord("MASTER_TABLE", p_Field, p_Values, f_strCondition);
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation", "UpdateScanStatus", ex);
            }
            return f_blnResult;
        }

        /// <summary>
        /// Returns the raw total attachment size in bytes for one file, not in megabytes. When the
        /// file has no attachments, SUM yields DBNull.Value; when the query fails, the result is
        /// null.
        /// </summary>
        public object AttachmentSize(int p_intMID)
        {
            object f_intResult = null;
            DataTable f_objTable = null;
            DataSet f_objData = null;
            try
            {
                string f_strQuery = "SELECT SUM(ATTACHMENT_TABLE.ATTACMENT_SIZE) FROM ATTACHMENT_TABLE WHERE M_ID='" + p_intMID + "' ";
                StringBuilder f_strSQLQuery = new StringBuilder(f_strQuery);
                f_objData = f_objDAL.ExecuteRead(f_strSQLQuery);
                f_objTable = f_objData.Tables[0];
                f_intResult = f_objTable.Rows[0][0];
            }
            catch (Exception ex)
            {
                Outlook_Reporter.Common.ExceptionLogger.LogError("Operation", "AttachmentSize", ex);
            }
            return f_intResult;
        }
    }
}
