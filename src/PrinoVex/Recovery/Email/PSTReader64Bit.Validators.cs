/*
 * Scans candidate page markers found elsewhere in the class, keeps the ones whose surrounding
 * bytes pass structural checks, and removes the rest from their marker lists. validateNormalBC
 * tests each marker in m_arrBCTabNormalMarkLst against a window of up to 8192 bytes. It files each
 * accepted block in m_genericItemsDictList under the 64-bit id read from the block. The descriptor
 * and index validators read the 512-byte page around each marker and check its header bytes, then
 * pass the page to readDescLeafNode or readIndexLeafNode to fill m_uniqueDescDictList or
 * m_uniqueIndexDictList; the descriptor pass then sorts the collected keys into folder and message
 * id lists. validateIndexNodeThread first calls getCorrectOffset64Bit, whose m_lngOffsetDiff
 * readIndexLeafNode adds to every entry offset it reads, and both thread variants add to
 * m_iThreadProgressBar under lock(this) and set arg.doneEvent when they stop.
 */
namespace PrinoVex.Recovery.Email
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;

    public partial class PSTReader64Bit : PSTReaderManager
    {
        /// <summary>
        /// Validates each normal BC marker by reading a window that starts two bytes before it and
        /// checking a chain of self-referencing 16-bit fields in it. Markers that fail any check,
        /// or throw while being read, are removed from m_arrBCTabNormalMarkLst. Returns false when
        /// stopped or on an outer exception, and true after logging how many markers were rejected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool validateNormalBC()
        {
            int dataLen = 0;                   /// No of bytes of data                          -   2 Bytes
            int itemCount = 0;                 /// Item Count                                   -   2 Bytes
            int itemSize = 0;                  /// Data Size of each Item                       -   2 Bytes
            int padSize = 0;                   /// Alignment Bytes Count                        -   2 Bytes
            int totItemWrapSize = 0;           /// Signature + Data Len + (Item size) * (Items) 
            int i = 0;                        /// loop counter
            int k = 0;                        /// loop counter
            // Position just past the last item slot (totItemWrapSize + 2); the 16-bit value found
            // at crcOffset must equal it.
            long nEntry = 0;                   /// N Entry
            long nBcmEntries = 0;
            long nBcmPageOffset = 0;

            long crcOffset = 0;
            int iSize = 0;
            bool bCorrupt = false;
            byte[] arrBcBuffer = null;
            System.IO.Stream objBcStream = null;
            System.IO.BinaryReader objBcBinReader = null;
            int BCNTabBVSize = 0;
            int finalBVSize = 0;

            long lQBCBlockOffset = 0;
            long mBCentryoffset;
            GenericItem newItem;
            GenericItem existingItem;
            try
            {
                // The count is taken before pruning so the log can report rejects; the loop runs
                // from the last index down, so RemoveAt(i) only shifts entries that were already
                // visited.
                BCNTabBVSize = m_arrBCTabNormalMarkLst.Count;

                /*Check the value of SIZE,for BREF(BID) as they are already validated*/
                for (i = m_arrBCTabNormalMarkLst.Count - 1; i >= 0; i--)
                {
                    // Stopping returns at once and leaves the list partly pruned: higher indices
                    // are checked, lower ones are untouched.
                    if(m_StopFlag == true)
                        return false;
                    try
                    {
                        // Every per-marker value is reset so that nothing carries over from a
                        // marker that was rejected by an earlier continue.
                        arrBcBuffer = null;
                        objBcStream = null;
                        objBcBinReader = null;
                        
                        nEntry = 0;
                        dataLen = 0;
                        iSize = 0;
                        itemSize = 0;
                        padSize = 0;
                        itemCount = 0;
                        nBcmEntries = 0;
                        nBcmPageOffset = 0;
                        crcOffset = 0;
                        lQBCBlockOffset = 0;
                        mBCentryoffset = 0;
                        
                        
                        // A marker below offset 2 has no room for the two-byte length field that
                        // sits before it.
                        if (((long)m_arrBCTabNormalMarkLst[i] - 2) < 0)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }

                        // The window begins two bytes before the marker, so its first Int16 is the
                        // field read as dataLen.
                        m_fileStream.Position = (long)m_arrBCTabNormalMarkLst[i] - 2;
                        // Reads a full 8192-byte window unless the file ends first. In that case
                        // it reads only up to the end of the file, measured from the window start.
                        iSize = ((long)m_arrBCTabNormalMarkLst[i] - 2 + 8192) <= m_fileStream.Length ? 8192 : (int)(m_fileStream.Length - ((long)m_arrBCTabNormalMarkLst[i] - 2));
                        // Example: a window starting at 10000 in a 15000-byte file gives iSize
                        // 5000; if ReadBytes returns fewer bytes than asked, the marker is
                        // dropped.
                        arrBcBuffer = m_BinaryReader.ReadBytes(iSize);
                        if (arrBcBuffer.Length != iSize)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }
                        
                        objBcStream = new MemoryStream(arrBcBuffer);
                        if (objBcStream == null)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }
                        objBcBinReader = new BinaryReader(objBcStream);
                        if (objBcBinReader == null)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }

                        objBcStream.Position = 0;
                        // Offsets below are relative to the window start, which is two bytes
                        // before the marker.
                        dataLen = objBcBinReader.ReadInt16();

                        // dataLen must be non-negative and at most iSize - 8; for a full 8192-byte
                        // window that caps it at 8184, so the fields read after it have some room
                        // left.
                        if (dataLen < 0 || dataLen > (iSize - 2 - 6)) 
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }

                        objBcStream.Position = dataLen;           // Move To Item Count Location
                        // The count stored at offset dataLen must be at least 1 and no larger than
                        // the number of 2-byte slots left in the window, (iSize - dataLen) / 2.
                        itemCount = objBcBinReader.ReadInt16();
                        if ((itemCount < 1) || (itemCount > ((iSize - dataLen) / 2)))
                        {
                            
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }

                        /* Increment ItemCount since it does not include itself & Also Logic for Null Termination Check */
                        itemCount += 2;         
                        // Worked example: dataLen 100 and stored count 10 give itemCount 12,
                        // itemSize 24 and totItemWrapSize 124.
                        itemSize = itemCount * 2;                      
                        totItemWrapSize = dataLen + itemSize;            /* Data + Item */
                        // Guards against a sum that runs past the end of the window.
                        if((totItemWrapSize < 0) || (totItemWrapSize > iSize))
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }

                        /* NpageOffset for BCM Validation */

                        mBCentryoffset = totItemWrapSize;

                        objBcStream.Position = totItemWrapSize;


                        // Continuing the example, the Int16 at offset 124 must be 99 or 100
                        // (dataLen - 1 or dataLen).
                        padSize = objBcBinReader.ReadInt16();
                        if (padSize != (dataLen - 1) && padSize != dataLen)
                        {
                            
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }


                        nEntry = mBCentryoffset + 2;
                        // Rounds nEntry + 16 up to a multiple of 64. Example: nEntry 126 gives
                        // 142, which needs 3 units of 64 (192), so crcOffset is 176.
                        nBcmEntries = ((nEntry + 2 + 14) / 64) + (((nEntry + 2 + 14) % 64) == 0 ? 0 : 1);
                        crcOffset = (nBcmEntries * 64) - 16;
                        // If crcOffset lies beyond the window, the next read throws
                        // EndOfStreamException; the catch below then drops the marker.
                        objBcStream.Position = crcOffset;

                        nBcmPageOffset = objBcBinReader.ReadInt16();
                        // The Int16 at crcOffset must point back to nEntry; in the example, 126
                        // must be stored at offset 176.
                        if (nBcmPageOffset != (nEntry))
                        {
                            
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }

                        objBcStream.Position = crcOffset + 8;
                        // The 64-bit value 8 bytes after crcOffset becomes the block id used as
                        // the dictionary key (offset 184 in the example).
                        long nQChkBCBlockNID = objBcBinReader.ReadInt64();
                        

                        // Reads itemCount (the stored count + 2) Int16 values from dataLen + 2
                        // onward. In the example these span 102..125, so the last one is the
                        // padSize field at 124, which already satisfies the bound.
                        objBcStream.Position = (dataLen +2);
                        bCorrupt = false;

                        for (k = 0; k < itemCount; k++)
                        {
                            lQBCBlockOffset = objBcBinReader.ReadInt16();
                            // Each offset must lie between 0 and dataLen; one value outside that
                            // range rejects the whole marker.
                            if (lQBCBlockOffset < 0 || lQBCBlockOffset > dataLen)
                            {
                                bCorrupt = true;
                                break;
                            }
                        }


                        if (bCorrupt)
                        {
                            m_arrBCTabNormalMarkLst.RemoveAt(i);
                            continue;
                        }

                        // The item records the window start, not the marker, as FileOffset, and
                        // the validated nEntry value as its size.
                        newItem = new GenericItem();
                        newItem.FileOffset = (long)m_arrBCTabNormalMarkLst[i] - 2;
                        newItem.Id = nQChkBCBlockNID;
                        newItem.itemType = BlockType.BCNorType;
                        newItem.size = (int)nBcmPageOffset;
                        // A block id seen before does not replace the first entry. The new item is
                        // compared with the children already attached, and is appended as another
                        // child unless one of them has the same FileOffset and size.
                        if (m_genericItemsDictList.TryGetValue(nQChkBCBlockNID, out existingItem))
                        {
                            bool dul = false;
                            if (existingItem.ChildNodes != null)
                                foreach (GenericItem item in existingItem.ChildNodes)
                                {
                                    if (item.FileOffset == newItem.FileOffset && item.size == newItem.size)
                                    {
                                        dul = true;
                                        break;
                                    }
                                }
                            if (!dul)
                            {
                                if (existingItem.ChildNodes == null)
                                    existingItem.ChildNodes = new ArrayList();
                                existingItem.ChildNodes.Add(newItem);
                            }
                        }
                        else
                            m_genericItemsDictList.Add(newItem.Id, newItem);
                    }
                    catch (Exception)
                    {
                        // Any read or cast failure for this marker removes it and moves on to the
                        // next lower index.
                        m_arrBCTabNormalMarkLst.RemoveAt(i);
                    }
                }

                finalBVSize = m_arrBCTabNormalMarkLst.Count;
                // Rejected count = markers before the loop minus markers left after it.
                m_objLogFile.Info("validateNormalBC : Normal BC markers verified successfully; Initial Count = " + BCNTabBVSize.ToString() + " Final Count = " + finalBVSize.ToString() + " Rejected Node = " + (BCNTabBVSize - finalBVSize).ToString());
            }
            catch (Exception e)
            {
                // Reached only for failures outside the per-marker try, such as in the log call
                // above; the list may then be partly pruned.
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool validatePMapNode()
        {
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool validateAMapNode()
        {
            return true;
        }

        /// <summary>
        /// Thread procedure that runs the same descriptor-page checks as validateDescNode, using
        /// the FileStream passed in the threadParam. It also adds up to 10 units to the shared
        /// progress counter. arg.doneEvent is set when it is stopped, when it catches an outer
        /// failure and when it finishes, so the thread waiting on it is released.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void validateDescNodeThread(object param)
        {
            int itemCount = 0;    // Item Count : Read 1 Byte
            int maxCount = 0;     // Expected 0x0F : Read 1 Byte
            int entrySize = 0;      // Expected 0x20 : Read 1 Byte
            int level = -1;    // Expected 00   : Read 1 Byte (for level)
            int padding = 0;  // Expected ZERO Read 4 Bytes
            int nodeCRC = 0;    // ID Reference  : BTreeDescIntMidNode - Read 4 Bytes

            int doneItems = 0;
            int totItems = 0;
            int temp;
            int percent = 0;

            // param must be a threadParam, or the cast throws before the try block below.
            threadParam arg = (threadParam)param;
            FileStream objFileStream = arg.fstream;
            
            // All reads in this thread go through this reader over arg.fstream, not through
            // m_BinaryReader over m_fileStream, which validateDescNode uses.
            BinaryReader objBinReader = new BinaryReader(objFileStream);
            try
            {
                // Initial count, kept for the rejected-node log line.
                totItems = m_arrDescMarkLst.Count;


                /// Reading each DESC Node
                for (int i = m_arrDescMarkLst.Count - 1; i >= 0; i--)
                {
                    // Sets the event before returning so that a stop does not leave the waiting
                    // thread blocked.
                    if (m_StopFlag == true)
                    {
                        arg.doneEvent.Set();
                        return;
                    }
                    try
                    {
                        // The page spans marker - 496 to marker + 16 (512 bytes), so both ends
                        // must lie inside the file.
                        if (((long)m_arrDescMarkLst[i] - 496) < 0 || ((long)m_arrDescMarkLst[i] + 16) > objFileStream.Length)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        itemCount = 0;    // Item Count : Read 1 Byte
                        maxCount = 0;     // Expected 0x0F : Read 1 Byte
                        entrySize = 0;      // Expected 0x20 : Read 1 Byte
                        level = -1;    // Expected 00   : Read 1 Byte (for level)
                        padding = 0;  // Expected ZERO Read 4 Bytes
                        nodeCRC = 0;    // ID Reference  : BTreeDescIntMidNode - Read 4 Bytes

                        /// Go to this position [ Go Back to itemcount 0x0F ]
                        objFileStream.Position = ((long)m_arrDescMarkLst[i] - 8);
                        /// read item count
                        itemCount = objBinReader.ReadByte();
                        // The header sits 8 bytes before the marker. An item count of 0 through 15
                        // is accepted here; unlike the index pages, an empty page passes this
                        // check.
                        if (itemCount < 0 || itemCount > 0x0F)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        maxCount = objBinReader.ReadByte();
                        // The maximum count must be exactly 0x0F. With 0x20-byte entries, 15 × 32
                        // = 480 bytes fit before the header at page offset 488.
                        if (maxCount != 0x0F)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        /// read Maximum Index NodeCount as 32
                        entrySize = objBinReader.ReadByte();
                        // The entry size must be 0x20 (32 bytes).
                        if (entrySize != 0x20)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        /// read intermediate/leaf BT 1st=leaf 2nd=mid
                        level = objBinReader.ReadByte();
                        // Only level 0 pages are kept; any other level rejects the marker.
                        if (level != 0x00)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        /// Fill up Zero32-DWORD
                        padding = objBinReader.ReadInt32();
                        // The four bytes after the level must all be zero.
                        if (padding != 0)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        // Read ID2 / ID
                        objFileStream.Position = (long)m_arrDescMarkLst[i] + 4;
                        // The Int32 at marker + 4 is stored as the node's NodeCRC without being
                        // compared against anything.
                        nodeCRC = objBinReader.ReadInt32();

                        // The node describes the whole 512-byte page that starts 496 bytes before
                        // the marker.
                        BtreeDescNode tempDescNode = new BtreeDescNode();
                        objFileStream.Position = ((long)m_arrDescMarkLst[i] - 496);
                        tempDescNode.FileOffset = objFileStream.Position;
                        tempDescNode.Level = level;
                        tempDescNode.ItemCount = itemCount;
                        tempDescNode.NodeCRC = nodeCRC;
                        tempDescNode.Childs = new ArrayList();
                        tempDescNode.Data = objBinReader.ReadBytes(512);
                        // ReadBytes(512) left the stream at the page end, so the position is set
                        // back to the page start before readDescLeafNode reads the entries.
                        objFileStream.Position = ((long)m_arrDescMarkLst[i] - 496);
                        readDescLeafNode(m_uniqueDescDictList, tempDescNode, objBinReader, objFileStream);
                    }
                    catch (Exception)
                    {
                        // Any failure while reading this page removes its marker.
                        m_arrDescMarkLst.RemoveAt(i);
                        continue;
                    }

                    // Reached only when entry i was kept, so Count is at least i + 1 and never
                    // zero. Example: with 100 markers left and i = 49, temp = (51 × 8) / 100 = 4;
                    // only the increase over the last value is added, for at most 8 in total.
                    temp = (((m_arrDescMarkLst.Count - i) * 8) / m_arrDescMarkLst.Count);
                    if (temp > percent)
                    {
                        // The counter is shared with the index thread, so the add and the callback
                        // run under lock(this); the callback is skipped when it has no subscriber.
                        lock (this)
                        {
                            m_iThreadProgressBar += temp - percent;
                            if (m_UnicodeItemFound != null)
                                m_UnicodeItemFound(m_iThreadProgressBar, 0);
                        }
                        percent = temp;
                    }
                }
                // Count of markers that survived, used for the rejected-node figure.
                doneItems = m_arrDescMarkLst.Count;
                m_objLogFile.Info("validateDescNode : Desc nodes validated successfully; Initial Count = " + totItems.ToString() + " Final Count = " + doneItems.ToString() + " Rejected Node = " + (totItems - doneItems).ToString());

                // The folder and message id lists are replaced, not appended to, each time this
                // pass runs.
                m_allFolderIDList = new ArrayList();
                m_allMessageList = new ArrayList();
                int type = 0;

                LeafNodeDictionary<long, long> fList = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> mList = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> folderList = new LeafNodeDictionary<long, long>();

                foreach (KeyValuePair<long, BTreeDescLeafNode> item1 in m_uniqueDescDictList)
                {
                    // The low 5 bits of the key pick its type. Example: a key of 0x24 gives 0x24 &
                    // 0x1f = 4.
                    type = (int)(item1.Key & 0x1f);
                    switch (type)
                    {
                        case (int)BType.NID_FOLDER:
                            // fList keeps a folder id from being added twice to m_allFolderIDList.
                            if (!fList.ContainsKey(item1.Key))
                            {
                                m_allFolderIDList.Add(item1.Key);
                                fList.Add(item1.Key, item1.Key);
                                // Parent ids within [290, 2097188) are queued, and only if not yet
                                // seen as a folder; this check covers folders already visited, and
                                // the second pass catches folders that come later.
                                if (item1.Value.ParentID >= 290 && item1.Value.ParentID < 2097188)
                                    if (!folderList.ContainsKey(item1.Value.ParentID) && !fList.ContainsKey(item1.Value.ParentID))
                                        folderList.Add(item1.Value.ParentID, item1.Value.ParentID);
                            }
                            break;
                        case (int)BType.NID_MESSAGE:
                            // mList keeps message ids unique in m_allMessageList; a message's
                            // parent is queued without checking fList.
                            if (!mList.ContainsKey(item1.Key))
                            {
                                m_allMessageList.Add(item1.Key);
                                mList.Add(item1.Key, item1.Key);
                                if (item1.Value.ParentID >= 290 && item1.Value.ParentID < 2097188)
                                    if (!folderList.ContainsKey(item1.Value.ParentID))
                                        folderList.Add(item1.Value.ParentID, item1.Value.ParentID);
                            }
                            break;
                    }
                }
                // Adds queued parents that never appeared as folder keys, but only those whose low
                // 5 bits equal NID_NORMAL_FOLDER.
                foreach (KeyValuePair<long, long> item in folderList)
                {
                    type = (int)(item.Key & 0x1f);
                    if ((int)BType.NID_NORMAL_FOLDER == type && !fList.ContainsKey(item.Key))
                    {
                        fList.Add(item.Key, item.Key);
                        m_allFolderIDList.Add(item.Key);
                    }
                }
                lock (this)
                {
                    // The final 2 units added here, together with the loop's maximum of 8, bring
                    // this thread's share to 10.
                    m_iThreadProgressBar += 2;
                    // Checked as in the loop: with no ItemFound subscriber the delegate is null.
                    if (m_UnicodeItemFound != null)
                        m_UnicodeItemFound(m_iThreadProgressBar, 0);
                }

                // The dictionaries are local, so clearing them only releases entries early.
                fList.Clear();
                mList.Clear();
                folderList.Clear();

            }
            catch (Exception e)
            {
                // Logs the failure and still sets the event so the waiting thread is released.
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                arg.doneEvent.Set();
                return;
            }
            // Normal completion signal.
            arg.doneEvent.Set();
        }

        /// <summary>
        /// Single-threaded form of the descriptor check. It reads through m_fileStream and
        /// m_BinaryReader, reports no progress, returns false when stopped or on an outer failure,
        /// and adds every queued parent id, whatever its type bits, to the folder list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool validateDescNode()
        {
            int itemCount = 0;    // Item Count : Read 1 Byte
            int maxCount = 0;     // Expected 0x0F : Read 1 Byte
            int entrySize = 0;      // Expected 0x20 : Read 1 Byte
            int level = -1;    // Expected 00   : Read 1 Byte (for level)
            int padding = 0;  // Expected ZERO Read 4 Bytes
            int nodeCRC = 0;    // ID Reference  : BTreeDescIntMidNode - Read 4 Bytes

            int doneItems = 0;
            int totItems = 0;

            try
            {
                totItems = m_arrDescMarkLst.Count;


                /// Reading each DESC Node
                for (int i = m_arrDescMarkLst.Count - 1; i >= 0; i--)
                {
                    // Returning here leaves markers with lower indices unchecked but still in the
                    // list.
                    if (m_StopFlag == true)
                        return false;
                    try
                    {
                        // The page from marker - 496 to marker + 16 must fit inside m_fileStream.
                        if (((long)m_arrDescMarkLst[i] - 496) < 0 || ((long)m_arrDescMarkLst[i] + 16) > m_fileStream.Length)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        itemCount = 0;    // Item Count : Read 1 Byte
                        maxCount = 0;     // Expected 0x0F : Read 1 Byte
                        entrySize = 0;      // Expected 0x20 : Read 1 Byte
                        level = -1;    // Expected 00   : Read 1 Byte (for level)
                        padding = 0;  // Expected ZERO Read 4 Bytes
                        nodeCRC = 0;    // ID Reference  : BTreeDescIntMidNode - Read 4 Bytes

                        /// Go to this position [ Go Back to itemcount 0x0F ]
                        m_fileStream.Position = ((long)m_arrDescMarkLst[i] - 8);
                        /// read item count
                        itemCount = m_BinaryReader.ReadByte();
                        // Header rules match the thread version: count 0..15, then 0x0F, 0x20,
                        // level 0 and a zero DWORD.
                        if (itemCount < 0 || itemCount > 0x0F)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }
                        maxCount = m_BinaryReader.ReadByte();
                        if (maxCount != 0x0F)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        /// read Maximum Index NodeCount as 32
                        entrySize = m_BinaryReader.ReadByte();
                        if (entrySize != 0x20)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        /// read intermediate/leaf BT 1st=leaf 2nd=mid
                        level = m_BinaryReader.ReadByte();
                        // Only level 0 pages are passed on to readDescLeafNode.
                        if (level != 0x00)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        /// Fill up Zero32-DWORD
                        padding = m_BinaryReader.ReadInt32();
                        if (padding != 0)
                        {
                            m_arrDescMarkLst.RemoveAt(i);
                            continue;
                        }

                        // Read ID2 / ID
                        m_fileStream.Position = (long)m_arrDescMarkLst[i] + 4;
                        // The Int32 at marker + 4 is kept as NodeCRC.
                        nodeCRC = m_BinaryReader.ReadInt32();

                        BtreeDescNode tempDescNode = new BtreeDescNode();
                        m_fileStream.Position = ((long)m_arrDescMarkLst[i] - 496);
                        tempDescNode.FileOffset = m_fileStream.Position;
                        tempDescNode.Level = level;
                        tempDescNode.ItemCount = itemCount;
                        tempDescNode.NodeCRC = nodeCRC;
                        tempDescNode.Childs = new ArrayList();
                        tempDescNode.Data = m_BinaryReader.ReadBytes(512);
                        // Rewinds to the page start after the 512-byte copy so that
                        // readDescLeafNode sees the entries from the beginning.
                        m_fileStream.Position = ((long)m_arrDescMarkLst[i] - 496);
                        readDescLeafNode(m_uniqueDescDictList, tempDescNode, m_BinaryReader, m_fileStream);
                    }
                    catch (Exception)
                    {
                        // A failure for one marker removes only that marker.
                        m_arrDescMarkLst.RemoveAt(i);
                    }
                }
                doneItems = m_arrDescMarkLst.Count;
                m_objLogFile.Info("validateDescNode : Desc nodes validated successfully; Initial Count = " + totItems.ToString() + " Final Count = " + doneItems.ToString() + " Rejected Node = " + (totItems - doneItems).ToString());

                // Builds the folder and message id lists from the keys readDescLeafNode collected.
                m_allFolderIDList = new ArrayList();
                m_allMessageList = new ArrayList();
                int type = 0;

                LeafNodeDictionary<long, long> fList = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> mList = new LeafNodeDictionary<long, long>();
                LeafNodeDictionary<long, long> folderList = new LeafNodeDictionary<long, long>();

                foreach (KeyValuePair<long, BTreeDescLeafNode> item1 in m_uniqueDescDictList)
                {
                    // The type comes from the low 5 bits of the key.
                    type = (int)(item1.Key & 0x1f);
                    switch (type)
                    {
                        case (int)BType.NID_FOLDER:
                            if (!fList.ContainsKey(item1.Key))
                            {
                                m_allFolderIDList.Add(item1.Key);
                                fList.Add(item1.Key, item1.Key);
                                // Parents within [290, 2097188) that are not already known folders
                                // are queued for the second pass.
                                if (item1.Value.ParentID >= 290 && item1.Value.ParentID < 2097188)
                                    if (!folderList.ContainsKey(item1.Value.ParentID) && !fList.ContainsKey(item1.Value.ParentID))
                                        folderList.Add(item1.Value.ParentID, item1.Value.ParentID);
                            }
                            break;
                        case (int)BType.NID_MESSAGE:
                            if (!mList.ContainsKey(item1.Key))
                            {
                                m_allMessageList.Add(item1.Key);
                                mList.Add(item1.Key, item1.Key);
                                // A message's parent in the same range is queued even if it is
                                // already a folder; the second pass skips it then.
                                if (item1.Value.ParentID >= 290 && item1.Value.ParentID < 2097188)
                                    if (!folderList.ContainsKey(item1.Value.ParentID))
                                        folderList.Add(item1.Value.ParentID, item1.Value.ParentID);
                            }
                            break;
                    }
                }
                // Unlike the thread version, every queued parent not yet in fList becomes a folder
                // id, with no check of its type bits.
                foreach (KeyValuePair<long, long> item in folderList)
                {
                    if (!fList.ContainsKey(item.Key))
                    {
                        fList.Add(item.Key, item.Key);
                        m_allFolderIDList.Add(item.Key);
                    }
                }

                // Releases the local dictionaries.
                fList.Clear();
                mList.Clear();
                folderList.Clear();

            }
            catch (Exception e)
            {
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks for a 4-byte marker value, followed 8 bytes later by a 64-bit value, in the first
        /// 256000 bytes of the file. It returns true if the marker is at the default offset 17904.
        /// Otherwise it sets m_lngOffsetDiff to the distance between the match it finds and 17904.
        /// readIndexLeafNode adds this distance to each index entry offset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool getCorrectOffset64Bit()
        {
            const int KDefaultHeaderOffset = 17904;

            byte[] rbuff;   // 256 Kb
            long specificoffset = KDefaultHeaderOffset;
            UInt32 nValue;
            UInt64 bidvalue;
            int i;
            System.IO.Stream objBuffStream = null;
            System.IO.BinaryReader objBuffBinaryReader = null;

            try
            {
                // Moves the shared reader to the file start; whoever reads m_BinaryReader next
                // must set its own position.
                m_BinaryReader.BaseStream.Position = 0;
                // For a file shorter than 256000 bytes, the buffer holds only the bytes the file
                // has.
                rbuff = m_BinaryReader.ReadBytes(256000); /* 256Kb */
                objBuffStream = new MemoryStream(rbuff);
                objBuffBinaryReader = new BinaryReader(objBuffStream);

                // If the buffer is shorter than 17908 bytes, ReadUInt32 throws, and the catch
                // below returns false.
                objBuffStream.Seek(specificoffset, SeekOrigin.Begin);
                nValue = objBuffBinaryReader.ReadUInt32();
                // Match at the default offset: the method returns true and leaves m_lngOffsetDiff
                // as it was.
                if (nValue == 0x00008484)
                {
                    return true;
                }

                // The bound keeps 16 bytes after i inside the buffer, enough for the 4-byte value,
                // the 4 skipped bytes and the 8-byte value.
                for (i = 0; i < (objBuffStream.Length - 16); i++)
                {
                    objBuffStream.Seek(i, SeekOrigin.Begin);
                    nValue = objBuffBinaryReader.ReadUInt32();
                    if (nValue == 0x00008484)
                    {
                        // Skips 4 bytes, so the 64-bit value is read at i + 8.
                        objBuffStream.Seek(4, SeekOrigin.Current);
                        bidvalue = objBuffBinaryReader.ReadUInt64();
                        // Both branches do the same thing; a hit at exactly 17904 falls through,
                        // but that offset was already handled above.
                        if ((i < specificoffset) && (bidvalue == 0x00004400))
                        {
                            // Example: a match at 17392 gives m_lngOffsetDiff = 17392 - 17904 =
                            // -512, so every index offset is moved back 512 bytes.
                            m_lngOffsetDiff = i - specificoffset;
                            break;
                        }
                        else if ((i > specificoffset) && (bidvalue == 0x00004400))
                        {
                            m_lngOffsetDiff = i - specificoffset;
                            break;
                        }
                    }
                }
                // True after a break, or if the last 4-byte value read by the scan happened to
                // equal the marker.
                if (nValue == 0x00008484)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                return false;
            }

            // No match was found, so m_lngOffsetDiff is unchanged.
            return false;
        }

        /// <summary>
        /// Reads up to p_INode.ItemCount 24-byte entries (8-byte id, 8-byte offset, 2-byte size, 2
        /// unknown bytes, 4-byte table offset), starting at the current stream position. The caller
        /// sets that position to the page start. Entries that pass the range checks and
        /// validatePageTrailer are added to p_DictionaryList by id; further distinct entries with
        /// an id already present become its children.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool readIndexLeafNode(LeafNodeDictionary<long, BTreeIndexLeafNode> p_DictionaryList, BTreeIndexNode p_INode, System.IO.BinaryReader p_binReader, System.IO.FileStream p_fileStrm)
        {
            // Rejects null arguments and any item count outside 0..20; the stream is not read in
            // that case.
            if (p_DictionaryList == null || p_binReader == null || p_fileStrm == null || p_INode.ItemCount < 0 || p_INode.ItemCount > 20)
            {
                m_objLogFile.Fatal("readIndexLeafNode : Some objects are uninitialized");
                return false;
            }

            /// max 20 items possible in a page
            try
            {
                // Each pass reads exactly 24 bytes, so entry n starts at page start + 24n whether
                // or not it is kept.
                for (int loop = 0; loop < 20 && loop < p_INode.ItemCount; loop++)
                {
                    BTreeIndexLeafNode newNodeTemp = new BTreeIndexLeafNode();
                    // The position is recorded before the fields are read, so FileOffset marks the
                    // start of the entry.
                    newNodeTemp.FileOffset = p_fileStrm.Position;
                    newNodeTemp.Id = p_binReader.ReadInt64();
                    // The offset read from the file is shifted by the difference found by
                    // getCorrectOffset64Bit.
                    newNodeTemp.Offset = p_binReader.ReadInt64() + m_lngOffsetDiff;
                    newNodeTemp.Size = p_binReader.ReadInt16();
                    newNodeTemp.Unknown = p_binReader.ReadInt16();
                    newNodeTemp.AllocTableOffset = p_binReader.ReadInt32();
                    newNodeTemp.ChildNodes = null;

                    // An entry is kept only if its shifted offset is in [18432, m_fileSize), its
                    // id is at least 4 and its size is in [4, 8192].
                    if (newNodeTemp.Offset < m_fileSize && newNodeTemp.Id >= 4 && newNodeTemp.Offset >= 18432 && newNodeTemp.Size >= 4/*valid node*/ && newNodeTemp.Size <= 8192)
                    {
                        BTreeIndexLeafNode lstNode;
                        // An id already present does not replace the stored node; the new entry is
                        // compared with it and with its children.
                        if (p_DictionaryList.TryGetValue(newNodeTemp.Id, out lstNode))
                        {
                            bool bDul = false;
                            // Same offset and size as the stored node counts as an exact duplicate
                            // and is dropped.
                            if (lstNode.Offset == newNodeTemp.Offset && lstNode.Size == newNodeTemp.Size)
                            {/// Duplicate Node exactly Same
                                bDul = true;
                            }

                            /// check in its child nodes
                            if (!bDul && lstNode.ChildNodes != null)
                            {
                                // A child with the same offset and size also marks the entry as a
                                // duplicate.
                                foreach (BTreeIndexLeafNode item in lstNode.ChildNodes)
                                {
                                    if (item.Offset == newNodeTemp.Offset && item.Size == newNodeTemp.Size)
                                    {/// Duplicate Node exactly Same
                                        bDul = true;
                                        break;
                                    }
                                }
                            }
                            if (!bDul)
                            {
                                if (lstNode.ChildNodes == null)
                                    lstNode.ChildNodes = new ArrayList();
                                // A new distinct entry is attached as a child only if
                                // validatePageTrailer accepts it.
                                if (validatePageTrailer(newNodeTemp))
                                    lstNode.ChildNodes.Add(newNodeTemp);
                            }
                        }
                        else
                        {
                            // A first-seen id enters the dictionary only if its trailer validates.
                            if (validatePageTrailer(newNodeTemp))
                                p_DictionaryList.Add(newNodeTemp.Id, newNodeTemp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Returns false on a read failure; entries added before the failure stay in the
                // dictionary.
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Thread procedure that computes the offset correction, then checks each index marker's
        /// 512-byte page header and passes pages that pass to readIndexLeafNode. It adds up to 10
        /// units to the shared progress counter and sets arg.doneEvent when it is stopped, when it
        /// catches an outer failure and when it finishes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void validateIndexNodeThread(object param)
        {
            int itemCount = 0;    // Item Count : Read 1 Byte
            int maxCount = 0;     // Expected 0x14 : Read 1 Byte
            int entrySize = 0;      // Expected 0x18 : Read 1 Byte
            int level = -1;    // Expected 00   : BTIntMidNode - Read 1 Byte
            int padding = 0;  // Expected ZERO Read 4 Bytes
            int nodeCRC = 0;    // ID Reference  : BTreeDescIntMidNode - Read 4 Bytes

            int doneItems = 0;
            int totItems = 0;

            int temp;
            int percent = 0;

            threadParam arg = (threadParam)param;
            FileStream objFileStream = arg.fstream;

            BinaryReader objBinReader = new BinaryReader(objFileStream);
            try
            {
                totItems = m_arrIndexMarkLst.Count;
                // m_lngOffsetDiff is cleared first so that a failed search leaves no correction
                // from an earlier run.
                m_lngOffsetDiff = 0;
                if (false == getCorrectOffset64Bit())
                {
                    m_lngOffsetDiff = 0;
                }

                /// Reading each Index Node
                for (int i = m_arrIndexMarkLst.Count - 1; i >= 0; i--)
                {
                    // Sets the event before returning so that the waiting thread is not left
                    // blocked.
                    if (m_StopFlag == true)
                    {
                        arg.doneEvent.Set();
                        return;
                    }
                    try
                    {
                        // The page from marker - 496 to marker + 16 must fit inside the thread's
                        // file stream.
                        if (((long)m_arrIndexMarkLst[i] - 496) < 0 || ((long)m_arrIndexMarkLst[i] + 16) > objFileStream.Length)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }

                        itemCount = 0;    // Item Count : Read 1 Byte
                        maxCount = 0;     // Expected 0x14 : Read 1 Byte
                        entrySize = 0;      // Expected 0x18 : Read 1 Byte
                        level = -1;    // Expected 00   : BTIntMidNode - Read 1 Byte (for level)
                        padding = 0;  // Expected ZERO Read 4 Bytes
                        nodeCRC = 0;    // ID Reference  : BTIntMidNode - Read 4 Bytes


                        /// Go to this position [ Go Back to itemcount 0x14 ]
                        objFileStream.Position = ((long)m_arrIndexMarkLst[i] - 8);
                        /// read item count
                        itemCount = objBinReader.ReadByte();
                        // Index pages must hold 1 to 20 items; an empty page is rejected here,
                        // unlike descriptor pages.
                        if (itemCount <= 0 || itemCount > 20)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }
                        maxCount = objBinReader.ReadByte();
                        // The maximum count must be 0x14 (20).
                        if (maxCount != 0x14)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }

                        /// read Maximum Index NodeCount as 18 since NDB is new format
                        entrySize = objBinReader.ReadByte();
                        // The entry size must be 0x18 (24), the number of bytes readIndexLeafNode
                        // reads per entry; 20 × 24 = 480 bytes fit before the header at page
                        // offset 488.
                        if (entrySize != 0x18)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }

                        /// read intermediate/leaf BT 1st=leaf 2nd=mid
                        level = objBinReader.ReadByte();
                        // Only level 0 pages are read as leaf entries.
                        if (level != 0x00)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }

                        /// Fill up Zero32-DWORD
                        padding = objBinReader.ReadInt32();
                        if (padding != 0)
                        {
                            m_arrIndexMarkLst.RemoveAt(i);
                            continue;
                        }
                        // The Int32 at marker + 4 is stored as NodeCRC.
                        objFileStream.Position = (long)m_arrIndexMarkLst[i] + 4;
                        nodeCRC = objBinReader.ReadInt32();

                        // Like the descriptor node, this covers the 512-byte page that starts 496
                        // bytes before the marker.
                        BTreeIndexNode tempIndexNode = new BTreeIndexNode();
                        objFileStream.Position = ((long)m_arrIndexMarkLst[i] - 496);
                        tempIndexNode.FileOffset = objFileStream.Position;
                        tempIndexNode.Level = level;
                        tempIndexNode.ItemCount = itemCount;
                        tempIndexNode.NodeCRC = nodeCRC;
                        tempIndexNode.Childs = new ArrayList();
                        tempIndexNode.Data = objBinReader.ReadBytes(512);
                        // Rewinds after the 512-byte copy so that readIndexLeafNode starts at the
                        // first entry.
                        objFileStream.Position = ((long)m_arrIndexMarkLst[i] - 496);
                        // The returned flag is not checked; the marker stays in the list even if
                        // reading the entries failed partway.
                        readIndexLeafNode(m_uniqueIndexDictList, tempIndexNode, objBinReader, objFileStream);
                    }
                    catch (Exception)
                    {
                        // Any exception for this page removes its marker.
                        m_arrIndexMarkLst.RemoveAt(i);
                        continue;
                    }

                    // Same delta scheme as the descriptor thread, scaled to 10. Example: 40
                    // markers left and i = 19 give (21 × 10) / 40 = 5.
                    temp = (((m_arrIndexMarkLst.Count - i) * 10) / m_arrIndexMarkLst.Count);
                    if (temp > percent)
                    {
                        lock (this)
                        {
                            m_iThreadProgressBar += temp - percent;
                            if (m_UnicodeItemFound != null)
                                m_UnicodeItemFound(m_iThreadProgressBar, 0);
                        }
                        percent = temp;
                    }
                }
                // Surviving marker count for the log line.
                doneItems = m_arrIndexMarkLst.Count;
                m_objLogFile.Info("validateIndexNode : Index nodes validated successfully; Initial Count = " + totItems.ToString() + " Final Count = " + doneItems.ToString() + " Rejected Node = " + (totItems - doneItems).ToString());
            }
            catch (Exception e)
            {
                // Logs the failure and sets the event so the waiting thread is released.
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                arg.doneEvent.Set();
                return;
            }
            // Normal completion signal.
            arg.doneEvent.Set();
        }
    }
}
