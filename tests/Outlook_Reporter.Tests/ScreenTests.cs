/*
 * Opens the program's forms and user controls on a real display and checks what they show or
 * refuse. Private controls are reached by reflection through Field, and modal message boxes are
 * answered through AnswerAlert. AnswerAlert starts a polling timer before it runs the action, so
 * ticks delivered by the modal box's own message loop can find the box, read its text and set its
 * result. Some tests write static fields of CommonField and TabControl before creating the view
 * under test, and the Screens collection keeps these tests from running in parallel with each
 * other.
 */
using System;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using MetroUI;
using Outlook_Reporter;
using Outlook_Reporter.Common;
using Xunit;

namespace Outlook_Reporter.Tests
{
    /// <summary>
    /// The screens, opened for real: the tests need a display (run them under xvfb-run -a).
    /// </summary>
    [Collection("Screens")]
    public class ScreenTests
    {
        /// <summary>
        /// Only instance, non-public members match, so Field cannot reach static or public fields.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static T Field<T>(object p_objOwner, string p_strName)
        {
            // A misspelt name makes GetField return null, so GetValue throws
            // NullReferenceException; a wrong T throws InvalidCastException.
            return (T)p_objOwner.GetType().GetField(p_strName, Private).GetValue(p_objOwner);
        }

        /// <summary>
        /// Runs p_action, which is to show one message box through Util.ShowAlert, answers the box
        /// with p_answer from a timer (MessageBox.Show is modal) and returns the box's text, or
        /// null when no box came up. Under Mono the box is a form of type MessageBoxForm.
        /// </summary>
        internal static string AnswerAlert(Action p_action, DialogResult p_answer)
        {
            // Stays null unless a tick finds a visible box before p_action returns.
            string strText = null;
            Timer objTimer = new Timer();
            objTimer.Interval = 100;
            objTimer.Tick += delegate
            {
                // The Windows Forms timer ticks on the UI thread, and it can tick while p_action
                // is blocked because the modal box pumps messages.
                foreach (Form objForm in Application.OpenForms)
                {
                    if (objForm.GetType().Name == "MessageBoxForm" && objForm.Visible)
                    {
                        // The timer stops first, so a later tick cannot answer a second box or
                        // overwrite strText.
                        objTimer.Stop();
                        strText = Field<string>(objForm, "msgbox_text");
                        // Setting DialogResult on the modal box closes it and makes the Show call
                        // inside p_action return p_answer.
                        objForm.DialogResult = p_answer;
                        break;
                    }
                }
            };
            objTimer.Start();
            try
            {
                p_action();
            }
            finally
            {
                // Also runs when p_action throws, so a leftover timer cannot answer a box raised
                // by a later test.
                objTimer.Stop();
                objTimer.Dispose();
            }
            return strText;
        }

        [Fact]
        public void SplashScreens_OpenWithTheirImageAndControls()
        {
            using (splash objSplash = new splash())
            {
                objSplash.Show();
                Assert.NotNull(objSplash.BackgroundImage);
            }

            // Showing SplashForm runs its Load, which shows the splash for 4 seconds.
            SplashForm objForm = new SplashForm();
            // SplashForm is not in a using block, because its closing handler must be removed
            // before it can be closed and disposed.
            objForm.Show();
            Assert.Equal(MessageClass.APPTITLE, objForm.Text);
            Assert.True(Field<Button>(objForm, "btnNext").Visible);
            Assert.True(Field<Panel>(objForm, "panelBottom").Visible);

            // Closing asks first, and No keeps the form open.
            Assert.Equal(MessageClass.Camcel_Previous, AnswerAlert(objForm.Close, DialogResult.No));
            Assert.True(objForm.Visible);

            // A Yes would end every process named after the program, so the handler goes first.
            objForm.FormClosing -= (FormClosingEventHandler)Delegate.CreateDelegate(typeof(FormClosingEventHandler), objForm, "SplashForm_FormClosing");
            objForm.Close();
            objForm.Dispose();
        }

        [Fact]
        public void FileFormatSelector_RefusesToCloseUntilAFormatIsPicked()
        {
            // Each case pairs a radio button's field name with the FileFormat value expected after
            // ticking it: 32-bit gives 1, 64-bit gives 2.
            foreach (object[] objCase in new object[][] { new object[] { "rad32BitFormat", 1 }, new object[] { "rad64BitFormat", 2 } })
            {
                using (FileFormatSelector objForm = new FileFormatSelector())
                {
                    objForm.Show();
                    Button objOK = Field<Button>(objForm, "OKButton");
                    // Nothing is picked yet, so FileFormat is 0.
                    Assert.Equal(0, objForm.FileFormat);

                    Assert.Equal("Please select file format first", AnswerAlert(objOK.PerformClick, DialogResult.OK));
                    Assert.True(objForm.Visible);
                    // Close is refused just like OK while no format is chosen.
                    objForm.Close();
                    Assert.True(objForm.Visible);

                    Field<RadioButton>(objForm, (string)objCase[0]).Checked = true;
                    // Once a format is ticked, OK raises no box, so AnswerAlert returns null and
                    // the form hides.
                    Assert.Null(AnswerAlert(objOK.PerformClick, DialogResult.OK));
                    Assert.False(objForm.Visible);
                    Assert.Equal((int)objCase[1], objForm.FileFormat);
                }
            }
        }

        [Fact]
        public void ExportForm_AllTicksEveryBoxAndUntickingItClearsThem()
        {
            using (ExportForm objForm = new ExportForm())
            {
                objForm.Show();
                Assert.NotNull(objForm.Icon);
                CheckBox objAll = Field<CheckBox>(objForm, "ChkBoxAll");
                // These are the five report boxes that ChkBoxAll drives.
                string[] arrBoxes = { "ChkBoxAttachment", "chkBoxTopSender", "chBoxRecipient", "chBoxYearWise", "chboxFolderWise" };

                // Unticking All clears every box, and ticking it again sets every box.
                objAll.Checked = false;
                foreach (string strBox in arrBoxes)
                {
                    Assert.False(Field<CheckBox>(objForm, strBox).Checked);
                }
                objAll.Checked = true;
                foreach (string strBox in arrBoxes)
                {
                    Assert.True(Field<CheckBox>(objForm, strBox).Checked);
                }
            }
        }

        [Fact]
        public void ExportForm_WithNoFolderOrNoReport_SaysSelectionIsNotProper()
        {
            using (ExportForm objForm = new ExportForm())
            {
                objForm.Show();
                Button objExport = Field<Button>(objForm, "btnExport");

                // With no destination folder, Export raises the alert and the button stays
                // enabled.
                Assert.Equal("Selection is not proper.", AnswerAlert(objExport.PerformClick, DialogResult.OK));
                Assert.True(objExport.Enabled);

                // A folder, but no report ticked.
                objForm.GetType().GetField("m_strDestPath", Private).SetValue(objForm, System.IO.Path.GetTempPath());
                Field<CheckBox>(objForm, "ChkBoxAll").Checked = false;
                Assert.Equal("Selection is not proper.", AnswerAlert(objExport.PerformClick, DialogResult.OK));
                Assert.True(objForm.Visible);
            }
        }

        /// <summary>
        /// 3 MB file with 10 % of it in attachments: Unicode files can hold 20 GB, ANSI ones 2 GB.
        /// </summary>
        [Fact]
        public void SummaryView_ShowsTheCountsAndTheFileFigures()
        {
            Hashtable objCounts = new Hashtable();
            objCounts.Add("E-MAIL", 7);
            objCounts.Add("CONTACT", 3);
            objCounts.Add("APPOINTMENT", 2);
            // 3145728 bytes is 3 × 1024 × 1024, shown as "3.00 (MB)". 314573 is about 10 % of it,
            // shown as "10.00".
            CommonField.m_PSTFileSize = 3145728;
            CommonField.TotalAttachSize = 314573;
            string NL = Environment.NewLine;

            foreach (bool blnUnicode in new bool[] { true, false })
            {
                // The flag is static and is set before each SummaryView is built, so every pass
                // shows its own limit.
                CommonField.m_PstTypeUnicode = blnUnicode;
                using (Form objHost = new Form())
                {
                    SummaryView objView = new SummaryView(objCounts);
                    objHost.Controls.Add(objView);
                    objHost.Show();

                    Assert.Equal("7" + NL + "items", Field<SysMetroTile>(objView, "sysMetroTileMails").labelTileValue.Text);
                    Assert.Equal("2" + NL + "items", Field<SysMetroTile>(objView, "sysMetroTileCalendar").labelTileValue.Text);
                    SysMetroTile objContact = Field<SysMetroTile>(objView, "sysMetroTileContact");
                    Assert.Equal("3" + NL + "items", objContact.labelTileValue.Text);
                    // The contact tile's picture box shows the very image object held in
                    // TileImage.
                    Assert.Same(objContact.TileImage, objContact.pictureBoxTileImage.Image);

                    Assert.Equal("3.00" + NL + "(MB)", Field<SysMetro>(objView, "sysMetro1").labelTileValue.Text);
                    // Unicode shows "20.00" and "(GB)" on two lines; ANSI shows "2045(MB)" on one
                    // line.
                    Assert.Equal(blnUnicode ? "20.00" + NL + "(GB)" : "2045(MB)", Field<SysMetro>(objView, "sysMetro2").labelTileValue.Text);
                    Assert.Equal("10.00", Field<SysMetro>(objView, "sysMetro3").labelTileValue.Text);
                }
            }
        }

        [Fact]
        public void TabControl_ShowsEachReportInAGridOnItsOwnTab()
        {
            DataTable[] arrTables = new DataTable[5];
            for (int i = 0; i < arrTables.Length; i++)
            {
                arrTables[i] = new DataTable();
                arrTables[i].Columns.Add("Name");
                // Each table's single row names its index, so a grid can be traced back to the
                // table it shows.
                arrTables[i].Rows.Add("row of table " + i);
            }
            // The static tables are set before the TabControl is created, in the same order as
            // arrTitles.
            TabControl.f_objSenderDtTble = arrTables[0];
            TabControl.f_objRecipentDtTble = arrTables[1];
            TabControl.f_objDataTbleAttachType = arrTables[2];
            TabControl.f_dbTableYear = arrTables[3];
            TabControl.f_dbTableFolderWise = arrTables[4];
            string[] arrTitles = { "Top Senders", "Top Recipients", "Attachment Types", "Year Wise", "Folder Wise" };

            using (Form objHost = new Form())
            {
                TabControl objReports = new TabControl();
                objHost.Controls.Add(objReports);
                objHost.Show();
                // Here TabControl is the program's control; its first child is the Windows Forms
                // TabControl, hence the full name.
                System.Windows.Forms.TabControl objTabs = (System.Windows.Forms.TabControl)objReports.Controls[0];

                Assert.Equal(5, objTabs.TabPages.Count);
                for (int i = 0; i < 5; i++)
                {
                    Assert.Equal(arrTitles[i], objTabs.TabPages[i].Text);
                    objTabs.SelectedIndex = i;
                    DataGridView objGrid = (DataGridView)objTabs.TabPages[i].Controls[0];
                    // Tab i must be bound to table i itself, not to a copy, and its first cell
                    // must read "row of table i".
                    Assert.Same(arrTables[i], objGrid.DataSource);
                    Assert.Equal("row of table " + i, objGrid.Rows[0].Cells[0].Value);
                }
            }
        }
    }
}
