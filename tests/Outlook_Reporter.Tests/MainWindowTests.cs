/*
 * Drives the real WinForms screens. frmMain scans a sample PST into the shared Access database and
 * fills summary tiles and the static report tables on TabControl, ExportForm writes those tables
 * to CSV, and closing the main window asks for confirmation first. Private controls are read by
 * reflection through Field, and message boxes are answered through ScreenTests.AnswerAlert, which
 * returns their text. A scan is waited out by pumping Application.DoEvents until a button turns
 * enabled or 60 seconds pass. The report tables are static, so the export tests assign them
 * directly before clicking Export.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MetroUI;
using Outlook_Reporter;
using Outlook_Reporter.Common;
using Outlook_Reporter.DAL;
using PrinoVex.Archiving.Engine;
using Xunit;

namespace Outlook_Reporter.Tests
{
    /// <summary>
    /// The main window as a user drives it: scan a file, read the summary and reports, export
    /// them, close. Needs a display (xvfb-run -a).
    /// </summary>
    [Collection("Screens")]
    public class MainWindowTests
    {
        /// <summary>
        /// Reads a private instance field by name and throws if the name does not match, so these
        /// names must follow the forms' own field names.
        /// </summary>
        private static T Field<T>(object p_objOwner, string p_strName)
        {
            return (T)p_objOwner.GetType().GetField(p_strName, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p_objOwner);
        }

        private static object Cell(DataTable p_objTable, string p_strKey, int p_intColumn)
        {
            // Single throws unless exactly one row has the key in its first column.
            return p_objTable.Rows.Cast<DataRow>().Single(r => r[0].ToString() == p_strKey)[p_intColumn];
        }

        [Fact]
        public void MainWindow_ScansAFileOnceAndShowsItsSummaryAndReports()
        {
            DatabaseTests.UseReportDatabase();
            string strPST = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pst");
            // Scanning a copy under a new name makes sure the scan creates a new master row
            // instead of finding a stored one.
            File.Copy(PstIndexTests.DataFile("sample-ansi-permute.pst"), strPST);
            using (frmMain objForm = new frmMain())
            {
                objForm.Show();
                Button btnExport = Field<Button>(objForm, "btnExport");
                objForm.OpenPST(strPST);
                // The scan completes through window messages, so the loop is pumped until Export
                // turns on, which marks a finished scan.
                for (DateTime end = DateTime.Now.AddSeconds(60); !btnExport.Enabled && DateTime.Now < end; Thread.Sleep(10))
                {
                    Application.DoEvents();
                }
                Assert.True(btnExport.Enabled);
                Assert.Equal(100, Field<ProgressBar>(objForm, "progressBarScan").Value);
                Assert.True(CommonField.m_PstTypeAsci && !CommonField.m_PstTypeUnicode);
                Assert.Equal(new FileInfo(strPST).Length, CommonField.m_PSTFileSize);
                // The expected total is the sum of the sample file's attachment sizes in bytes.
                Assert.Equal(2500 + 20000 + 1648 + 5000 + 9000 + 1648, CommonField.TotalAttachSize);

                SummaryView objSummary = (SummaryView)Field<Panel>(objForm, "panelSummary").Controls[0];
                // Each tile's text begins with its count, and StartsWith leaves room for whatever
                // text follows.
                Assert.StartsWith("11", Field<SysMetroTile>(objSummary, "sysMetroTileMails").TileValue);
                Assert.StartsWith("2", Field<SysMetroTile>(objSummary, "sysMetroTileCalendar").TileValue);
                Assert.StartsWith("3", Field<SysMetroTile>(objSummary, "sysMetroTileContact").TileValue);

                Assert.Equal("alice@example.com", TabControl.f_objSenderDtTble.Rows[0][0]);
                Assert.Equal(3L, Convert.ToInt64(TabControl.f_objSenderDtTble.Rows[0][1]));
                // Year keys begin with a space, as they do in the database reports.
                Assert.Equal(5L, Convert.ToInt64(Cell(TabControl.f_dbTableYear, " 2020", 1)));
                Assert.Equal(7L, Convert.ToInt64(Cell(TabControl.f_dbTableFolderWise, "Inbox", 2)));
                Assert.Equal(3L, Convert.ToInt64(Cell(TabControl.f_objDataTbleAttachType, ".pdf", 1)));
                Assert.Equal(2L, Convert.ToInt64(Cell(TabControl.f_objRecipentDtTble, "pat owner; alice archer", 1)));

                // Picking the same file again shows its stored reports without a second scan.
                TabControl.f_objSenderDtTble = null;
                // The table was cleared above, so a filled table here shows the stored reports
                // were read again. The query then checks that the path still has exactly one
                // master row.
                objForm.OpenPST(strPST);
                Assert.Equal("alice@example.com", TabControl.f_objSenderDtTble.Rows[0][0]);
                DataAccessLayer objDAL = new DataAccessLayer(DataAccess.m_ConnectionString, DataAccessLayer.StoreType.MSAccess);
                DataSet objRows = objDAL.ExecuteRead(new StringBuilder("SELECT M_ID FROM MASTER_TABLE WHERE PST_NAME = '" + strPST + "'"));
                Assert.Equal(1, objRows.Tables[0].Rows.Count);
            }
        }

        [Fact]
        public void StopDuringAScan_EndsItWithoutRowsAndTheFileIsScannedAnewLater()
        {
            DatabaseTests.UseReportDatabase();
            string strPST = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pst");
            File.Copy(PstIndexTests.DataFile("sample-unicode-none.pst"), strPST);
            DataAccessLayer objDAL = new DataAccessLayer(DataAccess.m_ConnectionString, DataAccessLayer.StoreType.MSAccess);
            // Lists every master row for this path with its folder count, oldest first, so the
            // stopped scan and the later rescan can be told apart.
            StringBuilder strRows = new StringBuilder("SELECT Scan_Status, (SELECT COUNT(*) FROM FOLDER_TABLE F WHERE F.M_ID = M.M_ID) FROM MASTER_TABLE M WHERE PST_NAME = '" + strPST + "' ORDER BY M_ID");
            using (frmMain objForm = new frmMain())
            {
                objForm.Show();
                Button btnOpen = Field<Button>(objForm, "btnOpen");
                Button btnStop = Field<Button>(objForm, "btnStop");
                Button btnExport = Field<Button>(objForm, "btnExport");
                // Open is enabled again both after a finished scan and after a stop, so this same
                // wait serves both runs.
                Action objScan = () =>
                {
                    objForm.OpenPST(strPST);
                    for (DateTime end = DateTime.Now.AddSeconds(60); !btnOpen.Enabled && DateTime.Now < end; Thread.Sleep(10))
                    {
                        Application.DoEvents();
                    }
                };

                // The first progress of Open enables Stop while the reader waits for the window.
                EventHandler objPressStop = delegate { if (btnStop.Enabled) btnStop.PerformClick(); };
                btnStop.EnabledChanged += objPressStop;
                Assert.Equal("Unable to scan this PST File. Scan aborted by User.", ScreenTests.AnswerAlert(objScan, DialogResult.OK));
                Assert.True(btnOpen.Enabled && !btnStop.Enabled && !btnExport.Enabled);
                // The stopped scan leaves exactly one master row, still "NO", with no folder rows.
                DataRow objRow = objDAL.ExecuteRead(strRows).Tables[0].Rows.Cast<DataRow>().Single();
                Assert.Equal("NO", objRow[0]);
                Assert.Equal(0L, Convert.ToInt64(objRow[1]));

                // With the handler removed, the second scan runs to the end. It adds a second
                // master row, and that row is the one marked "YES".
                btnStop.EnabledChanged -= objPressStop;
                objScan();
                Assert.True(btnExport.Enabled);
                Assert.Equal("YES", objDAL.ExecuteRead(strRows).Tables[0].Rows[1][0]);
            }
        }

        [Fact]
        public void ExportWithAll_WritesOneCsvFilePerReport()
        {
            DataTable objTable = new DataTable();
            objTable.Columns.Add("Sender");
            objTable.Columns.Add("Count");
            objTable.Rows.Add("alice@example.com", "3");
            // The same one-row table is set for all five reports, so every export writes the same
            // content.
            TabControl.f_objSenderDtTble = TabControl.f_objRecipentDtTble = TabControl.f_objDataTbleAttachType = objTable;
            TabControl.f_dbTableYear = TabControl.f_dbTableFolderWise = objTable;
            string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strFolder);
            using (ExportForm objForm = new ExportForm())
            {
                objForm.Show();
                // Sets the destination folder directly, which skips the folder picker.
                typeof(ExportForm).GetField("m_strDestPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(objForm, strFolder);
                Field<CheckBox>(objForm, "ChkBoxAll").Checked = true;
                string strText = ScreenTests.AnswerAlert(() => Field<Button>(objForm, "btnExport").PerformClick(), DialogResult.OK);
                Assert.StartsWith("Export to CSV is done successfully.", strText);
            }
            // Only the first eight characters of each file name are compared.
            string[] arrNames = Directory.GetFiles(strFolder, "*.csv").Select(f => Path.GetFileName(f).Substring(0, 8)).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "Attachme", "FolderWi", "TopRecip", "TopSende", "YearWise" }, arrNames);
            string strSenders = Directory.GetFiles(strFolder, "TopSender*.csv").Single();
            // Fields without commas or quotes are written unquoted.
            Assert.Equal(new[] { "Sender,Count", "alice@example.com,3" }, File.ReadAllLines(strSenders));
        }

        [Fact]
        public void ExportOfReportsNotMadeOrNotWritten_SaysSoAndLeavesTheFormReadyForAnotherTry()
        {
            // With all report tables null, there is no report to export.
            TabControl.f_objSenderDtTble = TabControl.f_objRecipentDtTble = TabControl.f_objDataTbleAttachType = null;
            TabControl.f_dbTableYear = TabControl.f_dbTableFolderWise = null;
            string strFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strFolder);
            using (ExportForm objForm = new ExportForm())
            {
                objForm.Show();
                typeof(ExportForm).GetField("m_strDestPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(objForm, strFolder);
                Button btnExport = Field<Button>(objForm, "btnExport");
                // All ticked, then two boxes of their own.
                Field<CheckBox>(objForm, "ChkBoxAll").Checked = true;
                Assert.Equal("No report was exported.", ScreenTests.AnswerAlert(btnExport.PerformClick, DialogResult.OK));
                // After each failed try the form stays open with Export and Destination usable, so
                // the user can try again.
                Assert.True(objForm.Visible && btnExport.Enabled && Field<Button>(objForm, "btnDest").Enabled);
                Field<CheckBox>(objForm, "ChkBoxAll").Checked = false;
                Field<CheckBox>(objForm, "chkBoxTopSender").Checked = true;
                Field<CheckBox>(objForm, "chBoxYearWise").Checked = true;
                Assert.Equal("No report was exported.", ScreenTests.AnswerAlert(btnExport.PerformClick, DialogResult.OK));
                Assert.True(objForm.Visible && btnExport.Enabled && Field<Button>(objForm, "btnDest").Enabled);
                Assert.Empty(Directory.GetFiles(strFolder));

                // The reports are made, but the picked folder is gone, so no file can be written.
                DataTable objTable = new DataTable();
                objTable.Columns.Add("Sender");
                TabControl.f_objSenderDtTble = TabControl.f_objRecipentDtTble = TabControl.f_objDataTbleAttachType = objTable;
                TabControl.f_dbTableYear = TabControl.f_dbTableFolderWise = objTable;
                Directory.Delete(strFolder);
                // Only the Top Sender and Year Wise boxes are still ticked at this point.
                Assert.StartsWith("Export to CSV failed.", ScreenTests.AnswerAlert(btnExport.PerformClick, DialogResult.OK));
                Assert.True(objForm.Visible && btnExport.Enabled && Field<Button>(objForm, "btnDest").Enabled);
                Field<CheckBox>(objForm, "ChkBoxAll").Checked = true;
                Assert.Equal("No report was exported.", ScreenTests.AnswerAlert(btnExport.PerformClick, DialogResult.OK));
                Assert.True(objForm.Visible && btnExport.Enabled && Field<Button>(objForm, "btnDest").Enabled);
            }
        }

        [Fact]
        public void ClosingTheMainWindow_AsksFirstAndNoKeepsTheProgramOpen()
        {
            // The splash is shown and hidden first, and the test checks that it is not disposed
            // after the refusal.
            using (SplashForm objSplash = new SplashForm())
            using (frmMain objForm = new frmMain())
            {
                objSplash.Show();
                objSplash.Hide();
                objForm.Show();
                // Answering No to the close question must leave the window visible and undisposed.
                string strText = ScreenTests.AnswerAlert(() => objForm.Close(), DialogResult.No);
                Assert.Equal(MessageClass.Camcel_Previous, strText);
                Assert.True(objForm.Visible && !objForm.IsDisposed && !objSplash.IsDisposed);
            }
        }
    }
}
