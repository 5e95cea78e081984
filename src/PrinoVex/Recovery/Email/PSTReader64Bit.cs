/*
 * Locates and decodes structures of a 64-bit PST file that are reached through block ids. Ids are
 * looked up in the shared static m_uniqueIndexDictList, which gives each block's file offset and
 * size. The methods then seek the shared m_fileStream and read through m_BinaryReader, so most
 * reads start with their own seek. One- and two-level block lists are walked to collect data
 * blocks, which decryptNodePage or decryptNodePageSimple decodes for the page and mapping parsers
 * or joins into subnode data. Subnode blocks fill the SLNodes and SINodes lists, and a
 * table-context heap becomes a DataTable; failures mostly return false and caught exceptions are
 * logged.
 */
using System;
using System.Data;
using System.IO;
using System.Collections;
using System.Text;
using log4net;


namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader64Bit : PSTReaderManager
    {
        #region methods

        /// <summary>
        /// Joins the data blocks behind childNode.DescID into one byte array and stores it in
        /// p_contTblObj.ListDNodesItemsData under childNode.Id. The value getEncryptionType reports
        /// for the node chooses the path. For NDB_CRYPT_PERMUTE the node lists intermediate blocks,
        /// for NDB_CRYPT_CYCLIC it lists data blocks, and for 7 it is itself the single data block.
        /// The three stages below hand over to one another through xNodesList and cNodesList.
        /// Returns false when a level cannot be fully resolved; a missing node or a caught
        /// exception still returns true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool readLTPDirectData(int p_iEncryption, ref MessageItem p_contTblObj, SubnodeLeafEntry childNode)
        {
            BTreeIndexLeafNode iNode;
            ArrayList cNodesList = null;
            ArrayList xNodesList = null;
            int entryCount = 0;
            int totalEntries = 0;
            uint iSize = 0;
            uint totalSizeA = 0;
            long blockId = 0;
            int dataEncrypted = 0;
            // A DescID of 0 or less, or an id absent from the shared index, skips all reading and
            // reaches the final return true with nothing added.
            if (childNode.DescID > 0 && PSTReaderManager.m_uniqueIndexDictList.TryGetValue(childNode.DescID, out iNode))
            {
                try
                {
                    // getEncryptionType fills dataEncrypted from iNode; if it cannot, nothing is
                    // read.
                    if (getEncryptionType(ref dataEncrypted, ref iNode) == false)
                    {
                        return false;
                    }
                    if (dataEncrypted == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_PERMUTE)
                    {
                        // Block-list header: two skipped bytes, a 16-bit entry count, then a
                        // 32-bit total size that becomes p_contTblObj.Size. The & 0xFFFF makes the
                        // count unsigned, so a raw 0xFFFF read as -1 becomes 65535.
                        m_fileStream.Seek(iNode.Offset, SeekOrigin.Begin);
                        m_BinaryReader.ReadInt16(); //ignore it.
                        entryCount = m_BinaryReader.ReadInt16() & 0xFFFF;
                        iSize = m_BinaryReader.ReadUInt32();
                        p_contTblObj.Size = (int)iSize;
                        xNodesList = new ArrayList();

                        // Block ids start right after the 8-byte header.
                        m_fileStream.Seek(iNode.Offset + 8, SeekOrigin.Begin);
                        // Each id is 8 bytes; the position test stops the loop before a read that
                        // would reach the end of the file.
                        for (int x = 0; x < entryCount && (m_fileStream.Position + 8) < m_fileStream.Length; x++)
                        {
                            blockId = 0;
                            BTreeIndexLeafNode iNode1 = new BTreeIndexLeafNode();
                            blockId = m_BinaryReader.ReadInt64();
                            // Clearing bit 63 and bit 0 puts the stored id into the key form used
                            // by m_uniqueIndexDictList; for example, 0x25 becomes 0x24.
                            blockId &= 0x7FFFFFFFFFFFFFFE;
                            if (blockId > 0 && PSTReaderManager.m_uniqueIndexDictList.TryGetValue(blockId, out iNode1))
                            {
                                xNodesList.Add(iNode1);
                            }
                            else
                            {
                                // The first unresolved id ends the scan. The list then holds fewer
                                // than entryCount nodes, and the check below returns false.
                                break;
                            }
                        }

                        if (xNodesList != null && xNodesList.Count != entryCount)
                        {
                            return false;
                        }
                    }
                    // Entered either directly for a one-level list or after the two-level scan has
                    // filled xNodesList. In the one-level case the node itself is wrapped as the
                    // only intermediate block, so the loop reads data-block ids from it.
                    if (dataEncrypted == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_CYCLIC || xNodesList != null)
                    {
                        if (xNodesList == null)
                        {
                            xNodesList = new ArrayList();
                            xNodesList.Add(iNode);
                        }
                        cNodesList = new ArrayList();
                        totalEntries = 0;
                        totalSizeA = 0;
                        foreach (BTreeIndexLeafNode iNode1 in xNodesList)
                        {
                            m_fileStream.Seek(iNode1.Offset, SeekOrigin.Begin);
                            m_BinaryReader.ReadInt16(); //ignore it.
                            entryCount = m_BinaryReader.ReadInt16() & 0xFFFF;
                            iSize = m_BinaryReader.ReadUInt32();
                            // totalEntries adds up the child counts of every intermediate block. The check
                            // after the loop then compares it with the leaves actually resolved,
                            // so one unresolved leaf fails the whole read. totalSizeA is summed
                            // but never used afterwards.
                            totalEntries += entryCount;
                            totalSizeA += iSize;
                            // Child ids of each intermediate block follow its own 8-byte header.
                            m_fileStream.Seek(iNode1.Offset + 8, SeekOrigin.Begin);
                            for (int x = 0; x < entryCount && (m_fileStream.Position + 8) < m_fileStream.Length; x++)
                            {
                                blockId = 0;
                                BTreeIndexLeafNode iNode2 = new BTreeIndexLeafNode();
                                blockId = m_BinaryReader.ReadInt64();
                                blockId &= 0x7FFFFFFFFFFFFFFE;
                                if (blockId > 0 && PSTReaderManager.m_uniqueIndexDictList.TryGetValue(blockId, out iNode2))
                                {
                                    cNodesList.Add(iNode2);
                                }
                                else
                                {
                                    // The break leaves cNodesList shorter than totalEntries, which
                                    // fails the count check after the loop.
                                    m_objLogFile.Error("Direct data  not found ");
                                    break;
                                }
                            }
                        }

                        // For example, two intermediate blocks announcing 3 and 4 children need
                        // exactly 7 resolved data blocks; with 6 the read returns false.
                        if (cNodesList != null && cNodesList.Count != totalEntries)
                        {

                            return false;
                        }

                    }
                    // Runs for the single-block case 7, or after a list of data blocks was
                    // gathered above.
                    if (dataEncrypted == 7 || cNodesList != null)
                    {
                        // The decode mode comes from p_contTblObj.EnryptionType, not from the
                        // block type just used. The listed values pass through unchanged, and any
                        // other value is replaced by NDB_DECRYPT.
                        if (p_contTblObj.EnryptionType != 0 && p_contTblObj.EnryptionType != (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT && p_contTblObj.EnryptionType != 2 
                                && p_contTblObj.EnryptionType != 8 && p_contTblObj.EnryptionType != 9
                                && p_contTblObj.EnryptionType != 10)
                        {
                            dataEncrypted = (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT;
                        }
                        else
                        {
                            dataEncrypted = p_contTblObj.EnryptionType;
                        }
                        // In the single-block case the node itself is the only block to decode.
                        if (cNodesList == null)
                        {
                            cNodesList = new ArrayList();
                            cNodesList.Add(iNode);
                        }

                        // Sizes are summed first so the output array is allocated once. A block
                        // size below zero or larger than the file, or a sum above int.MaxValue,
                        // rejects the read before any allocation. For example, blocks of 8176 and
                        // 3000 bytes give an 11176-byte array.
                        long iListDataSize = 0;
                        foreach (BTreeIndexLeafNode iNode1 in cNodesList)
                        {
                            if (iNode1.Size < 0 || iNode1.Size > m_fileStream.Length)
                            {
                                return false;
                            }
                            iListDataSize += iNode1.Size;
                        }
                        if (iListDataSize > int.MaxValue)
                        {
                            return false;
                        }

                        // curStartPos is where the next decoded block is copied into
                        // iArrNodeListRawData.
                        int curStartPos = 0;
                        byte[] iArrNodeListRawData = new byte[iListDataSize];
                        byte[] blockData = new byte[0];
                        foreach (BTreeIndexLeafNode iNode1 in cNodesList)
                        {
                            // blockData is sized from the index entry, but decryptNodePageSimple
                            // takes it by ref and may replace it, so its length is checked again
                            // before copying.
                            blockData = new byte[iNode1.Size];
                            if (decryptNodePageSimple(dataEncrypted, iNode1, ref blockData) == false)
                            {
                                // A failed decode, or a block that would overflow the array, stops
                                // the copy. The array is still stored, with the bytes not yet
                                // filled left zero.
                                break;
                            }
                            if (blockData == null || blockData.Length > iArrNodeListRawData.Length - curStartPos)
                            {
                                break;
                            }
                            Array.Copy(blockData, 0, iArrNodeListRawData, curStartPos, blockData.Length);
                            curStartPos += blockData.Length;
                        }

                        // Keyed by childNode.Id, so later lookups by that subnode id find the
                        // joined bytes here.
                        MessageItem.ListDNodeItem iNodeItem = new MessageItem.ListDNodeItem();
                        iNodeItem.RawData = iArrNodeListRawData;
                        p_contTblObj.ListDNodesItemsData.Add(childNode.Id,iNodeItem);
                        
                    }
                    return true;

                }
                catch (Exception ex)
                {
                    // The sizes of the lists built so far are logged to show how far the walk got
                    // before the exception.
                    if (cNodesList != null)
                        m_objLogFile.Fatal("Index Nodes Count =  " + cNodesList.Count);
                    if (xNodesList != null)
                        m_objLogFile.Fatal("XBlock Nodes Count = " + xNodesList.Count);
                    m_objLogFile.Fatal(ex.Message);
                    m_objLogFile.Fatal(ex.StackTrace);
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a DataTable from a table node given by its desc and list ids. readDescBlock
        /// parses the main data into iContTblObj, and readListBlock adds subnode data into a fresh
        /// ListDNodesItemsData. read7CRows then extracts the row data, and
        /// Read7CRowsFromMessageItem puts the rows into p_dataTable. dataEncrypt is passed by ref
        /// from the first call to the second, so whatever readDescBlock leaves in it reaches
        /// readListBlock. Returns false on any failed stage or exception.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool readFolderTableContext(BTreeDescLeafNode p_TableNodeObj, ref DataTable p_dataTable)
        {
            BTreeIndexLeafNode iNode;
            BTreeIndexLeafNode iNode1;
            MessageItem iContTblObj;
            int dataEncrypt = 0;
            int iMailItemType = 0;
            long descID;
            long listID;
            // A caller may pass an existing table to be filled; null gets a new one.
            if (p_dataTable == null)
            {
                p_dataTable = new DataTable();
            }
            try
            {
                iMailItemType = 0;
                descID = p_TableNodeObj.DescID;
                listID = p_TableNodeObj.ListID;
                iContTblObj = new MessageItem();
                // The bounds test requires the node's bytes to lie wholly inside the file. A
                // missing or out-of-range desc node skips readDescBlock, but the method goes on to
                // the list and row stages.
                if (descID > 0 && PSTReaderManager.m_uniqueIndexDictList.TryGetValue(descID, out iNode) && iNode.Offset + iNode.Size <= m_fileStream.Length)
                {
                    if (readDescBlock(ref iMailItemType, ref dataEncrypt, ref iNode, ref iContTblObj) == false)
                    {
                        return false;
                    }
                }
                if (listID > 0 && PSTReaderManager.m_uniqueIndexDictList.TryGetValue(listID, out iNode1) && iNode1.Offset + iNode1.Size <= m_fileStream.Length)
                {
                    // Created before readListBlock so that the subnode entries it gathers have a
                    // dictionary to go into.
                    iContTblObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                    if (readListBlock(ref dataEncrypt, ref iNode1, ref iContTblObj) == false)
                    {
                        return false;
                    }
                }
                if (read7CRows(ref iContTblObj) == false)
                {
                    return false;
                }
                Read7CRowsFromMessageItem(ref iContTblObj, ref p_dataTable);
                // Drops the decoded pages after the rows have been copied into p_dataTable.
                iContTblObj.ByteArrPages = null;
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
        /// Decodes one table-context node, named by childNode.DescID, into a DataTable. It has one
        /// column per kept column descriptor, named by the hex property id, and one row per
        /// fixed-size row in the row matrix. Heap allocations are found through the page map at
        /// mapOffset, and values too large for a cell are followed into the heap. A row matrix kept
        /// in a subnode comes from readSubnodeData. When the node is missing or its header does not
        /// match, p_dataTable stays the empty table and true is returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool readTableContext(int p_iEncryption, SubnodeLeafEntry childNode, out DataTable p_dataTable)
        {
            int mapOffset;
            int signature;
            int refValue;
            byte[] byteArr = null;
            Stream iStream = null;
            BinaryReader iBinaryReader = null;
            p_dataTable = new DataTable();
            BTreeIndexLeafNode iNode;
            if (childNode.DescID > 0 && PSTReaderManager.m_uniqueIndexDictList.TryGetValue(childNode.DescID, out iNode))
            {
                byteArr = null;
                iStream = null;
                iBinaryReader = null;

                // Heap parsing below works on this decoded in-memory copy through its own reader,
                // so it does not move m_fileStream.
                if (decryptNodePageSimple(p_iEncryption, iNode, ref byteArr) == false)
                {
                    return false;
                }
                iStream = new MemoryStream(byteArr);
                iBinaryReader = new BinaryReader(iStream);
                // The first 8 bytes hold the map offset, the signature and the root reference, so
                // shorter data cannot be parsed.
                if (byteArr.Length < 8)
                    return false;
                iStream.Seek(0, SeekOrigin.Begin);
                // The two signature bytes are read as one little-endian 16-bit value: a 0xEC byte
                // followed by 0x7C gives 0x7CEC, which the test below requires. refValue is the
                // heap reference to the table header.
                mapOffset = iBinaryReader.ReadUInt16() & 0xFFFF;
                signature = iBinaryReader.ReadUInt16() & 0xFFFF;
                refValue = iBinaryReader.ReadInt32();
                int x = 0;
                if (mapOffset > 0 && mapOffset < 8192 && signature == 0x7CEC)
                {
                    //header start;
                    iStream.Seek(mapOffset, SeekOrigin.Begin);
                    int numElements = iBinaryReader.ReadInt16();
                    // The map must end within the first 8192 bytes. For example, mapOffset 0x1F00
                    // with 10 elements gives 7936 + 24 = 7960, which passes.
                    if (mapOffset + ((numElements + 2) * 2) > 8192)
                        return false;
                    int startOfElement = 0;
                    ArrayList rgibTable = new ArrayList();
                    // numElements + 2 values are read after the count. Lookups below treat
                    // rgibTable[k] and rgibTable[k+1] as the start and end of allocation k; for
                    // example, entries 20 and 64 give a 44-byte allocation.
                    for (x = 0; x < numElements + 2; x++)
                    {
                        startOfElement = iBinaryReader.ReadInt16();
                        rgibTable.Add(startOfElement);
                    }

                    int refType1 = 0;
                    int refVal1 = 0;

                    // readRefValue splits the reference into a type and an index; only type 0, a
                    // heap allocation, is followed.
                    readRefValue(refValue, ref refType1, ref refVal1);
                    int tag7C_startPos = 0;
                    int tag7C_endPos = 0;
                    int tag7C_Size = 0;

                    // If the reference cannot be resolved, tag7C_startPos stays 0 and the header
                    // is read from the start of the node bytes.
                    if (refType1 == 0x0 && refVal1 >= 0 && refVal1 + 1 < rgibTable.Count)
                    {
                        tag7C_startPos = (int)rgibTable[refVal1];
                        tag7C_endPos = (int)rgibTable[refVal1 + 1];
                    }

                    MessageItem._7CHeader_Or_TCINFO header = new MessageItem._7CHeader_Or_TCINFO();
                    iStream.Seek(tag7C_startPos, SeekOrigin.Begin);
                    header.Signature = iBinaryReader.ReadByte(); /* always 0x7C */
                    header.ColsCount = iBinaryReader.ReadByte(); /* equals the number of 16-byte entries in rgCols */
                    header.rgib = new Int16[4];
                    header.rgib[0] = iBinaryReader.ReadInt16(); /* provides start of the TCI_4b area(always 8) */
                    header.rgib[1] = iBinaryReader.ReadInt16(); /* provides start of the TCI_2b area(always 8 + 4 * TCI_4b) */
                    header.rgib[2] = iBinaryReader.ReadInt16(); /* provides start of the TCI_1b area(always 8 + 4 * TCI_4b + 2 * TCI_2b) */
                    header.rgib[3] = iBinaryReader.ReadInt16(); /* equals the total size of the TCROW_DATA structure(and therefore 8 + 4 * TCI_4b + 2 * TCI_2b + TCI_1b) */
                    // Of these three references, only Index2Offset_Or_HnidRows, the row matrix
                    // reference, is used below.
                    header.b5Offset_Or_HidRowIndex = iBinaryReader.ReadInt32();
                    header.Index2Offset_Or_HnidRows = iBinaryReader.ReadInt32();
                    header.unknown_Or_HidIndex = iBinaryReader.ReadInt32();
                    ArrayList _7CHeaderCols = new ArrayList();

                    // Each column descriptor is 8 bytes: property type, property id, offset within
                    // a row, size and a bit index read into CEB. Only columns whose offset is at
                    // or before rgib[2] are kept, so later columns get no DataTable column.
                    for (int j = 0; j < header.ColsCount; j++)
                    {
                        MessageItem._7CCol_Or_TCOLDESC col = new MessageItem._7CCol_Or_TCOLDESC();
                        col.RefType = iBinaryReader.ReadInt16();
                        col.ItemType = iBinaryReader.ReadInt16();
                        col.DataOffset = iBinaryReader.ReadInt16();
                        col.Size = iBinaryReader.ReadByte();
                        col.CEB = iBinaryReader.ReadByte();
                        if (col.DataOffset <= header.rgib[2])
                            _7CHeaderCols.Add(col);

                    }
                    int refType2 = 0;
                    int refVal2 = 0;
                    readRefValue(header.Index2Offset_Or_HnidRows, ref refType2, ref refVal2);
                    tag7C_startPos = 0;
                    tag7C_endPos = 0;
                    tag7C_Size = 0;
                    // A reference with its low five bits 0 is resolved through the page map.
                    // Otherwise tag7C_Size stays 0 and the subnode path below supplies the rows.
                    if ((header.Index2Offset_Or_HnidRows & 0x1F) == 0 && refVal2 >= 0 && refVal2 + 1 < rgibTable.Count)
                    {
                        tag7C_startPos = (int)rgibTable[refVal2];
                        tag7C_endPos = (int)rgibTable[refVal2 + 1];
                        tag7C_Size = tag7C_endPos - tag7C_startPos;
                    }
                    byte[] _7CRows = null;
                    iStream.Seek(tag7C_startPos, SeekOrigin.Begin);
                    _7CRows = iBinaryReader.ReadBytes(tag7C_Size);
                    // A heap range running past the end of the node bytes gives a short read and
                    // rejects the table.
                    if (_7CRows.Length != tag7C_Size && tag7C_Size > 0)
                        return false;
                    // A row matrix too large for the heap is kept in a subnode of the table: then
                    // HnidRows is that subnode's id (low five bits not 0) and not a heap id.
                    byte[] subnodeRows = (header.Index2Offset_Or_HnidRows & 0x1F) != 0
                        ? readSubnodeData(p_iEncryption, childNode.ListID, header.Index2Offset_Or_HnidRows) : null;
                    if (subnodeRows != null)
                    {
                        _7CRows = subnodeRows;
                        tag7C_Size = _7CRows.Length;
                    }
                    Stream iStreamData = null;
                    BinaryReader iBinaryReaderData = null;
                    iStreamData = new MemoryStream(_7CRows);
                    iBinaryReaderData = new BinaryReader(iStreamData);

                    // rgib[3] is the row size and the divisor below, so zero or negative is
                    // rejected. Integer division drops a trailing partial row: 130 bytes of
                    // 40-byte rows give 3 rows.
                    if (header.rgib[3] <= 0 || tag7C_Size < 0)
                        return false;
                    int numRows = tag7C_Size / header.rgib[3];
                    ArrayList tableRows = new ArrayList();

                    for (int currentRow = 0; currentRow < numRows; currentRow++)
                    {
                        ArrayList dataElements = new ArrayList();

                        foreach (MessageItem._7CCol_Or_TCOLDESC col in _7CHeaderCols)
                        {

                            // Each cell is read by absolute seek to the column offset plus row
                            // index times row size. For example, offset 12 in row 2 of 40-byte
                            // rows is byte 92.
                            iStreamData.Seek(col.DataOffset + (currentRow * header.rgib[3]), SeekOrigin.Begin);

                            #region "TCOLDESC  types"
                            MessageItem._7CDataElement dataElment = new MessageItem._7CDataElement();
                            dataElment.RefType = col.RefType;
                            dataElment.ItemType = col.ItemType;
                            dataElment.Data = new byte[0];
                            // A zero-size column adds no element, so that row carries no value for
                            // it.
                            if (col.Size > 0)
                            {
                                // For these property types the cell holds a reference and not the
                                // value. The first four bytes are split by readRefValue. A heap
                                // reference with an index above 0 is replaced by that allocation's
                                // bytes; anything else keeps the raw cell bytes.
                                if (dataElment.RefType == 0xD || dataElment.RefType == 30
                                    || dataElment.RefType == 31 || dataElment.RefType == 72
                                    || dataElment.RefType == 258 || dataElment.RefType == 0x1003
                                    || dataElment.RefType == 0x1006 || dataElment.RefType == 0x101E
                                    || dataElment.RefType == 0x1102)
                                {
                                    int refType3 = 0;
                                    int refVal3 = 0;
                                    dataElment.Data = iBinaryReaderData.ReadBytes(col.Size);
                                    refValue = BitConverter.ToInt32(dataElment.Data, 0);

                                    readRefValue(refValue, ref refType3, ref refVal3);
                                    if (refType3 == 0x0 && refVal3 > 0 && refVal3 + 1 < rgibTable.Count)
                                    {
                                        tag7C_startPos = (int)rgibTable[refVal3];
                                        tag7C_endPos = (int)rgibTable[refVal3 + 1];
                                        tag7C_Size = tag7C_endPos - tag7C_startPos;
                                        iStream.Seek(tag7C_startPos, SeekOrigin.Begin);
                                        dataElment.Data = iBinaryReader.ReadBytes(tag7C_Size);
                                    }
                                }
                                else if (dataElment.RefType == 0x2 || dataElment.RefType == 0x3
                                    || dataElment.RefType == 0x4 || dataElment.RefType == 0x5
                                    || dataElment.RefType == 0x6 || dataElment.RefType == 0x7
                                    || dataElment.RefType == 0xa || dataElment.RefType == 0xb
                                    || dataElment.RefType == 0x14 || dataElment.RefType == 0x40)
                                {
                                    dataElment.Data = iBinaryReaderData.ReadBytes(col.Size);
                                    // A fixed-type cell wider than 8 bytes is also treated as a
                                    // heap reference; cells of 8 bytes or fewer keep their inline
                                    // bytes.
                                    if (col.Size > 8)
                                    {
                                        int refType3 = 0;
                                        int refVal3 = 0;
                                        refValue = BitConverter.ToInt32(dataElment.Data, 0);

                                        readRefValue(refValue, ref refType3, ref refVal3);
                                        if (refType3 == 0x0 && refVal3 > 0 && refVal3 + 1 < rgibTable.Count)
                                        {
                                            tag7C_startPos = (int)rgibTable[refVal3];
                                            tag7C_endPos = (int)rgibTable[refVal3 + 1];
                                            tag7C_Size = tag7C_endPos - tag7C_startPos;
                                            iStream.Seek(tag7C_startPos, SeekOrigin.Begin);
                                            dataElment.Data = iBinaryReader.ReadBytes(tag7C_Size);
                                        }
                                    }
                                }
                                #endregion
                                // Each element carries its own ItemType, so values are later
                                // matched to columns by name and not by position.
                                dataElements.Add(dataElment);
                            }

                        }

                        tableRows.Add(dataElements);

                    }
                    try
                    {
                        string cellText = string.Empty;
                        // Columns are named by the hexadecimal property id, so 0x3001 becomes
                        // "3001". If two columns share an id, Columns.Add throws, and the catch
                        // below ends the conversion with the table as built so far.
                        p_dataTable = new DataTable();
                        foreach (MessageItem._7CCol_Or_TCOLDESC col in _7CHeaderCols)
                        {
                            p_dataTable.Columns.Add(col.ItemType.ToString("x"));

                        }
                        foreach (ArrayList dataElements in tableRows)
                        {
                            DataRow dataRow = p_dataTable.NewRow();
                            // Cells are set by column name. Types with no branch below, such as
                            // 0xD or the multi-value types, leave the cell DBNull.
                            foreach (MessageItem._7CDataElement dataElment in dataElements)
                            {
                                try
                                {
                                    string dataElmentColumnName = string.Empty;
                                    cellText = string.Empty;
                                    refType1 = 0;
                                    refVal1 = 0;

                                    dataElmentColumnName = dataElment.ItemType.ToString("x");
                                    // Each branch decodes from the start of Data. Data too short
                                    // for its type makes BitConverter throw; the inner catch logs
                                    // this and skips only that cell.
                                    if (dataElment.RefType == 0x2)/*PT_SHORT*/
                                    {
                                        signature = BitConverter.ToInt16(dataElment.Data, 0);
                                        dataRow[dataElmentColumnName] = signature.ToString();
                                    }
                                    else if (dataElment.RefType == 0x3)
                                    {
                                        signature = BitConverter.ToInt32(dataElment.Data, 0);
                                        dataRow[dataElmentColumnName] = signature.ToString();
                                    }
                                    else if (dataElment.RefType == 0x4)
                                    {
                                        dataRow[dataElmentColumnName] = BitConverter.ToSingle(dataElment.Data, 0).ToString();
                                    }
                                    else if (dataElment.RefType == 0x5)
                                    {
                                        dataRow[dataElmentColumnName] = BitConverter.ToDouble(dataElment.Data, 0).ToString();
                                    }
                                    else if (dataElment.RefType == 0x6)
                                    {
                                        dataRow[dataElmentColumnName] = BitConverter.ToInt64(dataElment.Data, 0).ToString();
                                    }
                                    else if (dataElment.RefType == 0x7)
                                    {
                                        // Type 0x7 is a floating-point count of days since 30
                                        // December 1899 (an OLE Automation date).
                                        DateTime dateTime = DateTime.FromOADate(BitConverter.ToDouble(dataElment.Data, 0));
                                        dataRow[dataElmentColumnName] = dateTime.ToString();
                                    }
                                    else if (dataElment.RefType == 0xa)
                                    {
                                        signature = BitConverter.ToInt32(dataElment.Data, 0);
                                        dataRow[dataElmentColumnName] = signature.ToString();
                                    }
                                    else if (dataElment.RefType == 0xb)
                                    {
                                        // BitConverter.ToBoolean treats any non-zero first byte as
                                        // true.
                                        if (BitConverter.ToBoolean(dataElment.Data, 0))
                                            dataRow[dataElmentColumnName] = "1";
                                        else
                                            dataRow[dataElmentColumnName] = "0";
                                    }
                                    else if (dataElment.RefType == 0x14)
                                    {
                                        dataRow[dataElmentColumnName] = BitConverter.ToInt64(dataElment.Data, 0).ToString();
                                    }
                                    else if (dataElment.RefType == 0x40)
                                    {
                                        // FromFileTime reads a Windows file time in 100-nanosecond
                                        // ticks and converts it to local time.
                                        DateTime dateTime = DateTime.FromFileTime(BitConverter.ToInt64(dataElment.Data, 0));
                                        dataRow[dataElmentColumnName] = dateTime.ToString();
                                    }
                                    else if (dataElment.RefType == 0x1E)
                                    {
                                        // Converting from ISO-8859-1 to UTF-8 and decoding gives
                                        // each byte the character with the same code; for example,
                                        // 0xE9 gives é.
                                        cellText = Encoding.UTF8.GetString(Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, dataElment.Data));
                                        dataRow[dataElmentColumnName] = cellText;
                                    }
                                    else if (dataElment.RefType == 0x1F)
                                    {
                                        // Encoding.Unicode is UTF-16 little-endian, two bytes per
                                        // character.
                                        cellText = Encoding.Unicode.GetString(dataElment.Data);
                                        dataRow[dataElmentColumnName] = cellText;
                                    }
                                    else if (dataElment.RefType == 0x48)
                                    {
                                        // new Guid(byte[]) needs exactly 16 bytes; other lengths
                                        // skip the cell through continue.
                                        if (dataElment.Data.Length != 16)
                                            continue;
                                        Guid guid1 = new Guid(dataElment.Data);
                                        dataRow[dataElmentColumnName] = guid1.ToString();
                                    }
                                    else if (dataElment.RefType == 0x0102)
                                    {
                                        StringBuilder stringBuilder;
                                        // Binary values go through hexBytesToString over the whole
                                        // array, and the resulting StringBuilder is stored as the
                                        // cell value.
                                        hexBytesToString(dataElment.Data, 0, dataElment.Data.Length, out stringBuilder);
                                        dataRow[dataElmentColumnName] = stringBuilder;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.Error(ex.StackTrace);
                                }
                            }
                            // The row is added even when some of its cells failed to decode.
                            p_dataTable.Rows.Add(dataRow);
                        }
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Fatal(ex.Message);
                        m_objLogFile.Fatal(ex.StackTrace);
                    }


                }
            }
            return true;
        }

        /// <summary>
        /// Reads one subnode leaf block at p_LIDNode.Offset and appends its entries to
        /// p_contTblObj.SLNodes, creating the list when null. The header count gives the number of
        /// 24-byte entries after the 8-byte header. Each entry is a 32-bit id, four skipped bytes,
        /// then a data block id and a subnode block id. An entry is kept only when its data id
        /// resolves and its subnode id is 0 or also resolves. An exception is logged and ends the
        /// scan, and entries already added stay.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void readSubnodeLeafBlock(ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            m_fileStream.Seek(p_LIDNode.Offset, SeekOrigin.Begin);
            m_BinaryReader.ReadInt16(); //ignore it.
            int entryCount = m_BinaryReader.ReadInt16() & 0xFFFF;
            m_BinaryReader.ReadInt32(); //ignore it.
            int i = 0;
            BTreeIndexLeafNode iDescNode = new BTreeIndexLeafNode();
            BTreeIndexLeafNode iListNode = new BTreeIndexLeafNode();
            if (p_contTblObj.SLNodes == null)
                p_contTblObj.SLNodes = new ArrayList();
            System.Collections.ArrayList NodesList = p_contTblObj.SLNodes;
            bool hasDesc = false;
            bool hasList = false;
            try
            {
                long iOffset = p_LIDNode.Offset + 8;
                // The loop stops once fewer than 25 bytes remain after iOffset, so a truncated
                // file ends the list early without error.
                for (i = 0; i < entryCount && (iOffset + 24) < m_fileStream.Length; i++)
                {
                    // The seek is repeated each pass because the offset is tracked in iOffset,
                    // separately from the stream position.
                    m_fileStream.Seek(iOffset, SeekOrigin.Begin);
                    SubnodeLeafEntry iLeafNode = new SubnodeLeafEntry();
                    // FileOffset records where this entry starts in the file.
                    iLeafNode.FileOffset = m_fileStream.Position;
                    // Masking with 0xFFFFFFFF widens the value to long and keeps the id unsigned,
                    // so a raw -1 becomes 4294967295.
                    iLeafNode.Id = m_BinaryReader.ReadInt32() & 0xFFFFFFFF;
                    m_BinaryReader.ReadInt32();
                    iLeafNode.DescID = m_BinaryReader.ReadInt64();
                    iLeafNode.ListID = m_BinaryReader.ReadInt64();
                    iLeafNode.DescID = iLeafNode.DescID & 0x7FFFFFFFFFFFFFFE;
                    iLeafNode.ListID = iLeafNode.ListID & 0x7FFFFFFFFFFFFFFE;
                    iOffset += 24;
                    hasDesc = iLeafNode.DescID > 0 ? PSTReaderManager.m_uniqueIndexDictList.TryGetValue(iLeafNode.DescID, out iDescNode) : false;
                    // A zero subnode id counts as present; a non-zero one must resolve in the
                    // index.
                    hasList = iLeafNode.ListID != 0 ? PSTReaderManager.m_uniqueIndexDictList.TryGetValue(iLeafNode.ListID, out iListNode) : true;
                    if (hasDesc)
                    {
                        if (hasList)
                        {
                            NodesList.Add(iLeafNode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads a subnode intermediate block whose 16-byte entries each point to a subnode leaf
        /// block. Each entry whose block id resolves is appended to p_contTblObj.SINodes, and its
        /// leaf block is read at once. Leaf entries from every child therefore pile up in SLNodes
        /// in entry order. Entries that do not resolve are skipped, not treated as errors.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void readSubnodeIntermediateBlock(ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            m_fileStream.Seek(p_LIDNode.Offset, SeekOrigin.Begin);
            m_BinaryReader.ReadInt16(); //ignore it.
            int entryCount = m_BinaryReader.ReadInt16() & 0xFFFF;
            m_BinaryReader.ReadInt32(); //ignore it.
            int i = 0;
            BTreeIndexLeafNode iDescNode = new BTreeIndexLeafNode();
            BTreeIndexLeafNode iListNode = new BTreeIndexLeafNode();
            if (p_contTblObj.SINodes == null)
                p_contTblObj.SINodes = new ArrayList();
            ArrayList NodesList = p_contTblObj.SINodes;
            bool hasDesc = false;
            try
            {
                long iOffset = p_LIDNode.Offset + 8;
                for (i = 0; i < entryCount && (iOffset + 16) < m_fileStream.Length; i++)
                {
                    // This seek is needed because readSubnodeLeafBlock below moves the shared
                    // m_fileStream; iOffset keeps this block's own place.
                    m_fileStream.Seek(iOffset, SeekOrigin.Begin);
                    SubnodeIntermediateEntry iIntermediateNode = new SubnodeIntermediateEntry();
                    iIntermediateNode.FileOffset = m_fileStream.Position;
                    // The id takes all eight bytes of the entry's first field.
                    iIntermediateNode.Id = m_BinaryReader.ReadInt64();
                    iIntermediateNode.DescID = m_BinaryReader.ReadInt64();
                    iIntermediateNode.DescID = iIntermediateNode.DescID & 0x7FFFFFFFFFFFFFFE;
                    iOffset += 16;
                    hasDesc = iIntermediateNode.DescID > 0 ? PSTReaderManager.m_uniqueIndexDictList.TryGetValue(iIntermediateNode.DescID, out iDescNode) : false;
                    if (hasDesc)
                    {
                        NodesList.Add(iIntermediateNode);
                        readSubnodeLeafBlock(ref iDescNode, ref p_contTblObj);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
        }


        /// <summary>
        /// Reads a two-level block list: the node at p_IndexNodeObj lists intermediate blocks, and
        /// each of those lists data blocks. The data-block nodes are gathered into a new
        /// p_contItemObj.DescIDNodes and decoded in order into ByteArrPages. readPageMetaData then
        /// parses each page, and readMappingRecord finishes the item and sets p_iMailItemType. An
        /// unresolved id, a count mismatch, an unaccepted decode mode or a failed stage returns
        /// false, and exceptions are logged and return false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool readXXBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            BTreeIndexLeafNode iNode;
            BTreeIndexLeafNode iNode1;
            ArrayList cNodesList = null;
            ArrayList xNodesList = null;
            int entryCount = 0;
            int totalEntries = 0;
            uint iSize = 0;
            uint totalSizeA = 0;
            int j = 0;
            long blockId = 0;
            int dataEncrypted = 0;
            try
            {
                m_fileStream.Seek(p_IndexNodeObj.Offset, SeekOrigin.Begin);
                m_BinaryReader.ReadInt16(); //ignore it.
                entryCount = m_BinaryReader.ReadInt16() & 0xFFFF;
                iSize = m_BinaryReader.ReadUInt32();
                // Size is the total byte count from the top-level header.
                p_contItemObj.Size = (int)iSize;
                xNodesList = new ArrayList();

                m_fileStream.Seek(p_IndexNodeObj.Offset + 8, SeekOrigin.Begin);
                for (j = 0; j < entryCount && (m_fileStream.Position + 8) < m_fileStream.Length; j++)
                {
                    blockId = 0;
                    iNode = new BTreeIndexLeafNode();
                    blockId = m_BinaryReader.ReadInt64();
                    blockId &= 0x7FFFFFFFFFFFFFFE;
                    if (blockId > 0 && PSTReaderManager.m_uniqueIndexDictList.TryGetValue(blockId, out iNode))
                    {
                        xNodesList.Add(iNode);
                    }
                    else
                    {
                        break;
                    }
                }

                // One unresolved intermediate id leaves the list short and fails the read.
                if (xNodesList != null && xNodesList.Count != entryCount)
                {
                    return false;
                }

                // DescIDNodes is replaced on each call, so data blocks from an earlier read are
                // dropped.
                p_contItemObj.DescIDNodes = new ArrayList();
                cNodesList = p_contItemObj.DescIDNodes;
                totalEntries = 0;
                totalSizeA = 0;
                foreach (BTreeIndexLeafNode xNode in xNodesList)
                {
                    m_fileStream.Seek(xNode.Offset, SeekOrigin.Begin);
                    m_BinaryReader.ReadInt16(); //ignore it.
                    entryCount = m_BinaryReader.ReadInt16() & 0xFFFF;
                    iSize = m_BinaryReader.ReadUInt32();
                    // For example, intermediate blocks with 5 and 2 children give totalEntries 7.
                    totalEntries += entryCount;
                    totalSizeA += iSize;
                    iNode = xNode;
                    // Only children whose own type is 3, a one-level list, are expanded. Any other
                    // child adds to totalEntries but adds no pages, so the count check below fails.
                    if (getEncryptionType(ref dataEncrypted, ref iNode) && dataEncrypted == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_CYCLIC)
                    {
                        m_fileStream.Seek(xNode.Offset + 8, SeekOrigin.Begin);
                        for (j = 0; j < entryCount && (m_fileStream.Position + 8) < m_fileStream.Length; j++)
                        {
                            blockId = 0;
                            iNode = new BTreeIndexLeafNode();
                            blockId = m_BinaryReader.ReadInt64();
                            blockId &= 0x7FFFFFFFFFFFFFFE;
                            if (blockId > 0 && PSTReaderManager.m_uniqueIndexDictList.TryGetValue(blockId, out iNode))
                            {
                                cNodesList.Add(iNode);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                if (cNodesList != null && cNodesList.Count != totalEntries)
                {
                    return false;
                }
                // The decode mode for every page comes from the first data block alone;
                // getEncryptionType overwrites dataEncrypted here.
                if (cNodesList != null && cNodesList.Count >= 1)
                {
                    iNode1 = (BTreeIndexLeafNode)cNodesList[0];
                    getEncryptionType(ref dataEncrypted, ref iNode1);
                }
                else
                {
                    return false;
                }

                // Only these decode modes are accepted; any other value returns before a page is
                // decoded.
                if (!(dataEncrypted == (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT || dataEncrypted == 0x2 || dataEncrypted == 0
                    || dataEncrypted == 9 || dataEncrypted == 10 || dataEncrypted == 8))
                {
                    return false;
                }
                // An existing page list is reused rather than replaced.
                if (p_contItemObj.ByteArrPages == null)
                {
                    p_contItemObj.ByteArrPages = new ArrayList();
                }
                if (totalEntries == cNodesList.Count)
                {
                    foreach (BTreeIndexLeafNode cNode in cNodesList)
                    {
                        if (decryptNodePage(dataEncrypted, cNode, ref p_contItemObj) == false)
                        {
                            break;
                        }
                    }
                }

                int i;
                // Parsing only continues when every expected page decoded. A break in the decode
                // loop leaves fewer pages than totalEntries, and the method returns false.
                if (p_contItemObj.ByteArrPages.Count == totalEntries)
                {
                    p_contItemObj.PDataPages = new ArrayList();
                    // Pages are parsed by index in block order, and the first failure stops the
                    // read.
                    for (i = 0; i < p_contItemObj.ByteArrPages.Count; i++)
                    {
                        if (!readPageMetaData(i, ref p_contItemObj))
                            return false;
                    }
                    if (!readMappingRecord(ref p_iMailItemType, ref p_contItemObj))
                        return false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Reads a one-level block list at p_IndexNodeObj: a header count and total size, then that
        /// many data block ids. The resolved nodes go into p_contItemObj.DescIDNodes, and each is
        /// decoded into ByteArrPages. readPageMetaData and readMappingRecord then parse the pages,
        /// as in readXXBlock. Here a failed page decode returns false at once instead of breaking
        /// out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool readXBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            BTreeIndexLeafNode iNode;
            ArrayList cNodesList = null;
            int entryCount = 0;
            int totalSize = 0;
            long blockId = 0;
            int i = 0;
            int dataEncrypted = 0;
            try
            {
                m_fileStream.Seek(p_IndexNodeObj.Offset, SeekOrigin.Begin);
                m_BinaryReader.ReadInt16(); //ignore it.
                entryCount = m_BinaryReader.ReadInt16() & 0xFFFF;
                // Unlike in readXXBlock, the total size is read as a signed 32-bit value.
                totalSize = m_BinaryReader.ReadInt32();
                p_contItemObj.Size = totalSize;
                if (p_contItemObj.DescIDNodes == null)
                    p_contItemObj.DescIDNodes = new ArrayList();
                cNodesList = p_contItemObj.DescIDNodes;

                // Reading the 8-byte header leaves the stream at the first id, so no seek is
                // needed before the loop.
                for (i = 0; i < entryCount && (m_fileStream.Position + 8) < m_fileStream.Length; i++)
                {
                    blockId = 0;
                    iNode = new BTreeIndexLeafNode();
                    blockId = m_BinaryReader.ReadInt64();
                    blockId &= 0x7FFFFFFFFFFFFFFE;
                    if (blockId > 0 && PSTReaderManager.m_uniqueIndexDictList.TryGetValue(blockId, out iNode))
                    {
                        cNodesList.Add(iNode);
                    }
                    else
                    {
                        break;
                    }
                }

                // For example, a header announcing 4 blocks with the third id missing leaves 2
                // nodes, and the read returns false.
                if (cNodesList != null && cNodesList.Count != entryCount)
                {
                    return false;
                }
                if (cNodesList != null && cNodesList.Count >= 1)
                {
                    // The first data block alone sets the decode mode used for all pages.
                    iNode = (BTreeIndexLeafNode)cNodesList[0];
                    getEncryptionType(ref dataEncrypted, ref iNode);
                }
                else
                {
                    return false;
                }

                if (!(dataEncrypted == (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT || dataEncrypted == 0x2 || dataEncrypted == 0
                    || dataEncrypted == 9 || dataEncrypted == 10 || dataEncrypted == 8))
                {
                    return false;
                }
                if (p_contItemObj.ByteArrPages == null)
                {
                    p_contItemObj.ByteArrPages = new ArrayList();
                }
                if (entryCount == cNodesList.Count)
                {
                    foreach (BTreeIndexLeafNode iNode1 in cNodesList)
                    {
                        if (decryptNodePage(dataEncrypted, iNode1, ref p_contItemObj) == false)
                        {
                            return false;
                        }
                    }
                }
                if (cNodesList.Count == entryCount)
                {
                    // An existing PDataPages list is kept; only a null one is created.
                    if (p_contItemObj.PDataPages == null)
                        p_contItemObj.PDataPages = new ArrayList();

                    for (i = 0; i < p_contItemObj.ByteArrPages.Count; i++)
                    {
                        if (readPageMetaData(i, ref p_contItemObj) == false)
                            return false;
                    }
                    if (readMappingRecord(ref p_iMailItemType, ref p_contItemObj) == false)
                        return false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
                return false;
            }
            return false;
        }

        #endregion
    }
}
