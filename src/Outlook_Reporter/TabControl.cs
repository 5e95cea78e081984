using System;
using System.Data;
using System.Windows.Forms;
using Outlook_Reporter.Common;

namespace Outlook_Reporter
{
    /// <summary>
    /// The five reports of the scanned file, each in a grid on a tab of its own. The tables are
    /// static so that ExportForm can write the same ones to CSV.
    /// </summary>
    public partial class TabControl : UserControl
    {
        public static DataTable f_objSenderDtTble;
        public static DataTable f_objRecipentDtTble;
        public static DataTable f_objDataTbleAttachType;
        public static DataTable f_dbTableYear;
        public static DataTable f_dbTableFolderWise;

        /// <summary>
        /// The grids are bound to the tables set before the control is created.
        /// </summary>
        public TabControl()
        {
            InitializeComponent();
            try
            {
                dataGridViewTopSender.DataSource = f_objSenderDtTble;
                dataGridViewTopRecipient.DataSource = f_objRecipentDtTble;
                dataGridViewAttachType.DataSource = f_objDataTbleAttachType;
                dataGridViewYearWise.DataSource = f_dbTableYear;
                dataGridViewFolderWise.DataSource = f_dbTableFolderWise;
            }
            catch (Exception Ex)
            {
                ExceptionLogger.LogError("TabControl::", "TabControl", Ex);
            }
        }
    }
}
