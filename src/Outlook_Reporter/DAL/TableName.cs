namespace Outlook_Reporter.DAL
{
    /// <summary>
    /// Table names of the report database (DataBase/OutlookReporter.sql).
    /// </summary>
    public class TableName
    {
        public const string StrMaster = "MASTER_TABLE";
        public const string StrFolderTable = "FOLDER_TABLE";
        public const string StrEmailTable = "EMAIL_TABLE";
        public const string StrAttachTable = "ATTACHMENT_TABLE";
    }

    /// <summary>
    /// Columns of MASTER_TABLE, one row per scanned file.
    /// </summary>
    public class MasterField
    {
        public const string StrPst = "PST_NAME";
        public const string StrPSTStatus = "Scan_Status";
        public const string StrPSTType = "PST_TYPE";
    }

    /// <summary>
    /// Columns of FOLDER_TABLE, one row per folder.
    /// </summary>
    public class FolderTableField
    {
        public const string StrMID = "M_ID";
        public const string StrFolderPath = "FOLDER_PATH";
        public const string StrFolderType = "FOLDER_TYPE";
        public const string StrFolderName = "FOLDER_NAME";
    }

    /// <summary>
    /// Columns of EMAIL_TABLE, one row per item.
    /// </summary>
    public class EmailTable
    {
        public const string StrFolderID = "FOLDER_ID";
        public const string StrItemType = "ITEM_TYPE";
        public const string StrItemSize = "ITEM_SIZE";
        public const string StrAttachmentCount = "ATTACHMENT_COUNT";
        public const string StrSenderEmailAddress = "SENDER_EMAILID";
        public const string StrRecipentEmailAddress = "RECIPIENT_EMIALID";
        public const string StrRecivedDate = "RERCIVED_DATE";
        public const string StrFlagRead = "FLAG_READ";
        public const string StrMasterID = "M_ID";
    }

    /// <summary>
    /// Columns of ATTACHMENT_TABLE, one row per attachment.
    /// </summary>
    public class AttachmentTable
    {
        public const string StrItem_ID = "ITEM_ID";
        public const string StrAttachmentType = "ATTACMENT_TYPE";
        public const string StrAttachmentSize = "ATTACMENT_SIZE";
        public const string StrMasterID = "M_ID";
    }
}
