using System;
using System.Collections;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Kind of a recovered item, as Folder.GetItem reports it in itemType.
    /// </summary>
    public enum ItemTypes
    {
        EMail,
        Contact,
        Appointment,
        StickyNote,
        Task,
        Journal,
        DistList
    }

    /// <summary>
    /// An attachment of a recovered item, read from its attachment object.
    /// </summary>
    public class Attachment
    {
        // The attachment's data (PR_ATTACH_DATA_BIN); empty where it could not be read.
        public byte[] AsArray;
        // The long file name, else the short one.
        public string FileName;
        public int FileSize;
        public bool Hidden;
        // Null where the attachment has no content id.
        public string ContentID;
    }

    /// <summary>
    /// The values that every recovered item carries.
    /// </summary>
    public abstract class MailItemBase
    {
        public int Size;
        // ArrayList of Attachment; null where the item has no attachment table.
        public ArrayList Attachments;
        public string SenderEmailAddress;
        // The display-to text: the names of the To recipients, separated by "; ".
        public string To;
        // Client-submit time, else the delivery time; local time.
        public DateTime SentOn;
        public bool Read;
    }

    public class EmailItem : MailItemBase
    {
    }

    public class ContactItem : MailItemBase
    {
    }

    public class AppointmentItem : MailItemBase
    {
    }

    public class NoteItem : MailItemBase
    {
    }

    public class TaskItem : MailItemBase
    {
    }

    public class JournalItem : MailItemBase
    {
    }

    public class DistListItem : MailItemBase
    {
    }
}
