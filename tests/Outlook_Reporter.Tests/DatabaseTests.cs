/*
 * Tests the report data layer against a copied Access database and throwaway SQLite files.
 * Operation writes master, folder, item and attachment rows into the Access file and reads back
 * counts, byte sums and grouped reports in MB, while DataAccessLayer is driven directly against
 * both stores. All Access tests share one file through the static DataAccess.m_ConnectionString
 * that UseReportDatabase sets. For that reason each test makes its own master row under a fresh
 * PST name and reads only under that row's M_ID. Item and attachment writes pass through
 * Operation's buffers, so rows become visible only after a batch fills or a call with true flushes
 * it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Outlook_Reporter;
using Outlook_Reporter.DAL;
using PrinoVex.Archiving.Engine;
using Xunit;

namespace Outlook_Reporter.Tests
{
    /// <summary>
    /// DAL.Operation against the OutlookReporter.mdb that the build makes, and DataAccessLayer on
    /// the SQLite store.
    /// </summary>
    [Collection("Report database")]
    public class DatabaseTests
    {
        /// <summary>
        /// Guards both the one-time copy and the connection string assignment, because tests in
        /// other classes call UseReportDatabase as well.
        /// </summary>
        private static readonly object s_objLock = new object();
        /// <summary>
        /// Set after the first copy, so later calls within the run reuse the same file and keep the
        /// rows that earlier tests wrote.
        /// </summary>
        private static bool s_blnCopied;

        /// <summary>
        /// Copies the built database into DataBase/ once per test run, as SplashForm does, and points
        /// DataAccess at it. Under the test host Application.StartupPath is the runner's folder, so
        /// the path is built from the test output folder, with the program's Jet prefix and '\'.
        /// </summary>
        internal static void UseReportDatabase()
        {
            lock (s_objLock)
            {
                // BaseDirectory can end with a separator, and trimming it keeps the joined paths
                // from doubling it.
                string strBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
                if (!s_blnCopied)
                {
                    Directory.CreateDirectory(Path.Combine(strBase, "DataBase"));
                    // Overwrite is true, so a database left over from an earlier run is replaced
                    // by the freshly built one.
                    File.Copy(Path.Combine(strBase, "OutlookReporter.mdb"), Path.Combine(strBase, "DataBase", "OutlookReporter.mdb"), true);
                    s_blnCopied = true;
                }
                // Reassigned on every call, so any test that pointed DataAccess elsewhere gets
                // this database back.
                DataAccess.m_ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strBase + "\\DataBase\\OutlookReporter.mdb";
            }
        }

        public DatabaseTests()
        {
            // xUnit makes a new instance for each test, so this runs before every test in the
            // class.
            UseReportDatabase();
        }

        private static string NewPSTName()
        {
            // A new name on each call keeps tests from finding each other's master rows. Only the
            // name string is built here; no file is made.
            return "/tmp/" + Guid.NewGuid().ToString("N") + ".pst";
        }

        private static string[] Item(int p_intFolderID, string p_strType, long p_lngSize, int p_intAttachments,
            string p_strSender, string p_strRecipient, int p_intYear, int p_intMID)
        {
            // Array order is folder id, item type, size in bytes, attachment count, sender,
            // recipient, a fixed 17 May 14:30 time in the given year, a "True" flag and the master
            // id. The date is formatted with the current culture.
            return new string[] { p_intFolderID.ToString(), p_strType, p_lngSize.ToString(), p_intAttachments.ToString(),
                p_strSender, p_strRecipient, new DateTime(p_intYear, 5, 17, 14, 30, 0).ToString(), "True", p_intMID.ToString() };
        }

        [Fact]
        public void CreatingMasterAndFolderRowsReturnsTheirNewIds()
        {
            Operation objOperation = new Operation();
            // Each master row takes the PST name, a scan status of "NO" and an empty third value,
            // and the call returns the new M_ID.
            int intFirst = objOperation.creatreDatabaseMasterTable(new string[] { NewPSTName(), "NO", "" });
            int intSecond = objOperation.creatreDatabaseMasterTable(new string[] { NewPSTName(), "NO", "" });
            int intFolder1 = objOperation.creatreDatabaseFolderTable(new string[] { intSecond.ToString(), "Inbox", "1", "Inbox" });
            int intFolder2 = objOperation.creatreDatabaseFolderTable(new string[] { intSecond.ToString(), "Inbox\\Old", "0", "Old" });

            Assert.True(intFirst > 0);
            // The ids must be consecutive, so nothing else may insert into these tables between
            // the two calls.
            Assert.Equal(intFirst + 1, intSecond);
            Assert.True(intFolder1 > 0);
            Assert.Equal(intFolder1 + 1, intFolder2);
        }

        [Fact]
        public void BufferedRowsAreWrittenWhenTheBatchFillsOrOnFlush()
        {
            Operation objOperation = new Operation();
            int intMID = objOperation.creatreDatabaseMasterTable(new string[] { NewPSTName(), "NO", "" });
            int intFolder = objOperation.creatreDatabaseFolderTable(new string[] { intMID.ToString(), "Inbox", "1", "Inbox" });

            // With false, the row is only added to the buffer, so the count under this M_ID still
            // reads 0.
            objOperation.creatreDatabaseEmailTable(Item(intFolder, "E-MAIL", 100, 0, "a@x.com", "b@x.com", 2021, intMID), false);
            objOperation.creatreDatabaseEmailTable(Item(intFolder, "E-MAIL", 100, 0, "a@x.com", "b@x.com", 2021, intMID), false);
            Assert.Equal(0, Convert.ToInt32(objOperation.ReadItemCount("E-MAIL", intMID)));
            // Null with true writes the buffered rows without adding a new one. The second flush,
            // with an empty buffer, writes nothing, so the count stays at 2.
            objOperation.creatreDatabaseEmailTable(null, true);
            Assert.Equal(2, Convert.ToInt32(objOperation.ReadItemCount("E-MAIL", intMID)));
            objOperation.creatreDatabaseEmailTable(null, true);
            Assert.Equal(2, Convert.ToInt32(objOperation.ReadItemCount("E-MAIL", intMID)));

            // Nine buffered attachments do not yet fill a batch, so the sum under this M_ID reads
            // as DBNull. The tenth fills it, and all ten rows of size 10 are written, giving 100.
            for (int i = 0; i < 9; i++)
                objOperation.AddRecordDatabaseAttachmentTable(new string[] { ".txt", "10", intMID.ToString() }, false);
            Assert.Equal(DBNull.Value, objOperation.AttachmentSize(intMID));
            objOperation.AddRecordDatabaseAttachmentTable(new string[] { ".txt", "10", intMID.ToString() }, false);
            Assert.Equal(100.0, Convert.ToDouble(objOperation.AttachmentSize(intMID)));
            objOperation.AddRecordDatabaseAttachmentTable(new string[] { ".txt", "10", intMID.ToString() }, false);
            // The eleventh row stays buffered until this flush, which brings the sum to 110.
            objOperation.AddRecordDatabaseAttachmentTable(null, true);
            Assert.Equal(110.0, Convert.ToDouble(objOperation.AttachmentSize(intMID)));
        }

        [Fact]
        public void AFileIsFoundOnlyAfterItsScanIsMarkedDone()
        {
            Operation objOperation = new Operation();
            string strPST = NewPSTName();
            int intMID = objOperation.creatreDatabaseMasterTable(new string[] { strPST, "NO", "" });

            // While the status is still "NO", the file reads as not scanned: 0 for the id and null
            // for the type.
            Assert.Equal(0, objOperation.ReadScanDetail(strPST));
            Assert.Null(objOperation.ReadPSTType(strPST));

            // The field array and the value array line up by position, and both fields are set on
            // this M_ID's row.
            Assert.True(objOperation.UpdateScanStaus(new string[] { MasterField.StrPSTStatus, MasterField.StrPSTType },
                new string[] { "YES", "UNICODE" }, intMID));
            Assert.Equal(intMID, objOperation.ReadScanDetail(strPST));
            Assert.Equal("UNICODE", objOperation.ReadPSTType(strPST));
        }

        [Fact]
        public void ReportsGiveCountsSizesInMBAndYearsOfTheWrittenRows()
        {
            Operation objOperation = new Operation();
            int intMID = objOperation.creatreDatabaseMasterTable(new string[] { NewPSTName(), "NO", "" });
            int intInbox = objOperation.creatreDatabaseFolderTable(new string[] { intMID.ToString(), "Inbox", "1", "Inbox" });
            int intSent = objOperation.creatreDatabaseFolderTable(new string[] { intMID.ToString(), "Sent Items", "2", "Sent Items" });
            // The sizes are 3670016 bytes (3.5 MB), 1048576 (1 MB) and 524288 (0.5 MB). The
            // contact row, with a null sender and recipient, comes last and flushes all four rows.
            objOperation.creatreDatabaseEmailTable(Item(intInbox, "E-MAIL", 3670016, 1, "a@x.com", "b@x.com", 2021, intMID), false);
            objOperation.creatreDatabaseEmailTable(Item(intInbox, "E-MAIL", 1048576, 2, "a@x.com", "c@x.com", 2021, intMID), false);
            objOperation.creatreDatabaseEmailTable(Item(intSent, "E-MAIL", 524288, 0, "d@x.com", "b@x.com", 2019, intMID), false);
            objOperation.creatreDatabaseEmailTable(Item(intInbox, "CONTACT", 1000, 0, null, null, 2020, intMID), true);
            objOperation.AddRecordDatabaseAttachmentTable(new string[] { ".pdf", "3670016", intMID.ToString() }, false);
            objOperation.AddRecordDatabaseAttachmentTable(new string[] { ".doc", "1048576", intMID.ToString() }, false);
            objOperation.AddRecordDatabaseAttachmentTable(new string[] { ".doc", "1048576", intMID.ToString() }, true);

            Assert.Equal(new[] { "CONTACT", "E-MAIL" }, objOperation.ReadItemType(intMID).Rows.Cast<DataRow>().Select(r => r[0].ToString()).OrderBy(s => s));
            Assert.Equal(3, Convert.ToInt32(objOperation.ReadItemCount("E-MAIL", intMID)));
            // The e-mail sizes sum to 3670016 + 1048576 + 524288 = 5242880 bytes. A type with no
            // rows gives 0L, not null.
            Assert.Equal(5242880L, objOperation.ReadItemSize("E-MAIL", intMID));
            Assert.Equal(0L, objOperation.ReadItemSize("TASK", intMID));
            // The attachments sum to 3670016 + 1048576 + 1048576 = 5767168 bytes.
            Assert.Equal(5767168.0, Convert.ToDouble(objOperation.AttachmentSize(intMID)));

            // Report sizes are in MB: .doc is two rows of 1 MB each, and .pdf is one row of 3.5
            // MB. Rows are compared in the order the report returns them.
            Assert.Equal(new[] { ".doc|2|2", ".pdf|1|3.5" }, Rows(objOperation.ReadAttachMentType(intMID), "Attachment Type"));
            Assert.Equal(new[] { "a@x.com|2|4.5", "d@x.com|1|0.5" }, Rows(objOperation.ReadTopSender(10, intMID), "Sender"));
            Assert.Equal(new[] { "b@x.com|2|4", "c@x.com|1|1" }, Rows(objOperation.ReadTopRecipent(10, intMID), "Recipient"));
            // Year keys carry a leading space, and the rows must come back with 2021 before 2019.
            Assert.Equal(new[] { " 2021|2|4.5", " 2019|1|0.5" }, Rows(objOperation.YearWise(intMID), "Year"));

            DataTable objFolders = objOperation.FolderWise(intMID);
            // Inbox counts the two mails and the contact, which makes 3 items and 1 + 2 = 3
            // attachments. Its size still reads 4.5, so the 1000-byte contact vanishes in the MB
            // value. Sorting the joined strings makes the check independent of row order.
            Assert.Equal(new[] { "Inbox|Inbox|3|4.5|3", "Sent Items|Sent Items|1|0.5|0" },
                objFolders.Rows.Cast<DataRow>().Select(r => string.Join("|", r["Folder Name"], r["Folder Path"],
                    Convert.ToInt32(r["Count"]), Convert.ToDouble(r["Size"]), Convert.ToInt32(r["Attachment"]))).OrderBy(s => s));
        }

        [Fact]
        public void TopSendersAndRecipientsGiveOnlyTheAskedNumberOfTheBusiest()
        {
            Operation objOperation = new Operation();
            int intMID = objOperation.creatreDatabaseMasterTable(new string[] { NewPSTName(), "NO", "" });
            int intInbox = objOperation.creatreDatabaseFolderTable(new string[] { intMID.ToString(), "Inbox", "1", "Inbox" });
            objOperation.creatreDatabaseEmailTable(Item(intInbox, "E-MAIL", 1048576, 0, "a@x.com", "b@x.com", 2021, intMID), false);
            objOperation.creatreDatabaseEmailTable(Item(intInbox, "E-MAIL", 1048576, 0, "a@x.com", "b@x.com", 2021, intMID), false);
            objOperation.creatreDatabaseEmailTable(Item(intInbox, "E-MAIL", 1048576, 0, "a@x.com", "c@x.com", 2021, intMID), false);
            objOperation.creatreDatabaseEmailTable(Item(intInbox, "E-MAIL", 1048576, 0, "d@x.com", "c@x.com", 2021, intMID), false);
            objOperation.creatreDatabaseEmailTable(Item(intInbox, "E-MAIL", 1048576, 0, "d@x.com", "b@x.com", 2021, intMID), false);
            objOperation.creatreDatabaseEmailTable(Item(intInbox, "E-MAIL", 1048576, 0, "e@x.com", "f@x.com", 2021, intMID), true);

            Assert.Equal(new[] { "a@x.com|3|3", "d@x.com|2|2" }, Rows(objOperation.ReadTopSender(2, intMID), "Sender"));
            Assert.Equal(new[] { "b@x.com|3|3" }, Rows(objOperation.ReadTopRecipent(1, intMID), "Recipient"));
        }

        private static string[] Rows(DataTable p_objTable, string p_strFirstColumn)
        {
            // Checks that the first column keeps its report header. The size is formatted with the
            // invariant culture, so 4.5 never reads as 4,5 on other locales.
            Assert.Equal(p_strFirstColumn, p_objTable.Columns[0].ColumnName);
            return p_objTable.Rows.Cast<DataRow>().Select(r => string.Join("|", r[0],
                Convert.ToInt32(r["Count"]), Convert.ToDouble(r["Size"]).ToString(System.Globalization.CultureInfo.InvariantCulture))).ToArray();
        }

        [Fact]
        public void AccessStoreListsTablesAndPrimaryKeys()
        {
            // Uses the same Access file as Operation, but through the generic layer.
            DataAccessLayer objDAL = new DataAccessLayer(DataAccess.m_ConnectionString, DataAccessLayer.StoreType.MSAccess);

            Assert.True(objDAL.TableExist("email_table"));
            // A name that is not a table in the file gives false.
            Assert.False(objDAL.TableExist("EMAIL"));
            Assert.Equal("M_ID", objDAL.GetPrimaryKeys(TableName.StrMaster).Rows[0]["COLUMN_NAME"]);
        }

        [Fact]
        public void SQLiteStoreCreatesReadsAndUpdatesARecord()
        {
            string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            try
            {
                DataAccessLayer objDAL = new DataAccessLayer("Data Source=" + strFile + ";Version=3;New=True;", DataAccessLayer.StoreType.SQLite);
                objDAL.ExecuteQuery(new StringBuilder("CREATE TABLE Email (EmailID INTEGER, Subject TEXT)"));
                Assert.True(objDAL.TableExist("Email"));

                // Both CreateRecord and prepareFilter take this column-to-type map. The apostrophe
                // in O'Neil must go through both the insert and the filter for the read to find
                // the row.
                System.Collections.Specialized.ListDictionary objTypes = objDAL.getDataTypes("Email");
                Assert.True(objDAL.CreateRecord("Email", new Filter[] {
                    new Filter { FieldName = "EmailID", Value = 7 }, new Filter { FieldName = "Subject", Value = "O'Neil" } }, objTypes));
                string strFilter = objDAL.prepareFilter(new Filter[] { new Filter { FieldName = "Subject", Value = "O'Neil" } }, objTypes);
                // SQLite returns INTEGER values as long, hence 7L.
                Assert.Equal(7L, objDAL.ReadRecord("Email", new string[] { "EmailID" }, strFilter).Tables[0].Rows[0][0]);

                Assert.True(objDAL.UpdateRecord("Email", new string[] { "Subject" }, new string[] { "Re: hello" }, "EmailID = 7"));
                Assert.Equal("Re: hello", objDAL.ReadRecord("Email", null, "EmailID = 7").Tables[0].Rows[0]["Subject"]);
                // After the update, the old subject no longer matches any row.
                Assert.Empty(objDAL.ReadRecord("Email", null, strFilter).Tables[0].Rows);
            }
            finally
            {
                File.Delete(strFile);
            }
        }

        [Fact]
        public void ReportDatabaseKeepsValuesAsWrittenAndTakesAttachmentBatchesWhole()
        {
            Operation objOperation = new Operation();
            DataAccessLayer objDAL = new DataAccessLayer(DataAccess.m_ConnectionString, DataAccessLayer.StoreType.MSAccess);
            int intMID = objOperation.creatreDatabaseMasterTable(new string[] { NewPSTName(), "NO", "" });
            int intFolder = objOperation.creatreDatabaseFolderTable(new string[] { intMID.ToString(), "Projects\\007", "0", "007" });
            // The folder name "007" comes back as text with its leading zeros intact.
            Assert.Equal("007", objDAL.ReadRecord(TableName.StrFolderTable, new string[] { "FOLDER_NAME" }, "FOLDER_ID = " + intFolder).Tables[0].Rows[0][0]);

            DataTable objAttachments = new DataTable("Attachments");
            foreach (string strColumn in new string[] { "ITEM_ID", "ATTACMENT_TYPE", "ATTACMENT_SIZE", "M_ID" })
                objAttachments.Columns.Add(strColumn);
            // All values are strings in the DataTable. Reading them back shows the large item id
            // and size stored as written, under this M_ID.
            objAttachments.Rows.Add("123456789", ".pdf", "104857600", intMID.ToString());
            Assert.True(objDAL.ExecuteQueryBatch(objAttachments, DataAccess.m_ConnectionString));
            DataRow objRow = objDAL.ReadRecord(TableName.StrAttachTable, null, "M_ID = " + intMID).Tables[0].Rows[0];
            Assert.Equal("123456789|104857600", objRow["ITEM_ID"] + "|" + objRow["ATTACMENT_SIZE"]);
        }

        private static void WithSQLiteStore(Action<DataAccessLayer> p_actTest)
        {
            string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
            try
            {
                DataAccessLayer objDAL = new DataAccessLayer("Data Source=" + strFile + ";Version=3;New=True;", DataAccessLayer.StoreType.SQLite);
                // EmailID is INTEGER PRIMARY KEY, so SQLite assigns it the next rowid when an
                // insert leaves it out.
                objDAL.ExecuteQuery(new StringBuilder("CREATE TABLE Email (EmailID INTEGER PRIMARY KEY, Subject TEXT, Code TEXT, ReceivedTime DATETIME)"));
                p_actTest(objDAL);
            }
            finally
            {
                File.Delete(strFile);
            }
        }

        [Fact]
        public void SQLiteStoreGivesTheNewIdAndUpdatesWithNullsAndCodes()
        {
            WithSQLiteStore(objDAL =>
            {
                int intID;
                Assert.True(objDAL.CreateRecord("Email", new string[] { "Subject", "Code" }, new string[] { "Hello", "1" }, out intID));
                // The first row in a new table gets rowid 1.
                Assert.Equal(1, intID);

                // This overload takes the key field and its value separately. The null Subject
                // reads back as DBNull, which joins as an empty string, and the TEXT code "0042"
                // keeps its zeros.
                Assert.True(objDAL.UpdateRecord("Email", new string[] { "Subject", "Code" }, new string[] { null, "0042" }, "EmailID", intID.ToString()));
                DataRow objRow = objDAL.ReadRecord("Email", null, "EmailID = 1").Tables[0].Rows[0];
                Assert.Equal("|0042", objRow["Subject"] + "|" + objRow["Code"]);
                // This overload takes a whole WHERE clause instead of a key field and value.
                Assert.True(objDAL.UpdateRecord("Email", new string[] { "Code" }, new string[] { "08" }, "EmailID = 1"));
                Assert.Equal("08", objDAL.ReadRecord("Email", null, "EmailID = 1").Tables[0].Rows[0]["Code"]);
            });
        }

        [Fact]
        public void SQLiteStoreFiltersOnTheValuesThatConvertAndBuildsTheEmailIndex()
        {
            WithSQLiteStore(objDAL =>
            {
                Assert.True(objDAL.CreateRecord("Email", new string[] { "Subject", "Code" }, new string[] { "Hello", "A1" }));
                // "next week" does not convert to the DATETIME column, so that condition is
                // dropped and only the Code condition remains.
                string strFilter = objDAL.prepareFilter(new Filter[] { new Filter { FieldName = "Code", Value = "A1" },
                    new Filter { FieldName = "ReceivedTime", Value = "next week" } }, objDAL.getDataTypes("Email"));
                Assert.Equal("Code = 'A1'", strFilter);

                objDAL.IndexQuery();
                // The index is confirmed by its name in sqlite_master.
                Assert.True(objDAL.RecordExist("SELECT 1 FROM sqlite_master WHERE type = 'index' AND name = 'EmailIndex'"));
            });
        }
    }
}
