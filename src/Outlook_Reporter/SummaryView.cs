/*
 * Dashboard panel that fills metro tiles with item counts per category from the Hashtable passed
 * in, and with size figures from CommonField. The size figures are used space, free space against
 * a 20 GB limit for Unicode files or 2 GB otherwise, and the attachment share of the file. The
 * constructor stores the table before InitializeComponent and fills the tiles after it, because
 * the tiles exist only once the designer code has run. Each fill step catches and logs its own
 * exceptions, so a failure in one leaves the other tiles set.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Resources;
using Outlook_Reporter.Common;

namespace Outlook_Reporter
{
    public partial class SummaryView : UserControl
    {
        Hashtable m_HashTable;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private MetroUI.SysMetroTile sysMetroTileMails;
        private MetroUI.SysMetroTile sysMetroTileCalendar;
        private MetroUI.SysMetroTile sysMetroTileContact;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private MetroUI.SysMetro sysMetro3;
        private MetroUI.SysMetro sysMetro1;
        private MetroUI.SysMetro sysMetro2;
        private System.Windows.Forms.ImageList images;

        public SummaryView(Hashtable p_HashTable)
        {          
            m_HashTable = p_HashTable;
            InitializeComponent();
            initControls();
            initControlSize();
            AttachmentSize();
        }

        private void AttachmentSize()
        {
            try
            {
                this.sysMetro3.TileTitle = "% Attachment";
                // Float division, so a zero file size gives infinity or NaN instead of an
                // exception, and the catch is not reached. For example, 50 MB of attachments in a
                // 200 MB file shows 25.00.
                float Percentage = ((float)CommonField.TotalAttachSize / (float)CommonField.m_PSTFileSize) * 100;
                this.sysMetro3.TileValue = string.Format("{0:f2}", Percentage);

            }
            catch (Exception Ex)
            {
                ExceptionLogger.LogError("SummaryView", "AttachmentSize", Ex);
                
            }
        }
        private void initControlSize()
        {
            try
            {
                string stringType = null;
                float UsedSpaceValue = 0;
                long PSTFileSize = CommonField.m_PSTFileSize;
                // The size decides the unit: up to 1024 bytes is shown in KB (512 bytes gives
                // 0.50), from 1073741824 bytes on in GB, and everything in between in MB, so 5000
                // bytes shows as 0.00.
                if (PSTFileSize <= 1024)
                {
                    UsedSpaceValue = ((float)PSTFileSize / 1024);
                    stringType = "KB";
                }
                else if (PSTFileSize >= (1048576 * 1024))
                {
                    UsedSpaceValue = ((float)PSTFileSize / (1048576 * 1024));
                    stringType = "GB";
                }
                else
                {
                    UsedSpaceValue = ((float)PSTFileSize / 1048576);
                    stringType = "MB";
                }
                sysMetro1.TileTitle = "Used Space";
                sysMetro1.TileValue = string.Format("{0:f2}", UsedSpaceValue) + Environment.NewLine + "(" + stringType + ")";


                // Free space is the 20 GB limit in the chosen unit minus the used value, converted
                // to GB. For example, a 512 MB file gives 20480 - 512 = 19968 MB, shown as 19.50
                // (GB).
                if (CommonField.m_PstTypeUnicode)
                {
                    switch (stringType)
                    {
                        #region Unicode FileSize Calculation

                        case "KB":
                            float FreeSpace = (20 * 1048576) - (UsedSpaceValue);
                            this.sysMetro2.TileTitle = "Free Space";
                            this.sysMetro2.TileValue = string.Format("{0:f2}", (FreeSpace / 1048576))+Environment.NewLine+"(GB)";
                            break;

                        case "MB":
                            float FreeSpace1 = (20 * 1024) - (UsedSpaceValue);
                            this.sysMetro2.TileTitle = "Free Space";
                            this.sysMetro2.TileValue = string.Format("{0:f2}", (FreeSpace1 / 1024)) + Environment.NewLine + "(GB)";
                            break;

                        case "GB":
                            float FreeSpace2 = (20) - (UsedSpaceValue);
                            this.sysMetro2.TileTitle = "Free Space";
                            this.sysMetro2.TileValue = string.Format("{0:f2}", FreeSpace2)+Environment.NewLine+"(GB)";
                            break;
                        #endregion
                    }
                }
                else
                {
                    // The 2 GB limit is applied the same way, but the MB case stays in MB, and
                    // values are appended unformatted with no line break. For example, a 500 MB
                    // file gives 2048 - 500 = 1548(MB).
                    switch (stringType)
                    {
                        #region Ansi FileSize Calculation

                        case "KB":
                            float FreeSpace = (2 * 1048576) - (UsedSpaceValue);
                            this.sysMetro2.TileTitle = "Free Space";
                            this.sysMetro2.TileValue = (FreeSpace / 1048576) + "(GB)";
                            break;

                        case "MB":
                            float FreeSpace1 = (2 * 1024) - (UsedSpaceValue);
                            this.sysMetro2.TileTitle = "Free Space";
                            this.sysMetro2.TileValue = (FreeSpace1) + "(MB)";
                            break;

                        case "GB":
                            float FreeSpace2 = (2) - (UsedSpaceValue);
                            this.sysMetro2.TileTitle = "Free Space";
                            this.sysMetro2.TileValue = (FreeSpace2) + "(GB)";
                            break;
                        #endregion  
                    }
                }
            }
            catch (Exception Ex)
            {
                ExceptionLogger.LogError("SummarView::", "initControlSize", Ex);
            }
        }

        private void initControls()
        {
            // Keys are upper-cased before matching, so their case does not matter. Keys other than
            // the three listed are ignored, and each value is shown followed by "items" on a new
            // line.
            foreach (DictionaryEntry de in m_HashTable)
            {
                // The try sits inside the loop, so one failing entry is logged and the remaining
                // entries are still applied.
                try
                {
                    switch (de.Key.ToString().ToUpper())
                    {
                        case "E-MAIL":
                            sysMetroTileMails.TileValue = de.Value + Environment.NewLine + "items";
                            sysMetroTileMails.TileTitle = "Mail";
                            break;

                        case "CONTACT":
                            // Only the contact tile takes an image, the first one in the images
                            // list.
                            sysMetroTileContact.TileImage = images.Images[0];
                            sysMetroTileContact.TileValue = de.Value + Environment.NewLine + "items";
                            sysMetroTileContact.TileTitle = "Contact";
                            break;

                        case "APPOINTMENT":
                            sysMetroTileCalendar.TileValue = de.Value + Environment.NewLine + "items";
                            sysMetroTileCalendar.TileTitle = "Calendar";
                            break;
                    }
                }
                catch (Exception Ex)
                {
                    ExceptionLogger.LogError("SummaryView::", "initControl", Ex);
                }
            }
        }

        private void sysMetro3_Load(object sender, EventArgs e)
        {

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
