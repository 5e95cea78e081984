using System;
using System.Data.OleDb;
using System.Configuration;
using System.Windows.Forms;
using Outlook_Reporter.Common;

namespace Outlook_Reporter
{
    class DataAccess
    {
        public static String m_ConnectionStringApplication, m_ConnectionString_Config;
        public static String m_ConnectionString;

        /// <summary>
        /// The config value is used as a prefix, and the database path under the startup folder is
        /// appended to it. So the setting must end where a file path completes the connection
        /// string.
        /// </summary>
        static DataAccess()
        {
            m_ConnectionStringApplication = Application.StartupPath + "\\DataBase\\OutlookReporter.mdb";
            m_ConnectionString_Config = ConfigurationManager.AppSettings["ConnectionString"];
           m_ConnectionString = m_ConnectionString_Config + m_ConnectionStringApplication;
        }
    }
}
