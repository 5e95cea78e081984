/*
 * Checks candidate B-tree node positions that were found earlier in a PST file and collects the
 * entries of the nodes that pass. Each validator walks a list of marker offsets from the end. It
 * reads a small header around each marker and drops any marker whose bounds or header bytes do not
 * match the expected layout. Each surviving 512-byte node goes to a leaf reader, together with a
 * dictionary that the class shares. The description validators then split the collected IDs into
 * folder and message lists, adding parent IDs that never appeared as folders.
 * getCorrectOffset32Bit sets m_lngOffsetDiff, which readIndexLeafNode32Bit adds to every offset,
 * so it runs first.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Helper class that deals with  
    /// 32 Bit / Outlook 97 - Outlook 2003 
    /// format files
    /// </summary>
    public partial class PSTReader32Bit : PSTReaderManager
    {
        #region Thread_Methods


        #region Validate_DescNode_32_Bit
        /// <summary>
        /// Thread body for description nodes whose four header bytes sit directly before the
        /// marker. param must be a threadParam carrying a FileStream and a doneEvent. The done
        /// event is set before returning on stop, on failure and on normal completion. Rejected
        /// markers are removed from m_arrDescMarkLst, so afterwards the list holds only accepted
        /// markers. Progress is reported in up to 10 units: up to 8 during the loop and 2 after
        /// classification.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void validateDescNodeThread32Bit(object param)
        {
            int l_itemCount = 0,
                l_maxCount = 0,
                l_entrySize = 0,
                l_level = 0,
                l_nodeCRC = 0,
                l_initialCount = 0,
                l_finalCount = 0,
                l_PrevProgressVal = 0,
                l_CurrProgressVal = 0;

            threadParam l_thParam = (threadParam)param;
            FileStream v_PrivFileStream = l_thParam.fstream;
            // Every read below goes through this reader, so setting v_PrivFileStream.Position
            // before each read chooses which bytes it returns.
            BinaryReader l_PrivBinaryReader = new BinaryReader(v_PrivFileStream);
            try
            {
                // Kept only for the log line, which reports how many markers were rejected.
                l_initialCount = m_arrDescMarkLst.Count;
                // Walking from the last index down lets RemoveAt(i) drop a marker without shifting
                // the entries that are still to be visited.
                for (int i = m_arrDescMarkLst.Count - 1; i >= 0; i--)
                {
                    // Checked once per marker. Returning here skips the folder and message
                    // classification, so m_allFolderIDList and m_allMessageList are not rebuilt.
                    if (m_StopFlag)
                    {
                        l_thParam.doneEvent.Set();
                        return;
                    }
                    try
                    {
                        // The node spans from 500 bytes before the marker to 12 bytes after it:
                        // 512 bytes, ending where the 4-byte CRC read at marker + 8 ends. Both
                        // ends must therefore lie inside the file. Example: a marker at 400 is
                        // dropped because 400 - 500 is negative.
                        if (((long)m_arrDescMarkLst[i] - 500) < 0 ||
                        ((long)m_arrDescMarkLst[i] + 12) > v_PrivFileStream.Length)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_itemCount = 0;
                        l_maxCount = 0;
                        l_entrySize = 0;
                        l_level = -1;
                        l_nodeCRC = 0;
                        // The header bytes are read in order: item count, maximum count, entry
                        // size and level. They occupy marker - 4 to marker - 1.
                        v_PrivFileStream.Position = (long)m_arrDescMarkLst[i] - 4;
                        l_itemCount = l_PrivBinaryReader.ReadByte();
                        // Accepts 0 to 31 items, so an empty node still passes this check.
                        if (l_itemCount < 0 || l_itemCount > 31)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_maxCount = l_PrivBinaryReader.ReadByte();
                        // The maximum count must be exactly 31 for this layout.
                        if (l_maxCount != 31)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_entrySize = l_PrivBinaryReader.ReadByte();
                        // Each entry in this layout must be 16 bytes.
                        if (l_entrySize != 16)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_level = l_PrivBinaryReader.ReadByte();
                        // Only level-0 nodes are accepted, so every node handed on below is a
                        // leaf.
                        if (l_level != 00)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        v_PrivFileStream.Position = (long)m_arrDescMarkLst[i] + 8;
                        // The CRC is stored on the node but is not compared with anything in this
                        // method.
                        l_nodeCRC = l_PrivBinaryReader.ReadInt32();
                        BtreeDescNode l_Node = new BtreeDescNode();
                        // The node begins 500 bytes before the marker, and FileOffset records that
                        // start.
                        v_PrivFileStream.Position = (long)m_arrDescMarkLst[i] - 500;
                        l_Node.FileOffset = v_PrivFileStream.Position;
                        l_Node.Level = l_level;
                        l_Node.ItemCount = l_itemCount;
                        l_Node.NodeCRC = l_nodeCRC;
                        l_Node.Childs = new ArrayList();
                        // ReadBytes moves the position 512 bytes forward.
                        l_Node.Data = l_PrivBinaryReader.ReadBytes(512);
                        // Rewinds to the node start so the leaf reader begins at the first entry
                        // rather than past the copied block.
                        v_PrivFileStream.Position = (long)m_arrDescMarkLst[i] - 500;
                        // The lock serializes this call, which is passed the shared
                        // m_uniqueDescDictList, with any other code that locks on this instance.
                        lock (this)
                        {
                            readDescLeafNode32bit(m_uniqueDescDictList, l_Node, l_PrivBinaryReader, v_PrivFileStream);
                        }
                    }
                    catch (Exception e)
                    {
                        m_arrDescMarkLst.RemoveAt(i);
                        continue;
                    }
                    // Scales loop progress to 8 units. Count is at least i + 1 here because this
                    // marker was kept, so there is no division by zero. Example: Count 200 and i
                    // 150 give (50 * 8) / 200 = 2.
                    l_CurrProgressVal = ((m_arrDescMarkLst.Count - i) * 8) / m_arrDescMarkLst.Count;
                    if (l_CurrProgressVal > l_PrevProgressVal)
                    {
                        lock (this)
                        {
                            // Only the increase since the last report is added, so this loop
                            // contributes at most 8 units to the shared counter.
                            m_iThreadProgressBar += (l_CurrProgressVal - l_PrevProgressVal);
                            if (m_AnsiItemFound != null)
                            {
                                m_AnsiItemFound(m_iThreadProgressBar, 0);
                            }
                        }
                        l_PrevProgressVal = l_CurrProgressVal;
                    }
                }
                l_finalCount = m_arrDescMarkLst.Count;
                m_objLogFile.Info("validateDescNode : Desc nodes validated successfully; Initial Count = " + l_initialCount + " Final Count = " + l_finalCount + " Rejected Node = " + (l_initialCount - l_finalCount));
                // Fresh lists replace the results of any earlier run before classification.
                m_allFolderIDList = new ArrayList();
                m_allMessageList = new ArrayList();
                int l_ItemClass = 0;
                LeafNodeDictionary<Int64, Int64> l_FolderLeafIDDict = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<Int64, Int64> l_MsgLeafIDDict = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<Int64, Int64> l_ParentIDDict = new LeafNodeDictionary<long, long>();
                foreach (KeyValuePair<Int64, BTreeDescLeafNode> l_NDict in m_uniqueDescDictList)
                {
                    // The low five bits of the key select the item class. Example: key 0x8022 & 31
                    // = 2.
                    l_ItemClass = (int)(l_NDict.Key & 31);
                    switch (l_ItemClass)
                    {
                        case (int)BType.NID_FOLDER:
                            // Keeps each folder ID once, in the order the dictionary enumerates
                            // it.
                            if (!l_FolderLeafIDDict.ContainsKey(l_NDict.Key))
                            {
                                m_allFolderIDList.Add(l_NDict.Key);
                                l_FolderLeafIDDict.Add(l_NDict.Key, l_NDict.Key);
                                // A parent is recorded only if it lies in [290, 0x200024) and is
                                // not yet known as a parent or a folder. A folder that is met
                                // later in the enumeration is filtered out again by the loop after
                                // this one.
                                if (l_NDict.Value.ParentID >= 290 && l_NDict.Value.ParentID < 0x200024 && !l_ParentIDDict.ContainsKey(l_NDict.Value.ParentID) && !l_FolderLeafIDDict.ContainsKey(l_NDict.Value.ParentID))
                                {
                                    l_ParentIDDict.Add(l_NDict.Value.ParentID, l_NDict.Value.ParentID);
                                }
                            }
                            break;
                        case (int)BType.NID_MESSAGE:
                            if (!l_MsgLeafIDDict.ContainsKey(l_NDict.Key))
                            {
                                m_allMessageList.Add(l_NDict.Key);
                                l_MsgLeafIDDict.Add(l_NDict.Key, l_NDict.Key);
                                // Message parents are checked only against the parent set, because
                                // the loop below removes those already listed as folders.
                                if (l_NDict.Value.ParentID >= 290 && l_NDict.Value.ParentID < 0x200024 && !l_ParentIDDict.ContainsKey(l_NDict.Value.ParentID))
                                {
                                    l_ParentIDDict.Add(l_NDict.Value.ParentID, l_NDict.Value.ParentID);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Parents without a folder entry of their own are appended after the found
                // folders. Example: messages whose ParentID is 300, with no folder key 300, add
                // 300 once.
                foreach (KeyValuePair<Int64, Int64> l_PIDict in l_ParentIDDict)
                {
                    if (!l_FolderLeafIDDict.ContainsKey(l_PIDict.Key))
                    {
                        l_FolderLeafIDDict.Add(l_PIDict.Key, l_PIDict.Key);
                        m_allFolderIDList.Add(l_PIDict.Key);
                    }
                }
                lock (this)
                {
                    // Adds the last 2 units, so the total reaches 10 when the loop reached 8.
                    m_iThreadProgressBar += 2;
                    // Checked as in the loop: with no ItemFound subscriber the delegate is null.
                    if (m_AnsiItemFound != null)
                    {
                        m_AnsiItemFound(m_iThreadProgressBar, 0);
                    }
                }
                l_FolderLeafIDDict.Clear();
                l_MsgLeafIDDict.Clear();
                l_ParentIDDict.Clear();
            }
            catch (Exception e)
            {
                // An error here can leave m_allFolderIDList and m_allMessageList partly filled.
                // The event is still set so a waiting caller is released.
                m_objLogFile.Fatal("validateDescNode : Exception validating  index ode object; Exception : " + e.Message);
                l_thParam.doneEvent.Set();
                return;
            }
            l_thParam.doneEvent.Set();
        }
        #endregion

        #region Validate_DescNode_x64_Bit
        /// <summary>
        /// Thread body for description nodes whose header sits 8 bytes before the marker: four
        /// header bytes and then a 4-byte zero word. This layout has up to 15 entries of 32 bytes
        /// each. Removal, progress and classification follow the same rules as the 4-byte-header
        /// thread, and the done event is set on every return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void validateDescNodeThread(object param)
        {
            int l_itemCount = 0,
                l_maxCount = 0,
                l_entrySize = 0,
                l_level = 0,                
                l_padding = 0,
                l_nodeCRC = 0,
                l_initialCount = 0,
                l_finalCount = 0,
                l_PrevProgressVal = 0,
                l_CurrProgressVal = 0;

            threadParam l_thParam = (threadParam)param;
            FileStream v_PrivFileStream = l_thParam.fstream;
            BinaryReader l_PrivBinaryReader = new BinaryReader(v_PrivFileStream);
            try
            {
                l_initialCount = m_arrDescMarkLst.Count;
                for (int i = m_arrDescMarkLst.Count - 1; i >= 0; i--)
                {
                    // Stopping returns before classification, so the folder and message lists keep
                    // their earlier contents.
                    if (m_StopFlag)
                    {
                        l_thParam.doneEvent.Set();
                        return;
                    }
                    try
                    {
                        // The node spans from marker - 496 to marker + 16, which is 512 bytes. The
                        // CRC read at marker + 4 ends inside that span.
                        if (((long)m_arrDescMarkLst[i] - 496) < 0 ||
                        ((long)m_arrDescMarkLst[i] + 16) > v_PrivFileStream.Length)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_itemCount = 0;
                        l_maxCount = 0;
                        l_entrySize = 0;
                        l_level = -1;
                        l_padding = 0;
                        l_nodeCRC = 0;
                        // Item count, maximum count, entry size and level occupy marker - 8 to
                        // marker - 5. The zero word follows at marker - 4.
                        v_PrivFileStream.Position = (long)m_arrDescMarkLst[i] - 8;
                        l_itemCount = l_PrivBinaryReader.ReadByte();
                        // Accepts 0 to 15 items.
                        if (l_itemCount < 0 || l_itemCount > 15)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_maxCount = l_PrivBinaryReader.ReadByte();
                        if (l_maxCount != 15)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_entrySize = l_PrivBinaryReader.ReadByte();
                        // The entry size must be 32 for this layout.
                        if (l_entrySize != 32)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_level = l_PrivBinaryReader.ReadByte();
                        if (l_level != 00)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        // The four bytes after the header must all be zero, otherwise the marker
                        // is rejected.
                        l_padding = l_PrivBinaryReader.ReadInt32();
                        if (l_padding != 0)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        // The CRC lies 4 bytes after the marker in this layout, and is stored but
                        // not verified here.
                        v_PrivFileStream.Position = (long)m_arrDescMarkLst[i] + 4;
                        l_nodeCRC = l_PrivBinaryReader.ReadInt32();
                        BtreeDescNode l_Node = new BtreeDescNode();
                        // This layout's node starts 496 bytes before the marker.
                        v_PrivFileStream.Position = (long)m_arrDescMarkLst[i] - 496;
                        l_Node.FileOffset = v_PrivFileStream.Position;
                        l_Node.Level = l_level;
                        l_Node.ItemCount = l_itemCount;
                        l_Node.NodeCRC = l_nodeCRC;
                        l_Node.Childs = new ArrayList();
                        l_Node.Data = l_PrivBinaryReader.ReadBytes(512);
                        // Rewinds after the 512-byte copy so readDescLeafNode starts at the node's
                        // first entry.
                        v_PrivFileStream.Position = (long)m_arrDescMarkLst[i] - 496;
                        readDescLeafNode(m_uniqueDescDictList, l_Node, l_PrivBinaryReader, v_PrivFileStream);
                    }
                    catch (Exception e)
                    {
                        m_arrDescMarkLst.RemoveAt(i);
                        continue;
                    }
                    // Same 8-unit scaling as the other thread. Example: Count 100 and i 50 give
                    // (50 * 8) / 100 = 4.
                    l_CurrProgressVal = ((m_arrDescMarkLst.Count - i) * 8) / m_arrDescMarkLst.Count;
                    if (l_CurrProgressVal > l_PrevProgressVal)
                    {
                        lock (this)
                        {
                            m_iThreadProgressBar += (l_CurrProgressVal - l_PrevProgressVal);
                            if (m_AnsiItemFound != null)
                            {
                                m_AnsiItemFound(m_iThreadProgressBar, 0);
                            }
                        }
                        l_PrevProgressVal = l_CurrProgressVal;
                    }                    
                }
                l_finalCount = m_arrDescMarkLst.Count;
                m_objLogFile.Info("validateDescNode : Desc nodes validated successfully; Initial Count = " + l_initialCount + " Final Count = " + l_finalCount + " Rejected Node = " + (l_initialCount - l_finalCount));
                m_allFolderIDList = new ArrayList();
                m_allMessageList = new ArrayList();
                int l_ItemClass = 0;
                LeafNodeDictionary<Int64, Int64> l_FolderLeafIDDict = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<Int64, Int64> l_MsgLeafIDDict = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<Int64, Int64> l_ParentIDDict = new LeafNodeDictionary<long, long>();
                foreach (KeyValuePair<Int64, BTreeDescLeafNode> l_NDict in m_uniqueDescDictList)
                {
                    // Same class split as above: the low five bits of the key are compared with
                    // the folder and message values.
                    l_ItemClass = (int)(l_NDict.Key & 31);
                    switch (l_ItemClass)
                    {
                        case (int)BType.NID_FOLDER:
                            if (!l_FolderLeafIDDict.ContainsKey(l_NDict.Key))
                            {
                                m_allFolderIDList.Add(l_NDict.Key);
                                l_FolderLeafIDDict.Add(l_NDict.Key, l_NDict.Key);
                                if (l_NDict.Value.ParentID >= 290 && l_NDict.Value.ParentID < 0x200024 && !l_ParentIDDict.ContainsKey(l_NDict.Value.ParentID) && !l_FolderLeafIDDict.ContainsKey(l_NDict.Value.ParentID))
                                {
                                    l_ParentIDDict.Add(l_NDict.Value.ParentID, l_NDict.Value.ParentID);
                                }
                            }
                            break;
                        case (int)BType.NID_MESSAGE:
                            if (!l_MsgLeafIDDict.ContainsKey(l_NDict.Key))
                            {
                                m_allMessageList.Add(l_NDict.Key);
                                l_MsgLeafIDDict.Add(l_NDict.Key, l_NDict.Key);
                                if (l_NDict.Value.ParentID >= 290 && l_NDict.Value.ParentID < 0x200024 && !l_ParentIDDict.ContainsKey(l_NDict.Value.ParentID))
                                {
                                    l_ParentIDDict.Add(l_NDict.Value.ParentID, l_NDict.Value.ParentID);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Appends inferred parent folders after the folders that were found directly.
                foreach (KeyValuePair<Int64, Int64> l_PIDict in l_ParentIDDict)
                {
                    if (!l_FolderLeafIDDict.ContainsKey(l_PIDict.Key))
                    {
                        l_FolderLeafIDDict.Add(l_PIDict.Key, l_PIDict.Key);
                        m_allFolderIDList.Add(l_PIDict.Key);
                    }
                }
                lock (this)
                {
                    // Brings the total to 10 units once classification is done.
                    m_iThreadProgressBar += 2;
                    // Checked as in the loop: with no ItemFound subscriber the delegate is null.
                    if (m_AnsiItemFound != null)
                    {
                        m_AnsiItemFound(m_iThreadProgressBar, 0);
                    }
                }
                l_FolderLeafIDDict.Clear();
                l_MsgLeafIDDict.Clear();
                l_ParentIDDict.Clear();
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal("validateDescNode : Exception validating  index ode object; Exception : " + e.Message);
                l_thParam.doneEvent.Set();
                return;
            }
            l_thParam.doneEvent.Set();
        }
        #endregion

        #region Validate_DescNode
        /// <summary>
        /// Synchronous form of the 8-byte-header validation. It uses the class-wide m_fileStream
        /// and m_BinaryReader and reports no progress. Returns false when m_StopFlag is set or when
        /// an error escapes the loop, and true otherwise.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validateDescNode()
        {
            int l_itemCount = 0,
                l_maxCount = 0,
                l_entrySize = 0,
                l_level = 0,
                l_padding = 0,
                l_nodeCRC = 0,
                l_initialCount = 0,
                l_finalCount = 0;

            try
            {
                l_initialCount = m_arrDescMarkLst.Count;
                for (int i = m_arrDescMarkLst.Count - 1; i >= 0; i--)
                {
                    if (m_StopFlag)
                    {
                        // Returning here leaves m_allFolderIDList and m_allMessageList as they
                        // were, because they are replaced only after the loop.
                        return false;
                    }
                    try
                    {
                        // Same span check as the thread version: marker - 496 must not be
                        // negative, and marker + 16 must fit in the file.
                        if (((long)m_arrDescMarkLst[i] - 496) < 0 ||
                        ((long)m_arrDescMarkLst[i] + 16) > m_fileStream.Length)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_itemCount = 0;
                        l_maxCount = 0;
                        l_entrySize = 0;
                        l_level = -1;
                        l_padding = 0;
                        l_nodeCRC = 0;
                        // Moves the class-wide stream, so any caller holding a position in
                        // m_fileStream must set it again afterwards.
                        m_fileStream.Position = (long)m_arrDescMarkLst[i] - 8;
                        l_itemCount = m_BinaryReader.ReadByte();
                        if (l_itemCount < 0 || l_itemCount > 15)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_maxCount = m_BinaryReader.ReadByte();
                        if (l_maxCount != 15)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_entrySize = m_BinaryReader.ReadByte();
                        if (l_entrySize != 32)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_level = m_BinaryReader.ReadByte();
                        if (l_level != 00)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_padding = m_BinaryReader.ReadInt32();
                        if (l_padding != 0)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        m_fileStream.Position = (long)m_arrDescMarkLst[i] + 4;
                        l_nodeCRC = m_BinaryReader.ReadInt32();
                        BtreeDescNode l_Node = new BtreeDescNode();
                        m_fileStream.Position = (long)m_arrDescMarkLst[i] - 496;
                        l_Node.FileOffset = m_fileStream.Position;
                        l_Node.Level = l_level;
                        l_Node.ItemCount = l_itemCount;
                        l_Node.NodeCRC = l_nodeCRC;
                        l_Node.Childs = new ArrayList();
                        l_Node.Data = m_BinaryReader.ReadBytes(512);
                        // Rewinds to the node start after the 512-byte copy so the leaf reader
                        // sees the first entry.
                        m_fileStream.Position = (long)m_arrDescMarkLst[i] - 496;
                        readDescLeafNode(m_uniqueDescDictList, l_Node, m_BinaryReader, m_fileStream);
                    }
                    catch (Exception e)
                    {
                        // There is no continue, which has the same effect because this is the last
                        // statement in the loop body.
                        m_arrDescMarkLst.RemoveAt(i);
                    }
                    
                }
                l_finalCount = m_arrDescMarkLst.Count;
                m_objLogFile.Info("validateDescNode : Desc nodes validated successfully; Initial Count = " + l_initialCount + " Final Count = " + l_finalCount + " Rejected Node = " + (l_initialCount - l_finalCount));
                // Rebuilt on each successful pass, with the same folder, message and parent rules
                // as the thread versions.
                m_allFolderIDList = new ArrayList();
                m_allMessageList = new ArrayList();
                int l_ItemClass = 0;
                LeafNodeDictionary<Int64, Int64> l_FolderLeafIDDict = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<Int64, Int64> l_MsgLeafIDDict = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<Int64, Int64> l_ParentIDDict = new LeafNodeDictionary<long, long>();
                foreach (KeyValuePair<Int64, BTreeDescLeafNode> l_NDict in m_uniqueDescDictList)
                {
                    l_ItemClass = (int)(l_NDict.Key & 31);
                    switch (l_ItemClass)
                    {
                        case (int)BType.NID_FOLDER:
                            if (!l_FolderLeafIDDict.ContainsKey(l_NDict.Key))
                            {
                                m_allFolderIDList.Add(l_NDict.Key);
                                l_FolderLeafIDDict.Add(l_NDict.Key, l_NDict.Key);
                                if (l_NDict.Value.ParentID >= 290 && l_NDict.Value.ParentID < 0x200024 && !l_ParentIDDict.ContainsKey(l_NDict.Value.ParentID) && !l_FolderLeafIDDict.ContainsKey(l_NDict.Value.ParentID))
                                {
                                    l_ParentIDDict.Add(l_NDict.Value.ParentID, l_NDict.Value.ParentID);
                                }
                            }
                            break;
                        case (int)BType.NID_MESSAGE:
                            if (!l_MsgLeafIDDict.ContainsKey(l_NDict.Key))
                            {
                                m_allMessageList.Add(l_NDict.Key);
                                l_MsgLeafIDDict.Add(l_NDict.Key, l_NDict.Key);
                                if (l_NDict.Value.ParentID >= 290 && l_NDict.Value.ParentID < 0x200024 && !l_ParentIDDict.ContainsKey(l_NDict.Value.ParentID))
                                {
                                    l_ParentIDDict.Add(l_NDict.Value.ParentID, l_NDict.Value.ParentID);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                // Parent IDs that never appeared as folder keys are added to the folder list.
                foreach (KeyValuePair<Int64, Int64> l_PIDict in l_ParentIDDict)
                {
                    if (!l_FolderLeafIDDict.ContainsKey(l_PIDict.Key))
                    {
                        l_FolderLeafIDDict.Add(l_PIDict.Key, l_PIDict.Key);
                        m_allFolderIDList.Add(l_PIDict.Key);
                    }
                }
                l_FolderLeafIDDict.Clear();
                l_MsgLeafIDDict.Clear();
                l_ParentIDDict.Clear();
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal("validateDescNode : Exception validating  index ode object; Exception : " + e.Message);
                // A failure after the lists were replaced can leave them partly filled.
                return false;
            }
            return true;
        }
        #endregion

        #region GetCorrect_32_Bit_Offset
        /// <summary>
        /// Computes how far this file's data is shifted from the expected position and stores the
        /// difference in m_lngOffsetDiff. It returns true when no shift is needed or a shift was
        /// found, and false on a read error. It checks first whether the UInt16 at 17908 equals
        /// 33924. Failing that, it scans every byte offset for that value with a UInt32 equal to
        /// 17408 starting 4 bytes after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool getCorrectOffset32Bit()
        {
            Byte[] l_Bytes;
            Int64 l_OffsetBytes = 17908;
            UInt16 l_ExpectedKey;
            UInt64 l_offsetValue;
            int l_CurrIndex;
            Stream l_Stream = null;
            BinaryReader l_BinaryReader = null;
            try
            {
                // Rewinds the class-wide reader to the start of the file and leaves it after the
                // bytes read below, so later users must set the position again.
                m_BinaryReader.BaseStream.Position = 0;
                // A shorter file yields fewer bytes. With fewer than 17910 bytes, the first
                // ReadUInt16 runs past the end and throws EndOfStreamException, which the catch
                // turns into false.
                l_Bytes = m_BinaryReader.ReadBytes(256000);
                l_Stream = new MemoryStream(l_Bytes);
                l_BinaryReader = new BinaryReader(l_Stream);
                l_Stream.Seek(l_OffsetBytes, SeekOrigin.Begin);
                l_ExpectedKey = l_BinaryReader.ReadUInt16();
                // The value is already in place, so m_lngOffsetDiff keeps whatever the caller set,
                // which is zero when called from validateIndexNodeThread32Bit.
                if (l_ExpectedKey == 33924)
                {
                    return true;
                }
                // Stops at Length - 8 so that the key and the UInt32 at index + 4 stay inside the
                // buffer.
                for (l_CurrIndex = 0; l_CurrIndex < l_Stream.Length - 8; l_CurrIndex++)
                {
                    l_Stream.Seek(l_CurrIndex, SeekOrigin.Begin);
                    l_ExpectedKey = l_BinaryReader.ReadUInt16();
                    if (l_ExpectedKey == 33924)
                    {
                        // After the 2-byte key, skipping 2 more bytes puts the UInt32 read at
                        // index + 4.
                        l_Stream.Seek(2, SeekOrigin.Current);
                        l_offsetValue = l_BinaryReader.ReadUInt32();
                        // Both branches store the same difference. Index 17908 itself already
                        // failed the first check. Example: a match at 17396 gives 17396 - 17908 =
                        // -512, and a match at 18420 gives 512.
                        if ((l_CurrIndex < l_OffsetBytes) && (l_offsetValue == 17408))
                        {
                            m_lngOffsetDiff = l_CurrIndex - l_OffsetBytes;
                            break;
                        }
                        else if ((l_CurrIndex > l_OffsetBytes) && (l_offsetValue == 17408))
                        {
                            m_lngOffsetDiff = l_CurrIndex - l_OffsetBytes;
                            break;
                        }
                    }
                }
                // After a break the last value read is the matching key, so this returns true.
                // Otherwise the value read at the final scan position decides the result.
                if (l_ExpectedKey == 33924)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                // On failure m_lngOffsetDiff keeps any value set earlier.
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                return false;
            }
            return false;

        }
        #endregion

        #region Read_Index_Child_Nodes
        /// <summary>
        /// 
        /// </summary>
        /// <param name="p_DictionaryList"></param>
        /// <param name="p_INode"></param>
        /// <param name="p_binReader"></param>
        /// <param name="p_fileStrm"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readIndexLeafNode(LeafNodeDictionary<Int64, BTreeIndexLeafNode> p_DictionaryList, BTreeIndexNode p_INode, BinaryReader p_binReader, FileStream p_fileStrm)
        {
            // Reads up to 20 entries of 24 bytes each: Int64 Id, Int64 Offset, Int16 Size, Int16,
            // Int32. It starts at the reader's current position, which callers set to the node
            // start. A null argument or an ItemCount above 20 returns false before any read.
            if (p_DictionaryList == null || p_binReader == null || p_fileStrm == null || p_INode.ItemCount < 0 || p_INode.ItemCount > 20)
            {
                m_objLogFile.Fatal("readIndexLeafNode : Some objects are uninitialized");
                return false;
            }
            try
            {
                for (int i = 0; i < 20 && i < p_INode.ItemCount; i++)
                {
                    BTreeIndexLeafNode l_INode = new BTreeIndexLeafNode();
                    // Records where this entry itself lies in the file, not the data it points to.
                    l_INode.FileOffset = p_fileStrm.Position;
                    l_INode.Id = p_binReader.ReadInt64();
                    l_INode.Offset = p_binReader.ReadInt64();
                    l_INode.Size = p_binReader.ReadInt16();
                    l_INode.Unknown = p_binReader.ReadInt16();
                    l_INode.AllocTableOffset = p_binReader.ReadInt32();
                    l_INode.ChildNodes = null;
                    // An entry is kept only if Offset lies in [18432, m_fileSize), Id is at least
                    // 4 and Size is between 4 and 8192. Rejected entries are still consumed, so
                    // the next read stays aligned. Example: an entry with Size 9000 is skipped.
                    if (l_INode.Offset < m_fileSize && l_INode.Id >= 4 && l_INode.Offset >= 18432 && l_INode.Size >= 4 && l_INode.Size <= 8192)
                    {
                        BTreeIndexLeafNode l_ExstINode;
                        // The first entry seen for an Id stays the dictionary value. Later entries
                        // with the same Id are only candidates for its ChildNodes.
                        if (p_DictionaryList.TryGetValue(l_INode.Id, out l_ExstINode))
                        {
                            bool l_IsChildExst = false;
                            // An identical Offset and Size means this location is already known,
                            // so nothing is added.
                            if (l_ExstINode.Offset == l_INode.Offset && l_ExstINode.Size == l_INode.Size)
                            {
                                l_IsChildExst = true;
                            }
                            if ((!l_IsChildExst) && l_ExstINode.ChildNodes != null)
                            {
                                foreach (BTreeIndexLeafNode l_CIndNode in l_ExstINode.ChildNodes)
                                {
                                    if (l_CIndNode.Offset == l_INode.Offset && l_CIndNode.Size == l_INode.Size)
                                    {
                                        l_IsChildExst = true;
                                        break;
                                    }
                                }
                            }

                            // A new location for a known Id is appended to the existing entry's
                            // ChildNodes. The list is created on first use.
                            if (!l_IsChildExst)
                            {
                                if (l_ExstINode.ChildNodes == null)
                                {
                                    l_ExstINode.ChildNodes = new ArrayList();
                                }
                                l_ExstINode.ChildNodes.Add(l_INode);
                            }
                        }
                        else
                        {
                            p_DictionaryList.Add(l_INode.Id, l_INode);
                        }
                    }
                }
                // Returns true even when every entry was filtered out. Only an exception returns
                // false.
                return true;
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal("readIndexLeafNode : Exception reading index leaf nodes childs; Exception : " + e.Message);
                return false;
            }
        }
        #endregion

        #region Read_Index_Child_Node_32_Bit
        /// <summary>
        /// 
        /// </summary>
        /// <param name="p_DictionaryList"></param>
        /// <param name="p_INode"></param>
        /// <param name="p_binReader"></param>
        /// <param name="p_fileStrm"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readIndexLeafNode32Bit(LeafNodeDictionary<Int64, BTreeIndexLeafNode> p_DictionaryList, BTreeIndexNode p_INode, BinaryReader p_binReader, FileStream p_fileStrm)
        {
            // 32-bit counterpart that reads up to 41 entries of 12 bytes each: Int32 Id, Int32
            // Offset, Int16 Size, Int16. m_lngOffsetDiff must already be set, because it is added
            // to every offset. Null arguments or an ItemCount above 41 return false.
            if (p_DictionaryList == null || p_binReader == null || p_fileStrm == null || p_INode.ItemCount < 0 || p_INode.ItemCount > 41)
            {
                m_objLogFile.Fatal("readIndexLeafNode : Some objects are uninitialized");
                return false;
            }
            try
            {
                for (int i = 0; i < 41 && i < p_INode.ItemCount; i++)
                {
                    BTreeIndexLeafNode l_INode = new BTreeIndexLeafNode();
                    l_INode.FileOffset = p_fileStrm.Position;
                    l_INode.Id = p_binReader.ReadInt32();
                    // Shifts the stored offset by the computed difference before filtering.
                    // Example: a raw offset of 20000 with a difference of -512 becomes 19488.
                    l_INode.Offset = p_binReader.ReadInt32() + (int)m_lngOffsetDiff;
                    l_INode.Size = p_binReader.ReadInt16();
                    l_INode.AllocTableOffset = p_binReader.ReadInt16();
                    l_INode.ChildNodes = null;

                    // Same acceptance ranges as the 64-bit reader, applied to the shifted offset.
                    if (l_INode.Offset < m_fileSize && l_INode.Id >= 4 && l_INode.Offset >= 18432 && l_INode.Size >= 4 && l_INode.Size <= 8192)
                    {
                        BTreeIndexLeafNode l_ExstINode;
                        if (p_DictionaryList.TryGetValue(l_INode.Id, out l_ExstINode))
                        {
                            bool l_IsChildExst = false;
                            if (l_ExstINode.Offset == l_INode.Offset && l_ExstINode.Size == l_INode.Size)
                            {
                                l_IsChildExst = true;
                            }
                            if ((!l_IsChildExst) && l_ExstINode.ChildNodes != null)
                            {
                                foreach (BTreeIndexLeafNode l_CIndNode in l_ExstINode.ChildNodes)
                                {
                                    if (l_CIndNode.Offset == l_INode.Offset && l_CIndNode.Size == l_INode.Size)
                                    {
                                        l_IsChildExst = true;
                                        break;
                                    }
                                }
                            }

                            if (!l_IsChildExst)
                            {
                                if (l_ExstINode.ChildNodes == null)
                                {
                                    l_ExstINode.ChildNodes = new ArrayList();
                                }
                                // New locations are kept only if validatePageTrailer32Bit accepts
                                // them. The ChildNodes list is created before that check.
                                if (validatePageTrailer32Bit(l_INode))
                                {
                                    l_ExstINode.ChildNodes.Add(l_INode);
                                }
                            }
                        }
                        else
                        {
                            // A first-seen Id enters the dictionary only when its trailer check
                            // passes. Otherwise a later entry with the same Id can still become
                            // the primary.
                            if (validatePageTrailer32Bit(l_INode))
                            {
                                p_DictionaryList.Add(l_INode.Id, l_INode);
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal("readIndexLeafNode : Exception reading index leaf nodes childs; Exception : " + e.Message);
                return false;
            }
        }
        #endregion

        #region Validate_IndexNode_32_Bit
        /// <summary>
        /// Thread body for 32-bit index nodes. It computes m_lngOffsetDiff first, then validates
        /// each marker in m_arrIndexMarkLst from the end and feeds accepted nodes to
        /// readIndexLeafNode32Bit. Progress runs up to 10 units, and the done event is set on stop,
        /// failure and completion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void validateIndexNodeThread32Bit(object param)
        {
            int l_itemCount = 0,
                l_level = 0,
                l_maxCount = 0,
                l_entrySize = 0,
                l_padding = 0,
                l_initialCount = 0,
                l_finalCount = 0,
                l_PrevProgressVal = 0,
                l_CurrProgressVal = 0,
                i = 0;

            threadParam l_thParam = (threadParam)param;
            FileStream v_PrivFileStream = l_thParam.fstream;
            BinaryReader l_PrivBinaryReader = new BinaryReader(v_PrivFileStream);
            try
            {
                l_initialCount = m_arrIndexMarkLst.Count;
                // Reset before the search, and finished before any entry is read, because
                // readIndexLeafNode32Bit adds this value to every offset.
                m_lngOffsetDiff = 0;
                if (!getCorrectOffset32Bit())
                {
                    // On failure the difference is forced back to zero, so offsets are used as
                    // read.
                    m_lngOffsetDiff = 0;
                }
                for (i = m_arrIndexMarkLst.Count - 1; i >= 0; i--)
                {
                    if (m_StopFlag)
                    {
                        l_thParam.doneEvent.Set();
                        return;
                    }
                    try
                    {
                        // The node spans from marker - 500 to marker + 12, which is 512 bytes.
                        // Both ends must lie inside the file.
                        if (((long)m_arrIndexMarkLst[i] - 500) < 0 ||
                        ((long)m_arrIndexMarkLst[i] + 12) > v_PrivFileStream.Length)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_itemCount = 0;
                        l_maxCount = 0;
                        l_entrySize = 0;
                        l_level = -1;
                        l_padding = 0;
                        // A 4-byte word that must be zero sits at marker - 8. It is followed by
                        // item count, maximum count, entry size and level at marker - 4 to marker
                        // - 1.
                        v_PrivFileStream.Position = (long)m_arrIndexMarkLst[i] - 8;
                        l_padding = l_PrivBinaryReader.ReadInt32();
                        if (l_padding != 0)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_itemCount = l_PrivBinaryReader.ReadByte();
                        // Unlike the description checks, an empty node is rejected here. 1 to 41
                        // items pass.
                        if (l_itemCount <= 0 || l_itemCount > 41)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_maxCount = l_PrivBinaryReader.ReadByte();
                        if (l_maxCount != 41)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_entrySize = l_PrivBinaryReader.ReadByte();
                        // An entry size of 12 matches the 12-byte entries that
                        // readIndexLeafNode32Bit reads.
                        if (l_entrySize != 12)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }
                        l_level = l_PrivBinaryReader.ReadByte();
                        if (l_level != 00)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }

                        BTreeIndexNode l_Node = new BTreeIndexNode();
                        // The node starts 500 bytes before the marker.
                        v_PrivFileStream.Position = (long)m_arrIndexMarkLst[i] - 500;
                        l_Node.FileOffset = v_PrivFileStream.Position;
                        l_Node.Level = l_level;
                        l_Node.ItemCount = l_itemCount;                        
                        l_Node.Childs = new ArrayList();
                        l_Node.Data = l_PrivBinaryReader.ReadBytes(512);
                        // Rewinds after the 512-byte copy so the entry reader starts at the first
                        // entry.
                        v_PrivFileStream.Position = (long)m_arrIndexMarkLst[i] - 500;
                        // The lock serializes writes to the shared m_uniqueIndexDictList with
                        // other code that locks on this instance.
                        lock (this)
                        {
                            // The return value is not checked, so a false from the reader keeps
                            // the marker in the list.
                            readIndexLeafNode32Bit(m_uniqueIndexDictList, l_Node, l_PrivBinaryReader, v_PrivFileStream);
                        }
                    }
                    catch (Exception e)
                    {
                        // A read error removes only this marker.
                        m_arrIndexMarkLst.RemoveAt(i);
                        continue;
                    }
                    // Scales progress to 10 units. Count is at least i + 1 here. Example: Count
                    // 100 and i 75 give (25 * 10) / 100 = 2.
                    l_CurrProgressVal = ((m_arrIndexMarkLst.Count - i) * 10) / m_arrIndexMarkLst.Count;
                    if (l_CurrProgressVal > l_PrevProgressVal)
                    {
                        lock (this)
                        {
                            m_iThreadProgressBar += (l_CurrProgressVal - l_PrevProgressVal);
                            if (m_AnsiItemFound != null)
                            {
                                m_AnsiItemFound(m_iThreadProgressBar, 0);
                            }
                        }
                        l_PrevProgressVal = l_CurrProgressVal;
                    }
                }
                // This thread does no classification and adds no extra units after the loop.
                l_finalCount = m_arrIndexMarkLst.Count;
                m_objLogFile.Info("validateIndexNode : Index nodes validated successfully; Initial Count = " + l_initialCount + " Final Count = " + l_finalCount + " Rejected Node = " + (l_initialCount - l_finalCount));
            }
            catch (Exception e)
            {
                // The event is still set after logging so a waiting caller is released.
                m_objLogFile.Fatal("validateIndexNode : Exception validating  index ode object; Exception : " + e.Message);
                l_thParam.doneEvent.Set();
                return;
            }
            l_thParam.doneEvent.Set();
        }
        #endregion
        
        #endregion
    }
}
