/*
 * Lets the user pick a destination folder and write chosen statistics tables to timestamped CSV
 * files. The browse handler stores the folder in m_strDestPath and shows it in a read-only text
 * box, so browsing is the only way to set the path that Export needs. Export reads static
 * DataTables held by TabControl and hands each one, with a built path, to CSVReport.CreateCSVfile.
 * The All checkbox sets the other five boxes, and while it is ticked Export ignores them and tries
 * every report. Success closes the form; every other outcome re-enables both buttons so the user
 * can try again.
 */
using System;
using System.Windows.Forms;
using PrinoVex.Gadgets;
using Outlook_Reporter.Common;


namespace Outlook_Reporter
{
    public partial class ExportForm : Form
    {
        /// <summary>
        /// Kept between clicks so the dialog from an earlier browse can be disposed before a new
        /// one is made; it is separate from the designer's folderBrowserDialogCSV.
        /// </summary>
        FolderBrowserDialog objFolderObj;
        
        /// <summary>
        /// Destination folder chosen in btnDest_Click; while it is null or empty, Export shows
        /// "Selection is not proper." and writes nothing.
        /// </summary>
        private string m_strDestPath;
        /// <summary>
        /// Set to true only after a CreateCSVfile call returns, and read at the end of
        /// btnExport_Click to choose between the success alert and "No report was exported.";
        /// nothing in this form sets it back to false.
        /// </summary>
        private bool m_blnStatusFlag;

        /// <summary>
        /// Constructor for the export form
        /// </summary>
        public ExportForm()
        {
            // Builds the controls with all six report boxes ticked, so a fresh form exports every
            // available report once a folder is chosen.
            InitializeComponent();
        }

        private void btnDest_Click(object sender, EventArgs e)
        {
            try
            {
                //Open FolderBrowserDialog
                if (objFolderObj != null)
                {
                    // Release the dialog from the previous click before the reference is replaced.
                    objFolderObj.Dispose();
                }
                objFolderObj = new FolderBrowserDialog();
                // Passing this makes the export form the owner, so the picker is modal to it; on
                // Cancel the previously chosen path and its text are kept.
                if (objFolderObj.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }
                // The text box is read-only, so this is the only place the shown path changes, and
                // it always matches m_strDestPath.
                m_strDestPath = objFolderObj.SelectedPath;
                txtBxpathDest.Text = m_strDestPath;
            }
            catch (Exception ex)
            {
                // Errors are only logged; the user sees no alert and any earlier path stays in
                // place.
                ExceptionLogger.LogError("ExportForm::", "btnDest_Click", ex);
            }            
        }

        /// <summary>
        /// Calling to export function to export data in CSV format.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Both buttons stay disabled after a success because the form closes; they are
            // re-enabled on the two invalid-selection paths, when no report was written and when
            // an exception is caught below.
            btnDest.Enabled = false;
            btnExport.Enabled = false;
            // One CSVReport instance writes every file produced by this click.
            CSVReport objCSVReport = new CSVReport();
            string strPath = null;
            bool blnIsSelectedAllFlag = false;
            // Checked first: without a folder nothing is exported, whatever boxes are ticked.
            if (!string.IsNullOrEmpty(m_strDestPath))
            {
                // At least one box must be ticked; with all six cleared the inner "Selection is
                // not proper." branch runs instead.
                if (ChkBoxAll.Checked || ChkBoxAttachment.Checked || chkBoxTopSender.Checked || chBoxYearWise.Checked || chBoxRecipient.Checked ||chboxFolderWise.Checked)
                {
                    try
                    {
                        // When All is ticked, the individual boxes are ignored and all five
                        // reports are attempted; a table that is null is skipped.
                        if (ChkBoxAll.Checked)
                        {
                            blnIsSelectedAllFlag = true;
                            try
                            {
                                // Each report has its own try block, so one failed file is logged
                                // and the rest are still written; m_blnStatusFlag becomes true
                                // only once a file was written.
                                try
                                {
                                    // Each name is the folder, a report prefix and the current
                                    // local time as yyyy-MM-dd HH-mm-ss, with hyphens because
                                    // colons are not allowed in Windows file names; e.g. folder
                                    // C:\Out gives C:\Out\TopSender followed by the timestamp and
                                    // .csv. The clock is read again for every file, so files from
                                    // one click can differ by a second.
                                    strPath = m_strDestPath + "\\TopSender" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                    if (TabControl.f_objSenderDtTble != null)
                                    {
                                        objCSVReport.CreateCSVfile(TabControl.f_objSenderDtTble, strPath, true);
                                        m_blnStatusFlag = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.LogError("ExportForm::", "btnExport_Click", ex);
                                }
                                // Cleared between reports; each report builds its own path before
                                // using it.
                                strPath = null;
                                try
                                {
                                    strPath = m_strDestPath + "\\TopRecipient" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                    if (TabControl.f_objRecipentDtTble != null)
                                    {
                                        objCSVReport.CreateCSVfile(TabControl.f_objRecipentDtTble, strPath, true);
                                        m_blnStatusFlag = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.LogError("ExportForm::", "btnExport_Click", ex);
                                }
                                strPath = null;
                                try
                                {
                                    strPath = m_strDestPath + "\\AttachmentWise" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                    if (TabControl.f_objDataTbleAttachType != null)
                                    {
                                        objCSVReport.CreateCSVfile(TabControl.f_objDataTbleAttachType, strPath, true);
                                        m_blnStatusFlag = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.LogError("ExportForm::", "btnExport_Click", ex);
                                }
                                strPath = null;
                                try
                                {
                                    strPath = m_strDestPath + "\\YearWise" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                    if (TabControl.f_dbTableYear != null)
                                    {
                                        objCSVReport.CreateCSVfile(TabControl.f_dbTableYear, strPath, true);
                                        m_blnStatusFlag = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.LogError("ExportForm::", "btnExport_Click", ex);
                                }
                                strPath = null;
                                try
                                {
                                    strPath = m_strDestPath + "\\FolderWise" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                    if (TabControl.f_dbTableFolderWise != null)
                                    {
                                        objCSVReport.CreateCSVfile(TabControl.f_dbTableFolderWise, strPath, true);
                                        m_blnStatusFlag = true;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ExceptionLogger.LogError("ExportForm::", "btnExport_Click", ex);
                                }
                            }
                            catch (Exception ex)
                            {
                                ExceptionLogger.LogError("ExportForm::", "btnExport_Click", ex);
                            }
                        }
                        // Runs only when All was unticked; these reports share the outer try, so
                        // an exception in one skips those after it and lands in the catch that
                        // shows "Export to CSV failed.".
                        if (!blnIsSelectedAllFlag)
                        {
                            // Order here is attachment, sender, recipient, year, folder, unlike
                            // the All branch; a ticked box whose table is null is skipped without
                            // a message.
                            if (ChkBoxAttachment.Checked && TabControl.f_objDataTbleAttachType !=null)
                            {
                                strPath = m_strDestPath + "\\AttachmentWise" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                objCSVReport.CreateCSVfile(TabControl.f_objDataTbleAttachType, strPath, true);
                                m_blnStatusFlag = true;
                            }
                            if (chkBoxTopSender.Checked && TabControl.f_objSenderDtTble != null)
                            {
                                strPath = m_strDestPath + "\\TopSender" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                objCSVReport.CreateCSVfile(TabControl.f_objSenderDtTble, strPath, true);
                                m_blnStatusFlag = true;
                            }
                            if (chBoxRecipient.Checked && TabControl.f_objRecipentDtTble != null)
                            {
                                strPath = m_strDestPath + "\\TopRecipient" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                objCSVReport.CreateCSVfile(TabControl.f_objRecipentDtTble, strPath, true);
                                m_blnStatusFlag = true;
                            }
                            if (chBoxYearWise.Checked && TabControl.f_dbTableYear != null)
                            {
                                strPath = m_strDestPath + "\\YearWise" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                objCSVReport.CreateCSVfile(TabControl.f_dbTableYear, strPath, true);
                                m_blnStatusFlag = true;
                            }
                            if (chboxFolderWise.Checked && TabControl.f_dbTableFolderWise != null)
                            {
                                strPath = m_strDestPath + "\\FolderWise" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".csv";
                                objCSVReport.CreateCSVfile(TabControl.f_dbTableFolderWise, strPath, true);
                                m_blnStatusFlag = true;
                            }
                        }
                        // If every ticked table is null, no file is written; the user is told and
                        // the form stays open with both buttons enabled again.
                        if (m_blnStatusFlag)
                        {
                            // The alert names only the destination folder, not the individual
                            // files that were written.
                            Util.ShowAlert(MessageClass.APPTITLE, "Export to CSV is done successfully." +
                               "You can get CSV file under following path " + m_strDestPath + ".");
                            this.Close();
                        }
                        else
                        {
                            Util.ShowAlert(MessageClass.APPTITLE, "No report was exported.");
                            btnDest.Enabled = true;
                            btnExport.Enabled = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionLogger.LogError("ExportForm::", "btnExport_Click", ex);
                        // The exception text is shown to the user as well as logged; files written
                        // before the failure remain in the folder.
                        Util.ShowAlert(MessageClass.APPTITLE, "Export to CSV failed. " + ex.Message);
                        btnDest.Enabled = true;
                        btnExport.Enabled = true;
                    }
                }
                else
                {
                    Util.ShowAlert(MessageClass.APPTITLE, "Selection is not proper.");
                    btnDest.Enabled = true;
                    btnExport.Enabled = true;
                }
            }
            else
            {
                Util.ShowAlert(MessageClass.APPTITLE, "Selection is not proper.");
                btnDest.Enabled = true;
                btnExport.Enabled = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to CheckedChanged by InitializeComponent; box states are read only when Export is
        /// clicked, so nothing needs to happen here.
        /// </summary>
        private void ChkBoxAttachment_CheckedChanged(object sender, EventArgs e)
        {
          
        }

        private void chkBoxTopSender_CheckedChanged(object sender, EventArgs e)
        {
           
        }

        private void chBoxRecipient_CheckedChanged(object sender, EventArgs e)
        {
           
        }

        private void chBoxYearWise_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        private void chboxFolderWise_CheckedChanged(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Copies the state of All to all five report boxes; setting a CheckBox to the value it
        /// already has raises no CheckedChanged, so assigning ChkBoxAll inside its own handler does
        /// not recurse.
        /// </summary>
        private void ChkBoxAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (ChkBoxAll.Checked)
                {
                    ChkBoxAll.Checked = true;
                    // Each assignment raises that box's CheckedChanged, whose handler is empty, so
                    // no further boxes change.
                    chkBoxTopSender.Checked = true;
                    ChkBoxAttachment.Checked = true;
                    chBoxRecipient.Checked = true;
                    chBoxYearWise.Checked = true;
                    chboxFolderWise.Checked = true;
                }
                else
                {
                    // Clearing a single box elsewhere does not clear All, because the individual
                    // handlers are empty; while All stays ticked Export still tries all five
                    // reports.
                    ChkBoxAll.Checked = false;
                    ChkBoxAttachment.Checked = false;
                    chkBoxTopSender.Checked = false;
                    chBoxRecipient.Checked = false;
                    chBoxYearWise.Checked = false;
                    chboxFolderWise.Checked = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogError("ExportForm::", "ChkBoxAttachment_CheckedChanged", ex);
            }
        }

    }
}
