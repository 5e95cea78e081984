using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// The folder tree of a scan and the reading of its items: folders from m_allFolderIDList,
    /// linked by the ParentID of their node entries, messages from m_allMessageList, read into
    /// the item classes when Folder.GetItem asks for one. Node, property and table reads go
    /// through the readers' own methods.
    /// </summary>
    public abstract partial class PSTReaderManager
    {
        // Node ids and property ids of [MS-PST] / [MS-OXPROPS].
        private const long NID_MESSAGE_STORE = 0x21;
        private const long NID_ATTACHMENT_TABLE = 0x671;
        private const int PR_DISPLAY_NAME = 0x3001;
        private const int PR_CONTAINER_CLASS = 0x3613;
        private const int PR_IPM_SUBTREE_ENTRYID = 0x35E0;
        private const int PR_MESSAGE_SIZE = 0x0E08;
        private const int PR_SENDER_EMAIL_ADDRESS = 0x0C1F;
        private const int PR_DISPLAY_TO = 0x0E04;
        private const int PR_CLIENT_SUBMIT_TIME = 0x0039;
        private const int PR_MESSAGE_DELIVERY_TIME = 0x0E06;
        private const int PR_MESSAGE_FLAGS = 0x0E07;
        private const int MSGFLAG_READ = 0x1;
        private const int PR_ATTACH_DATA_BIN = 0x3701;
        private const int PR_ATTACH_LONG_FILENAME = 0x3707;
        private const int PR_ATTACH_FILENAME = 0x3704;
        private const int PR_ATTACH_SIZE = 0x0E20;
        private const int PR_ATTACH_CONTENT_ID = 0x3712;
        private const int PR_ATTACHMENT_HIDDEN = 0x7FFE;
        // Column of the attachment table that holds each attachment's subnode id.
        private const string COL_LTP_ROW_ID = "67f2";

        private Folder m_objRootFolder;
        private string m_strFolderFilePath;

        /// <summary>
        /// The root of the recovered folders (path "IPMRoot"): the store's IPM subtree, else the
        /// top folder with the lowest node id. Null until Open has built the tree.
        /// </summary>
        public Folder RootFolder
        {
            get { return m_objRootFolder; }
        }

        protected abstract void getItemValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref object p_Value);

        protected abstract bool readTableContext(int p_iEncryption, SubnodeLeafEntry childNode, out System.Data.DataTable p_dataTable);

        /// <summary>
        /// Builds the folder tree after indexing. False when no folder could be built.
        /// </summary>
        protected bool buildFolderTree()
        {
            m_objRootFolder = null;
            if (m_allFolderIDList == null || m_allFolderIDList.Count == 0 || m_uniqueDescDictList == null)
            {
                return false;
            }
            try
            {
                m_strFolderFilePath = m_fileStream.Name;
                long l_lngIPMSubtreeID = getIPMSubtreeID();
                Dictionary<long, Folder> l_dictFolders = new Dictionary<long, Folder>();
                foreach (object l_objID in m_allFolderIDList)
                {
                    long l_lngID = (long)l_objID;
                    if (l_dictFolders.ContainsKey(l_lngID))
                    {
                        continue;
                    }
                    MessageItem l_objNode;
                    int l_iType = 0;
                    string l_strName = null;
                    string l_strClass = null;
                    if (readNode(l_lngID, false, out l_objNode, ref l_iType))
                    {
                        l_strName = getPropertyValue(ref l_objNode, PR_DISPLAY_NAME) as string;
                        l_strClass = getPropertyValue(ref l_objNode, PR_CONTAINER_CLASS) as string;
                    }
                    // A folder whose name cannot be read is named after its node id, so that its
                    // path stays distinct.
                    if (string.IsNullOrEmpty(l_strName))
                    {
                        l_strName = "Folder_" + l_lngID.ToString("X");
                    }
                    l_dictFolders.Add(l_lngID, new Folder(this, l_lngID, l_strName, getFolderType(l_strClass)));
                }

                // Each folder goes below its parent, except the IPM subtree, which becomes the root.
                // A link that would close a loop is not made.
                BTreeDescLeafNode l_objDesc;
                Folder l_objParent;
                foreach (Folder l_objFolder in l_dictFolders.Values)
                {
                    if (l_objFolder.NodeID != l_lngIPMSubtreeID
                        && m_uniqueDescDictList.TryGetValue(l_objFolder.NodeID, out l_objDesc)
                        && l_objDesc.ParentID != l_objFolder.NodeID
                        && l_dictFolders.TryGetValue(l_objDesc.ParentID, out l_objParent)
                        && !isSameOrBelow(l_objParent, l_objFolder))
                    {
                        l_objParent.addSubFolder(l_objFolder);
                    }
                }

                Folder l_objRoot = null;
                if (!l_dictFolders.TryGetValue(l_lngIPMSubtreeID, out l_objRoot))
                {
                    foreach (Folder l_objFolder in l_dictFolders.Values)
                    {
                        if (l_objFolder.Parent == null && (l_objRoot == null || l_objFolder.NodeID < l_objRoot.NodeID))
                        {
                            l_objRoot = l_objFolder;
                        }
                    }
                }

                // Top folders cut off from the store (their parent is lost) are put below the
                // root. The store's own root folder (its own parent) and the root's parent are
                // not.
                long l_lngRootParentID = m_uniqueDescDictList.TryGetValue(l_objRoot.NodeID, out l_objDesc) ? l_objDesc.ParentID : 0;
                foreach (Folder l_objFolder in l_dictFolders.Values)
                {
                    if (l_objFolder.Parent == null && l_objFolder != l_objRoot && l_objFolder.NodeID != l_lngRootParentID
                        && !(m_uniqueDescDictList.TryGetValue(l_objFolder.NodeID, out l_objDesc) && l_objDesc.ParentID == l_objFolder.NodeID))
                    {
                        l_objRoot.addSubFolder(l_objFolder);
                    }
                }

                if (m_allMessageList != null)
                {
                    foreach (object l_objID in m_allMessageList)
                    {
                        if (m_uniqueDescDictList.TryGetValue((long)l_objID, out l_objDesc)
                            && l_dictFolders.TryGetValue(l_objDesc.ParentID, out l_objParent))
                        {
                            l_objParent.addMessage((long)l_objID);
                        }
                    }
                }
                m_objRootFolder = l_objRoot;
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Reads message p_lngMessageID into the item class that its message class names, with
        /// its attachments. False where the message cannot be read.
        /// </summary>
        internal bool readItem(long p_lngMessageID, out object p_objItem, ref int p_iItemType)
        {
            p_objItem = null;
            try
            {
                // The items are read after Open; the file is opened again if Open closed it.
                if (m_fileStream == null || !m_fileStream.CanRead)
                {
                    m_fileStream = new FileStream(m_strFolderFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    m_BinaryReader = new BinaryReader(m_fileStream);
                }
                MessageItem l_objMessage;
                int l_iMailItemType = 0;
                if (!readNode(p_lngMessageID, true, out l_objMessage, ref l_iMailItemType) || l_objMessage.DataItems == null)
                {
                    return false;
                }
                MailItemBase l_objItem;
                switch (l_iMailItemType)
                {
                    case (int)MessageItem.MailItemType.IPM_Contact:
                        l_objItem = new ContactItem();
                        p_iItemType = (int)ItemTypes.Contact;
                        break;
                    case (int)MessageItem.MailItemType.IPM_Appointment:
                        l_objItem = new AppointmentItem();
                        p_iItemType = (int)ItemTypes.Appointment;
                        break;
                    case (int)MessageItem.MailItemType.IPM_DistList:
                        l_objItem = new DistListItem();
                        p_iItemType = (int)ItemTypes.DistList;
                        break;
                    case (int)MessageItem.MailItemType.IPM_StickyNote:
                        l_objItem = new NoteItem();
                        p_iItemType = (int)ItemTypes.StickyNote;
                        break;
                    case (int)MessageItem.MailItemType.IPM_Task:
                        l_objItem = new TaskItem();
                        p_iItemType = (int)ItemTypes.Task;
                        break;
                    case (int)MessageItem.MailItemType.IPM_ACTIVITY:
                        l_objItem = new JournalItem();
                        p_iItemType = (int)ItemTypes.Journal;
                        break;
                    default:
                        l_objItem = new EmailItem();
                        p_iItemType = (int)ItemTypes.EMail;
                        break;
                }
                l_objItem.Size = getPropertyInt(ref l_objMessage, PR_MESSAGE_SIZE);
                l_objItem.SenderEmailAddress = getPropertyValue(ref l_objMessage, PR_SENDER_EMAIL_ADDRESS) as string;
                l_objItem.To = getPropertyValue(ref l_objMessage, PR_DISPLAY_TO) as string;
                DateTime l_dtSent;
                if (DateTime.TryParse(getPropertyValue(ref l_objMessage, PR_CLIENT_SUBMIT_TIME) as string, out l_dtSent)
                    || DateTime.TryParse(getPropertyValue(ref l_objMessage, PR_MESSAGE_DELIVERY_TIME) as string, out l_dtSent))
                {
                    l_objItem.SentOn = l_dtSent;
                }
                l_objItem.Read = (getPropertyInt(ref l_objMessage, PR_MESSAGE_FLAGS) & MSGFLAG_READ) != 0;
                l_objItem.Attachments = readAttachments(ref l_objMessage);
                p_objItem = l_objItem;
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Reads the message's attachment table (subnode 0x671) and, for each row, the attachment
        /// object in the subnode that the row names. Null when the message has no attachment
        /// table.
        /// </summary>
        private ArrayList readAttachments(ref MessageItem p_objMessage)
        {
            SubnodeLeafEntry l_objTableEntry = findSubnode(p_objMessage, NID_ATTACHMENT_TABLE);
            DataTable l_objTable;
            if (l_objTableEntry == null)
            {
                return null;
            }
            ArrayList l_arrAttachments = new ArrayList();
            try
            {
                if (!readTableContext(p_objMessage.EnryptionType, l_objTableEntry, out l_objTable) || !l_objTable.Columns.Contains(COL_LTP_ROW_ID))
                {
                    return l_arrAttachments;
                }
                foreach (DataRow l_objRow in l_objTable.Rows)
                {
                    long l_lngRowID;
                    if (!long.TryParse(Convert.ToString(l_objRow[COL_LTP_ROW_ID]), out l_lngRowID))
                    {
                        continue;
                    }
                    SubnodeLeafEntry l_objEntry = findSubnode(p_objMessage, l_lngRowID & 0xFFFFFFFF);
                    MessageItem l_objNode = new MessageItem();
                    int l_iType = 0;
                    if (l_objEntry == null || !readNodeData(l_objEntry.DescID, l_objEntry.ListID, ref l_objNode, ref l_iType))
                    {
                        continue;
                    }
                    Attachment l_objAttachment = new Attachment();
                    l_objAttachment.AsArray = getPropertyValue(ref l_objNode, PR_ATTACH_DATA_BIN) as byte[];
                    l_objAttachment.FileName = getPropertyValue(ref l_objNode, PR_ATTACH_LONG_FILENAME) as string;
                    if (string.IsNullOrEmpty(l_objAttachment.FileName))
                    {
                        l_objAttachment.FileName = getPropertyValue(ref l_objNode, PR_ATTACH_FILENAME) as string;
                    }
                    l_objAttachment.FileSize = getPropertyInt(ref l_objNode, PR_ATTACH_SIZE);
                    l_objAttachment.Hidden = getPropertyInt(ref l_objNode, PR_ATTACHMENT_HIDDEN) != 0;
                    l_objAttachment.ContentID = getPropertyValue(ref l_objNode, PR_ATTACH_CONTENT_ID) as string;
                    if (l_objAttachment.ContentID == string.Empty)
                    {
                        l_objAttachment.ContentID = null;
                    }
                    l_arrAttachments.Add(l_objAttachment);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return l_arrAttachments;
        }

        /// <summary>
        /// The node id of the IPM subtree, from the message store's PR_IPM_SUBTREE_ENTRYID (an
        /// entry id: 4 flag bytes, the 16-byte store id, then the node id); 0 when it cannot be
        /// read.
        /// </summary>
        private long getIPMSubtreeID()
        {
            MessageItem l_objStore;
            int l_iType = 0;
            if (readNode(NID_MESSAGE_STORE, false, out l_objStore, ref l_iType))
            {
                byte[] l_arrEntryID = getPropertyValue(ref l_objStore, PR_IPM_SUBTREE_ENTRYID) as byte[];
                if (l_arrEntryID != null && l_arrEntryID.Length >= 24)
                {
                    return BitConverter.ToUInt32(l_arrEntryID, 20);
                }
            }
            return 0;
        }

        /// <summary>
        /// Reads node p_lngNodeID: its property context or table and, with p_bSubnodes, its
        /// subnodes. p_iMailItemType gets the item type that readMappingRecord finds.
        /// </summary>
        private bool readNode(long p_lngNodeID, bool p_bSubnodes, out MessageItem p_objNode, ref int p_iMailItemType)
        {
            BTreeDescLeafNode l_objDesc;
            p_objNode = new MessageItem();
            if (!m_uniqueDescDictList.TryGetValue(p_lngNodeID, out l_objDesc))
            {
                return false;
            }
            return readNodeData(l_objDesc.DescID, p_bSubnodes ? l_objDesc.ListID : 0, ref p_objNode, ref p_iMailItemType);
        }

        /// <summary>
        /// Reads the data block p_lngDescID into p_objNode and, when p_lngListID is set, the
        /// subnode data of the block p_lngListID. A subnode read that fails leaves the node
        /// without subnode data.
        /// </summary>
        private bool readNodeData(long p_lngDescID, long p_lngListID, ref MessageItem p_objNode, ref int p_iMailItemType)
        {
            BTreeIndexLeafNode l_objDataNode;
            BTreeIndexLeafNode l_objListNode;
            int l_iEncryption = 0;
            if (p_lngDescID <= 0 || !m_uniqueIndexDictList.TryGetValue(p_lngDescID, out l_objDataNode)
                || l_objDataNode.Offset + l_objDataNode.Size > m_fileStream.Length)
            {
                return false;
            }
            if (!readDescBlock(ref p_iMailItemType, ref l_iEncryption, ref l_objDataNode, ref p_objNode))
            {
                return false;
            }
            if (p_lngListID > 0 && m_uniqueIndexDictList.TryGetValue(p_lngListID, out l_objListNode)
                && l_objListNode.Offset + l_objListNode.Size <= m_fileStream.Length)
            {
                p_objNode.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                readListBlock(ref l_iEncryption, ref l_objListNode, ref p_objNode);
            }
            return true;
        }

        private static SubnodeLeafEntry findSubnode(MessageItem p_objNode, long p_lngSubnodeID)
        {
            if (p_objNode.SLNodes != null)
            {
                foreach (SubnodeLeafEntry l_objEntry in p_objNode.SLNodes)
                {
                    if (l_objEntry.Id == p_lngSubnodeID)
                    {
                        return l_objEntry;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The value of property p_iPropID as getItemValue gives it (text, or byte[] for binary);
        /// null when the node does not have the property.
        /// </summary>
        private object getPropertyValue(ref MessageItem p_objNode, int p_iPropID)
        {
            if (p_objNode.DataItems != null)
            {
                foreach (MessageItem.listdata l_objData in p_objNode.DataItems)
                {
                    if ((l_objData.ItemType & 0xFFFF) == p_iPropID)
                    {
                        MessageItem.listdata l_objProp = l_objData;
                        object l_objValue = null;
                        getItemValue(ref p_objNode, ref l_objProp, ref l_objValue);
                        return l_objValue;
                    }
                }
            }
            return null;
        }

        private int getPropertyInt(ref MessageItem p_objNode, int p_iPropID)
        {
            int l_iValue;
            return int.TryParse(getPropertyValue(ref p_objNode, p_iPropID) as string, out l_iValue) ? l_iValue : 0;
        }

        private static ItemTypes getFolderType(string p_strContainerClass)
        {
            if (p_strContainerClass != null)
            {
                if (p_strContainerClass.StartsWith("IPF.Contact")) return ItemTypes.Contact;
                if (p_strContainerClass.StartsWith("IPF.Appointment")) return ItemTypes.Appointment;
                if (p_strContainerClass.StartsWith("IPF.Task")) return ItemTypes.Task;
                if (p_strContainerClass.StartsWith("IPF.StickyNote")) return ItemTypes.StickyNote;
                if (p_strContainerClass.StartsWith("IPF.Journal")) return ItemTypes.Journal;
            }
            return ItemTypes.EMail;
        }

        private static bool isSameOrBelow(Folder p_objFolder, Folder p_objAncestor)
        {
            for (Folder l_objFolder = p_objFolder; l_objFolder != null; l_objFolder = l_objFolder.Parent)
            {
                if (l_objFolder == p_objAncestor)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
