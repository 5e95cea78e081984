using System.Collections;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// A recovered folder: its messages (node ids, read when GetItem asks for one) and its
    /// sub folders, linked by parent id when the reader builds the folder tree.
    /// </summary>
    public class Folder
    {
        private PSTReaderManager m_objReader;
        private Folder m_objParent;
        private ArrayList m_arrMessageIDs = new ArrayList();
        private ArrayList m_arrSubFolders = new ArrayList();
        private int m_iNextSubFolder;

        internal Folder(PSTReaderManager p_objReader, long p_lngNodeID, string p_strName, ItemTypes p_DefaultFolderType)
        {
            m_objReader = p_objReader;
            NodeID = p_lngNodeID;
            Name = p_strName;
            DefaultFolderType = p_DefaultFolderType;
        }

        internal long NodeID { get; private set; }

        internal Folder Parent
        {
            get { return m_objParent; }
        }

        public string Name { get; private set; }

        /// <summary>
        /// The kind of item the folder holds, from its container class (IPF.Note and folders
        /// without a class: EMail).
        /// </summary>
        public ItemTypes DefaultFolderType { get; private set; }

        /// <summary>
        /// "IPMRoot" for the root folder, else the parent's path, a backslash and the name, e.g.
        /// "IPMRoot\Inbox\Sub".
        /// </summary>
        public string AbsolutePath
        {
            get { return m_objParent == null ? "IPMRoot" : m_objParent.AbsolutePath + "\\" + Name; }
        }

        public int TotalRecoverableEmails
        {
            get { return m_arrMessageIDs.Count; }
        }

        public bool HasSubFolder
        {
            get { return m_arrSubFolders.Count > 0; }
        }

        /// <summary>
        /// Reads item p_iIndex (0 to TotalRecoverableEmails - 1) into one of the item classes and
        /// sets p_iItemType to its ItemTypes value; false where the item cannot be read.
        /// </summary>
        public bool GetItem(int p_iIndex, out object p_objItem, ref int p_iItemType)
        {
            p_objItem = null;
            if (p_iIndex < 0 || p_iIndex >= m_arrMessageIDs.Count)
            {
                return false;
            }
            return m_objReader.readItem((long)m_arrMessageIDs[p_iIndex], out p_objItem, ref p_iItemType);
        }

        /// <summary>
        /// Gives the sub folders one after another. After the last one it returns false with
        /// null, and the next call starts again from the first.
        /// </summary>
        public bool GetNextSubFolder(out Folder p_objNext)
        {
            p_objNext = null;
            if (m_iNextSubFolder >= m_arrSubFolders.Count)
            {
                m_iNextSubFolder = 0;
                return false;
            }
            p_objNext = (Folder)m_arrSubFolders[m_iNextSubFolder++];
            return true;
        }

        internal void addMessage(long p_lngMessageID)
        {
            m_arrMessageIDs.Add(p_lngMessageID);
        }

        internal void addSubFolder(Folder p_objChild)
        {
            p_objChild.m_objParent = this;
            m_arrSubFolders.Add(p_objChild);
        }
    }
}
