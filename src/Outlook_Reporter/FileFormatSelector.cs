using System;
using System.Windows.Forms;
using PrinoVex.Gadgets;
using PrinoVex.UIFramework;
namespace Outlook_Reporter
{
    public partial class FileFormatSelector : Form
    {
        bool m_AllowClose;
        /// <summary>
        /// 1 means the 32-bit radio was picked and 2 the 64-bit one. It stays 0 until a choice is
        /// made.
        /// </summary>
        int m_iFileFormat;
        public FileFormatSelector()
        {
            InitializeComponent();
        }
        public int FileFormat
        {
            get
            {
                return m_iFileFormat;
            }
            set
            {
                m_iFileFormat = value;
            }
        }
        private void rad32BitFormat_CheckedChanged(object sender, EventArgs e)
        {
            m_iFileFormat = 1;
            m_AllowClose = true;
        }

        private void rad64BitFormat_CheckedChanged(object sender, EventArgs e)
        {
            m_iFileFormat = 2;
            m_AllowClose = true;
        }

        /// <summary>
        /// The alert only informs. Close is still attempted, and FormClosing refuses it.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            if(m_AllowClose == false)
            {
                Util.ShowAlert(Settings.GetSettingValue("AppName"), "Please select file format first");
            }
            this.Close();
        }

        /// <summary>
        /// Every close is cancelled, including the title bar button, until a radio button has
        /// changed.
        /// </summary>
        private void FileFormatSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(m_AllowClose == false)
            {
                e.Cancel = true;
            }
        }
    }
}
