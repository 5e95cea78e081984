using System;
using System.Data.OleDb;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;



namespace Outlook_Reporter
{
    /// <summary>
    /// Static fields shared across the whole application. Every form and reader sees and changes
    /// the same values.
    /// </summary>
    public class CommonField
    {        
        //PST File Size
        public static long m_PSTFileSize = 0;
        //PST Recovery and Viewer with PST Type (Unicode\Asci with out using header info)
        public static bool m_PstTypeUnicode;
        public static bool m_PstTypeAsci;

        //Total attachmentsize has read
        public static long TotalAttachSize = 0;

        //PST Recovery and viewer with Folder Mail Types
        public static string f_mailType = "0";
        /// <summary>
        /// The folder type markers are strings that start at "0", not numbers.
        /// </summary>
        public static string f_ContactType = "0";
        public static string f_CalenderType = "0";
        public static string f_taskType = "0";
        public static string f_NoteType = "0";
        public static string f_journalType = "0";
        public static string f_FreeSpace = "0";
        
    }
}
