using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PrinoVex.Gadgets;
using PrinoVex.Recovery.Email;
using Outlook_Reporter.BAL;
using Outlook_Reporter.Common;
using Outlook_Reporter.DAL;

namespace Outlook_Reporter
{
    /// <summary>
    /// Main window: picks a PST file, scans it once into the report database and shows the
    /// summary and the reports of that file.
    /// </summary>
    public partial class frmMain : Form
    {
        private string m_strPSTPath;

        public frmMain()
        {
            InitializeComponent();
            this.Text = MessageClass.APPTITLE;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog objFileDialog = new OpenFileDialog();
                objFileDialog.Filter = "Outlook Data File (*.pst)|*.pst";
                if (objFileDialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                OpenPST(objFileDialog.FileName);
            }
            catch (Exception Ex)
            {
                ExceptionLogger.LogError("frmMain::", "btnOpen_Click", Ex);
            }
        }

        /// <summary>
        /// Shows the stored results of a file scanned before; any other file is scanned first on a
        /// worker thread, so that the progress bar moves.
        /// </summary>
        internal void OpenPST(string p_strPSTPath)
        {
            m_strPSTPath = p_strPSTPath;
            txtPSTPath.Text = p_strPSTPath;
            Operation objOperation = new Operation();
            int intMasterID = objOperation.ReadScanDetail(p_strPSTPath);
            if (intMasterID > 0)
            {
                string strPSTType = objOperation.ReadPSTType(p_strPSTPath);
                CommonField.m_PstTypeUnicode = strPSTType == "UNICODE";
                CommonField.m_PstTypeAsci = strPSTType == "ANSI";
                ShowReports(intMasterID);
                return;
            }
            btnOpen.Enabled = false;
            btnExport.Enabled = false;
            panelSummary.Controls.Clear();
            panelReports.Controls.Clear();
            progressBarScan.Value = 0;
            Thread objScanThread = new Thread(ScanPST);
            objScanThread.SetApartmentState(ApartmentState.STA);
            objScanThread.IsBackground = true;
            objScanThread.Start(p_strPSTPath);
        }

        private void ScanPST(object p_objPSTPath)
        {
            string strPSTPath = (string)p_objPSTPath;
            int intMasterID = 0;
            try
            {
                Operation objOperation = new Operation();
                intMasterID = objOperation.creatreDatabaseMasterTable(new string[] { strPSTPath, "NO", "" });
                Scan objScan = new Scan();
                objScan.UpdateProgEvent += new Scan.UpdateProgress(objScan_UpdateProgEvent);
                if (!objScan.scanPST(strPSTPath))
                {
                    intMasterID = 0;
                    Util.ShowAlert(MessageClass.APPTITLE, "Unable to scan this PST File. " + PSTReaderManager.m_RecoveryError);
                }
                else
                {
                    object objReader = objScan.CheckFileFormat();
                    CommonField.m_PstTypeUnicode = objReader is PSTReader64Bit;
                    CommonField.m_PstTypeAsci = objReader is PSTReader32Bit;
                    new ReadPST().IterateFolder(Scan.pstReaderGenericObj.RootFolder, intMasterID);
                    objOperation.UpdateScanStaus(new string[] { MasterField.StrPSTStatus, MasterField.StrPSTType },
                        new string[] { "YES", CommonField.m_PstTypeUnicode ? "UNICODE" : "ANSI" }, intMasterID);
                }
            }
            catch (Exception Ex)
            {
                intMasterID = 0;
                ExceptionLogger.LogError("frmMain::", "ScanPST", Ex);
            }
            this.BeginInvoke(new Action<int>(ScanDone), intMasterID);
        }

        private void ScanDone(int p_intMasterID)
        {
            btnOpen.Enabled = true;
            btnStop.Enabled = false;
            // A Stop pressed after Open returned did nothing; it is not left set.
            if (Scan.pstReaderGenericObj != null)
            {
                Scan.pstReaderGenericObj.Stop = false;
            }
            if (p_intMasterID > 0)
            {
                progressBarScan.Value = 100;
                ShowReports(p_intMasterID);
            }
        }

        /// <summary>
        /// The reader waits until the window has shown its progress, so a Stop pressed by then is
        /// seen at the reader's next check.
        /// </summary>
        private void objScan_UpdateProgEvent(int Persent)
        {
            this.Invoke(new Action<int>(SetProgress), Persent);
        }

        /// <summary>
        /// Stop is enabled from the first progress of Open, once the reader of this scan exists.
        /// </summary>
        private void SetProgress(int p_intPersent)
        {
            progressBarScan.Value = Math.Min(p_intPersent, progressBarScan.Maximum);
            btnStop.Enabled = true;
        }

        /// <summary>
        /// Ends the running scan: the reader stops at its next check, Open returns false and
        /// Scan.scanPST takes its Stop branch.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            Scan.pstReaderGenericObj.Stop = true;
        }

        /// <summary>
        /// Fills CommonField, the summary tiles and the five report tables of one scanned file.
        /// </summary>
        private void ShowReports(int p_intMasterID)
        {
            try
            {
                Operation objOperation = new Operation();
                CommonField.m_PSTFileSize = new FileInfo(m_strPSTPath).Length;
                object objAttachSize = objOperation.AttachmentSize(p_intMasterID);
                CommonField.TotalAttachSize = (objAttachSize == null || objAttachSize == DBNull.Value) ? 0 : Convert.ToInt64(objAttachSize);

                Hashtable objItemCounts = new Hashtable();
                DataTable objItemTypes = objOperation.ReadItemType(p_intMasterID);
                foreach (DataRow objRow in objItemTypes.Rows)
                {
                    string strItemType = objRow[0].ToString();
                    objItemCounts[strItemType] = objOperation.ReadItemCount(strItemType, p_intMasterID);
                }
                SummaryView objSummaryView = new SummaryView(objItemCounts);
                objSummaryView.Dock = DockStyle.Fill;
                panelSummary.Controls.Clear();
                panelSummary.Controls.Add(objSummaryView);

                TabControl.f_objSenderDtTble = objOperation.ReadTopSender(10, p_intMasterID);
                TabControl.f_objRecipentDtTble = objOperation.ReadTopRecipent(10, p_intMasterID);
                TabControl.f_objDataTbleAttachType = objOperation.ReadAttachMentType(p_intMasterID);
                TabControl.f_dbTableYear = objOperation.YearWise(p_intMasterID);
                TabControl.f_dbTableFolderWise = objOperation.FolderWise(p_intMasterID);
                TabControl objTabControl = new TabControl();
                objTabControl.Dock = DockStyle.Fill;
                panelReports.Controls.Clear();
                panelReports.Controls.Add(objTabControl);
                btnExport.Enabled = true;
            }
            catch (Exception Ex)
            {
                ExceptionLogger.LogError("frmMain::", "ShowReports", Ex);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            new ExportForm().ShowDialog(this);
        }

        /// <summary>
        /// Closing is handed to the hidden SplashForm, whose FormClosing asks before the program
        /// ends.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form objSplashForm = Application.OpenForms["SplashForm"];
            if (e.CloseReason == CloseReason.UserClosing && objSplashForm != null)
            {
                e.Cancel = true;
                objSplashForm.Close();
            }
        }
    }
}
