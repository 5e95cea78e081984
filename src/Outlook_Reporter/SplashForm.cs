/*
 * Start-up window. On load it shows a separate splash window for four seconds. Its Next button
 * copies the Access database file from the startup folder into a DataBase subfolder, then hides
 * this form and opens frmMain. Closing the form asks the user to confirm, and on Yes it passes
 * this assembly's name to FindAndKillProcess.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Outlook_Reporter.Common;
using System.IO;

namespace Outlook_Reporter
{
    public partial class SplashForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tablelayOutMain;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button btnNext;

        public SplashForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// WS_EX_COMPOSITED makes Windows paint the window and its children together with double
        /// buffering, which reduces flicker. Both flags are OR-ed onto the base styles, so the
        /// other styles are kept.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get { 
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= (int)(0x02000000L); //WS_EX_COMPOSITED
                cp.ExStyle |= (int)(0x00080000L); //WS_EX_LAYERED
                return cp;
            }
        }

        private void panelBottom_Paint(object sender, PaintEventArgs e)
        {

        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Inner try so that a failed copy is only logged and the main form still opens.
                try
                {
                    string _strApplicationPath = System.Windows.Forms.Application.StartupPath;//apppath
                    string _strDBPath = System.IO.Path.Combine(_strApplicationPath, "DataBase");

                    string _strSourceFile = System.IO.Path.Combine(_strApplicationPath, "OutlookReporter.mdb");
                    if (!System.IO.Directory.Exists(_strDBPath))
                    {
                        System.IO.Directory.CreateDirectory(_strDBPath);
                    }
                    string _strDestinationFile = System.IO.Path.Combine(_strDBPath, "OutlookReporter.mdb");
                    // File.Copy without overwrite throws if the destination already exists. After
                    // the first run the copy therefore fails, the existing database in DataBase is
                    // kept, and the error is logged.
                    System.IO.File.Copy(_strSourceFile, _strDestinationFile);
                    ExceptionLogger.LogInformation("DataBase File is Copied to DataBase Folder Successfully");
                }
                catch (Exception Ex)
                {
                    ExceptionLogger.LogError("SplashForm::", "btnNext_Click", Ex);
                }

                // Hides rather than closes, because closing this form would end Application.Run
                // and with it the program.
                this.Hide();
                frmMain FM = new frmMain();
                FM.Show();
            }
            catch (Exception Ex)
            {
                ExceptionLogger.LogError("SplashForm::", "doSpbtnNext_Clicklash", Ex);
            }
        }

        private void SplashForm_Load(object sender, EventArgs e)
        {
            try
            {
                doSplash();
                this.Text = MessageClass.APPTITLE;
            }
            catch (Exception Ex)
            {
                ExceptionLogger.LogError("SplashForm", "SplashForm_Load", Ex);
            }
        }

        private void doSplash()
        {

            try
            {
                splash objSplash = new splash();
                objSplash.Show();
                objSplash.Opacity = 1;
                // Update paints the splash at once, since Sleep blocks the UI thread and no paint
                // messages are handled during the four-second wait.
                objSplash.Update();
                System.Threading.Thread.Sleep(4000);
                objSplash.Close();
            }
            catch (Exception e)
            {
                ExceptionLogger.LogError("FrmNovellMigration [FrmMain]", "FrmMain_Load", e);
            }
        }

        private void SplashForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {

                // Answering No cancels the close and keeps the form open.
                if (PrinoVex.Gadgets.Util.ShowAlert(MessageClass.APPTITLE, MessageClass.Camcel_Previous, PrinoVex.Gadgets.Choice.YESNO) == System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                string processName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                PrinoVex.Gadgets.Util.FindAndKillProcess(processName);
            }
            catch (Exception Ex)
            {
                ExceptionLogger.LogError("frmMain::", "frmMain_FormClosing", Ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
