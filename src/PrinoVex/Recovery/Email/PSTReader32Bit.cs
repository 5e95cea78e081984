/*
 * Reads on-disk node and block structures into in-memory MessageItem and DataTable objects. Every
 * block id is resolved through the shared m_uniqueIndexDictList, and every file read goes through
 * the shared m_fileStream and m_BinaryReader pair, so each method seeks before it reads.
 * readXBlock and readXXBlock follow one or two levels of block-id lists, decrypt the data blocks
 * into ByteArrPages, and then run readPageMetaData and readMappingRecord. readLTPDirectData
 * gathers blocks the same way but joins their decrypted bytes into one buffer keyed by a subnode
 * id. readSubnodeIntermediateBlock calls readSubnodeLeafBlock to collect subnode entries, and
 * readTableContext decodes one table heap into a DataTable of string cells.
 */
#pragma warning disable 1591, 0219, 0168

#region Imports
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Data.OleDb;
using log4net;


#endregion

namespace PrinoVex.Recovery.Email
{
	public partial class PSTReader32Bit : PSTReaderManager
	{
		#region readLTPDirectData
		/// <summary>
		/// Finds the block behind childNode.DescID and, according to the type getEncryptionType
		/// reports for it, either reads it directly or expands it. A NDB_CRYPT_PERMUTE block is
		/// read as a list of index-block ids. A NDB_CRYPT_CYCLIC block, or each listed block, is
		/// read as a list of data-block ids. The data blocks are then decrypted, joined in order
		/// and stored in p_contTblObj.ListDNodesItemsData under childNode.Id. It returns false only
		/// when an id list comes up short or the type lookup fails; otherwise it returns true,
		/// including when DescID is 0, unknown, or an exception was logged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool readLTPDirectData(int p_iEncryption, ref MessageItem p_contTblObj, SubnodeLeafEntry childNode)
		{
			BTreeIndexLeafNode l_LIDNodeObj, l_DIDNodeObj;
			ArrayList l_daIndexNodes = null;
			ArrayList l_daXXNodes = null;
			int iNumEntries = 0;
			UInt32 cbEnt = 0;
			UInt32 cbSize = 0;
			Int64 l_ID = 0;
            int l_icount = 0;
            int l_iEncryption = 0;

			// A DescID of 0 is never looked up, and neither it nor an unknown id stores anything;
			// both still end in return true.
			if (childNode.DescID > 0
                && m_uniqueIndexDictList.TryGetValue(childNode.DescID, out l_LIDNodeObj))
			{
				try
				{
                    if (false == getEncryptionType(ref l_iEncryption, ref l_LIDNodeObj))
                    {
                        return false;
                    }
					// Block-id list header: 2 skipped bytes, a 16-bit entry count at offset 2 and
					// a 32-bit total at offset 4, which becomes the item Size; the 4-byte ids
					// start at offset 8.
					if (l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_PERMUTE)
					{
						m_fileStream.Seek(l_LIDNodeObj.Offset, SeekOrigin.Begin);
                        m_BinaryReader.ReadInt16();

						iNumEntries = (UInt16)m_BinaryReader.ReadInt16();
						cbEnt =  m_BinaryReader.ReadUInt32();
						p_contTblObj.Size = (int)cbEnt;
						l_daXXNodes = new ArrayList();
						m_fileStream.Seek(l_LIDNodeObj.Offset + 8, SeekOrigin.Begin);
						l_icount = 0;
                        // Reading stops early when fewer than 4 bytes remain before the end of the
                        // file, which leaves the list shorter than iNumEntries.
                        for (l_icount = 0; l_icount < iNumEntries && (m_fileStream.Position + 4) < m_fileStream.Length; l_icount++)
						{
							l_ID = 0;
							l_DIDNodeObj = new BTreeIndexLeafNode();
							l_ID = m_BinaryReader.ReadInt32();
							// The lowest bit of each stored id is cleared before lookup, so a
							// stored 0x25 finds the entry 0x24. An id of 0 or an unknown id ends
							// the list at that point.
							l_ID = l_ID & 0xfffffffeL;
							if (l_ID > 0)
							{
                                if (m_uniqueIndexDictList.TryGetValue(l_ID, out l_DIDNodeObj))
								{
									l_daXXNodes.Add(l_DIDNodeObj);
								}
								else
								{
									break;
								}
							}
							else
							{
								break;
							}
						}
						// Any shortfall between the ids found and the declared count rejects the
						// whole item before anything is decrypted.
						if ((null != l_daXXNodes) && (l_daXXNodes.Count != iNumEntries))
						{
							return false;
						}
					}
					// When nothing was gathered above and the block itself is NDB_CRYPT_CYCLIC, it
					// is treated as the only id-list block.
					if (l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_CYCLIC
						|| null != l_daXXNodes)
					{
						if (null == l_daXXNodes)
						{
							l_daXXNodes = new ArrayList();
							l_daXXNodes.Add(l_LIDNodeObj);
						}
						l_daIndexNodes = new ArrayList();
						l_icount = 0;
						cbEnt = 0;
						foreach (BTreeIndexLeafNode _DIDNode in l_daXXNodes)
						{
							m_fileStream.Seek(_DIDNode.Offset, SeekOrigin.Begin);
                            m_BinaryReader.ReadInt16();
							iNumEntries = (UInt16)m_BinaryReader.ReadInt16();
							cbEnt = m_BinaryReader.ReadUInt32();
							// l_icount adds up the declared entries of every list block, so the
							// check after the loop requires every id of every list to resolve.
							l_icount += iNumEntries;
							cbSize += cbEnt;
							l_DIDNodeObj = _DIDNode;
							// l_iEncryption is overwritten here for each list block, so after the
							// loop it holds the type of the last block examined, and that value
							// feeds the test below. A list block whose type is not
							// NDB_CRYPT_CYCLIC contributes to l_icount but adds no ids, which
							// makes that check fail.
							if (getEncryptionType(ref l_iEncryption, ref l_DIDNodeObj)
								&& l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_CYCLIC)
							{
								m_fileStream.Seek(_DIDNode.Offset + 8, SeekOrigin.Begin);
								l_ID = 0;
                                for (int l_iIndex = 0; l_iIndex < iNumEntries && (m_fileStream.Position + 4) < m_fileStream.Length; l_iIndex++)
								{
									l_ID = 0;
									l_DIDNodeObj = new BTreeIndexLeafNode();
									l_ID = m_BinaryReader.ReadInt32();
									l_ID = l_ID & 0xfffffffeL;
									if (l_ID > 0 && m_uniqueIndexDictList.TryGetValue(l_ID, out l_DIDNodeObj))
									{
										l_daIndexNodes.Add(l_DIDNodeObj);
									}
									else
									{
                                        // The first id that is zero or absent stops this list; the
                                        // count check below then rejects the item.
                                        m_objLogFile.Error("Direct data  not found ");
										break;
									}
								}
							}
						}
						if (null != l_daIndexNodes && (l_daIndexNodes.Count != l_icount))
						{
							return false;
						}
					}

					// Combining all direct nodes in single byte buffer and save it in collection
					if (l_iEncryption == 7
						|| null != l_daIndexNodes)
					{
						// The item's recorded EnryptionType is passed on only when it is one of
						// the listed values; any other recorded type is replaced by NDB_DECRYPT.
						// The chosen type is used for every block.
						if (p_contTblObj.EnryptionType != 0
							&& p_contTblObj.EnryptionType != (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT
                            && p_contTblObj.EnryptionType != 2
                            && p_contTblObj.EnryptionType != 8
                            && p_contTblObj.EnryptionType != 9
                            && p_contTblObj.EnryptionType != 10)
						{
							l_iEncryption = (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT;
						}
						else
						{
							l_iEncryption = p_contTblObj.EnryptionType;
						}
						if (null == l_daIndexNodes)
						{
							l_daIndexNodes = new ArrayList();
							l_daIndexNodes.Add(l_LIDNodeObj);
						}
					    // The output buffer is sized from the sum of the node Size fields. For
					    // example, blocks of 8176 and 100 bytes give a 8276-byte buffer, and the
					    // second block is copied in at offset 8176.
					    int l_totalSize = 0;
					    foreach (BTreeIndexLeafNode childbNode in l_daIndexNodes)
					    {
					        l_totalSize += childbNode.Size;
					    }
                        int l_iTotalBytesDecrypted = 0;
						byte[] data = new byte[l_totalSize];
					    byte[] l_bBuff = new byte[0];
						foreach (BTreeIndexLeafNode childbNode in l_daIndexNodes)
						{
							l_bBuff = new byte[childbNode.Size];
							// If one block fails to decrypt, copying stops; the bytes after it
							// stay zero, and the partial buffer is still stored.
							if (false == decryptNodePageSimple(l_iEncryption, childbNode, ref l_bBuff))
							{
								break;
							}
							System.Array.Copy(l_bBuff, 0, data, l_iTotalBytesDecrypted, l_bBuff.Length);
							l_iTotalBytesDecrypted += l_bBuff.Length;
						}
					    MessageItem.ListDNodeItem containerlistDNodeItem = new MessageItem.ListDNodeItem();
					    containerlistDNodeItem.RawData = data;
						p_contTblObj.ListDNodesItemsData.Add(childNode.Id, containerlistDNodeItem);
					}
				}
				catch (Exception l_eGen)
				{
					// The list counts are logged to show how far expansion got before the
					// exception; the method then falls through to return true.
					if (l_daIndexNodes != null)
						m_objLogFile.Fatal("Index Nodes Count =  " + l_daIndexNodes.Count);
					if (l_daXXNodes != null)
						m_objLogFile.Fatal("XBlock Nodes Count = " + l_daXXNodes.Count);

					m_objLogFile.Fatal(l_eGen.Message);
					m_objLogFile.Fatal(l_eGen.StackTrace);
				}
			}

			return true;
		}
		#endregion

		#region readFolderTableContext
		/// <summary>
		/// Builds a DataTable for a folder table node. It reads the node's descriptor block, then
		/// its list block when present, parses the 7C rows held in a temporary MessageItem, and
		/// copies them into p_dataTable. It creates p_dataTable when null, returns false when any
		/// helper fails, and logs and returns false on an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        private bool readFolderTableContext(BTreeDescLeafNode p_TableNodeObj, ref DataTable p_dataTable)
		{
			BTreeIndexLeafNode l_HeapNodePageMap;
			BTreeIndexLeafNode l_SubnodeLeafLIDNode;
			MessageItem containerItem;
			int iMailItemType = 0;
			int iEncryption = 0;
			Int64 lDescID = 0;
			Int64 lListID = 0;
			if (p_dataTable == null)
			{
				p_dataTable = new DataTable();
			}
            
            try
			{
				lDescID = p_TableNodeObj.DescID;
				lListID = p_TableNodeObj.ListID;

				containerItem = new MessageItem();

				// reading data from the DID node buffer
                if (lDescID > 0 && m_uniqueIndexDictList.TryGetValue(lDescID, out l_HeapNodePageMap)
					&& (l_HeapNodePageMap.Offset + l_HeapNodePageMap.Size) <= m_fileStream.Length)
				{
					if (false == readDescBlock(ref iMailItemType, ref iEncryption, ref l_HeapNodePageMap, ref containerItem))
					{
						return false;
					}
				}
                // reading data from the LID node buffer
                if (lListID > 0 && m_uniqueIndexDictList.TryGetValue(lListID, out l_SubnodeLeafLIDNode)
					&& (l_SubnodeLeafLIDNode.Offset + l_SubnodeLeafLIDNode.Size) <= m_fileStream.Length)
				{
					// A fresh dictionary is attached before readListBlock, so entries keyed by
					// subnode id start empty for this table.
					containerItem.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
					if (false == readListBlock(ref iEncryption, ref l_SubnodeLeafLIDNode, ref containerItem))
					{
						return false;
					}
				}

				// Reading 7C data from the Container Item
				if (false == read7CRows(ref containerItem))
				{
					return false;
				}
				Read7CRowsFromMessageItem(ref containerItem, ref p_dataTable);
				// The raw page buffers are dropped once the rows are in p_dataTable, because only
				// the table is returned.
				containerItem.ByteArrPages = null;
				return true;
			}
			catch (Exception ex)
			{
                m_objLogFile.Fatal("recoverContacts : Exception recovering contacts; Exception : " + ex.Message);
				return false;
			}
		}
		#endregion

		#region readTableContext
		/// <summary>
		/// Parses one table context from a single decrypted block: a heap header with signature
		/// 0x7CEC, a page map of allocation offsets, the table header, its column descriptors and
		/// the row matrix (in this block, or in a subnode of the table when it is too large for
		/// the heap), giving one column per property tag. Values behind heap references are only
		/// resolved inside this same block.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool readTableContext(int p_iEncryption, SubnodeLeafEntry childNode, out DataTable p_dataTable)
		{
			int l_iHNOffset = 0;
			int l_iSignature = 0;

			int l_iRowIndex = 0;
			byte[] byte_HN_RawData = null;
			Stream l_oStream_HN = null;
			BinaryReader l_bReader_HN = null;

			p_dataTable = new DataTable();

			BTreeIndexLeafNode DNode;

			if (childNode.DescID > 0 && m_uniqueIndexDictList.TryGetValue(childNode.DescID, out DNode))
			{
				byte_HN_RawData = null;
				l_oStream_HN = null;
				l_bReader_HN = null;

				// The whole heap block is decrypted at once; every offset below is relative to the
				// start of this buffer.
				if (false == decryptNodePageSimple(p_iEncryption, DNode, ref byte_HN_RawData))
				{
					return false;
				}

				l_oStream_HN = new MemoryStream(byte_HN_RawData);
				l_bReader_HN = new BinaryReader(l_oStream_HN);
				// Fewer than 8 bytes cannot hold the header, which is a 16-bit page-map offset, a
				// 16-bit signature word and a 32-bit reference to the table header.
				if (byte_HN_RawData.Length < 8)
				{
					return false;
				}
				l_oStream_HN.Seek(0, SeekOrigin.Begin);
				// These two byte reads are discarded, and the stream is rewound so the header is
				// read again as words.
				l_bReader_HN.ReadByte();
				l_bReader_HN.ReadByte();
				l_oStream_HN.Seek(0, SeekOrigin.Begin);
				l_iHNOffset = l_bReader_HN.ReadUInt16();
				l_iSignature = l_bReader_HN.ReadUInt16();
				l_iRowIndex = l_bReader_HN.ReadInt32();

				int iReadBytesCount = 0;
				// The page map must lie inside the block and below 8192: its count word and the
				// count + 2 16-bit entries after it. For example, 3 allocations at offset 500 take
				// 500 + 2 + (3+2)*2 = 512 bytes.
				if (l_iHNOffset > 0
					&& l_iHNOffset < 8192
					&& l_iHNOffset + 2 <= byte_HN_RawData.Length
					&& l_iSignature == 0x7CEC)
				{
					l_oStream_HN.Seek(l_iHNOffset, SeekOrigin.Begin);
					Int16 l_iNoOfRowIndexes = l_bReader_HN.ReadInt16();
					if (l_iHNOffset + 2 + (((l_iNoOfRowIndexes + 2) * 2)) > 8192
						|| l_iHNOffset + 2 + (((l_iNoOfRowIndexes + 2) * 2)) > byte_HN_RawData.Length)
						return false;

					Int16 l_iRowIndexOffset = 0;
					// Each entry is the start offset of one allocation; allocation i spans from
					// entry i to entry i + 1.
					System.Collections.ArrayList l_arrlstRowIndexes = new System.Collections.ArrayList();
					for (iReadBytesCount = 0; iReadBytesCount < (l_iNoOfRowIndexes + 2); iReadBytesCount++)
					{
						l_iRowIndexOffset = l_bReader_HN.ReadInt16();
						l_arrlstRowIndexes.Add(l_iRowIndexOffset);
					}

					Int32 l_iRefType = 0;
					Int32 l_iIndex = 0;
					// readRefValue splits the reference into a type and an index. Only type 0 with
					// an index that has a following entry is resolved. Otherwise the offsets stay
					// 0, and the table header is read from the start of the block.
					readRefValue(l_iRowIndex, ref l_iRefType, ref l_iIndex);
					int l_iCurrOffset = 0; int l_iNextOffset = 0; Int32 l_iRecordSize = 0;
					if (l_iRefType == 0 && l_iIndex >= 0 && l_iIndex + 1 < l_arrlstRowIndexes.Count)
					{
						l_iCurrOffset = (Int16)l_arrlstRowIndexes[l_iIndex];
						l_iNextOffset = (Int16)l_arrlstRowIndexes[l_iIndex + 1];
					}
					// Entries are signed 16-bit values, so an offset of 0x8000 or more reads as
					// negative and is rejected here.
					if (l_iCurrOffset < 0)
						return false;

					MessageItem._7CHeader_Or_TCINFO _7c_Header = new MessageItem._7CHeader_Or_TCINFO();
					l_oStream_HN.Seek(l_iCurrOffset, SeekOrigin.Begin);
					// Table header layout: a signature byte, a column-count byte, four 16-bit
					// offsets and three 32-bit references. Below, rgib[2] bounds the column data
					// offsets and rgib[3] is the width of one row in bytes.
					_7c_Header.Signature = l_bReader_HN.ReadByte();
					_7c_Header.ColsCount = l_bReader_HN.ReadByte();
					_7c_Header.rgib = new Int16[4];
					_7c_Header.rgib[0] = l_bReader_HN.ReadInt16();
					_7c_Header.rgib[1] = l_bReader_HN.ReadInt16();
					_7c_Header.rgib[2] = l_bReader_HN.ReadInt16();
					_7c_Header.rgib[3] = l_bReader_HN.ReadInt16();
					_7c_Header.b5Offset_Or_HidRowIndex = l_bReader_HN.ReadInt32();
					_7c_Header.Index2Offset_Or_HnidRows = l_bReader_HN.ReadInt32();
					_7c_Header.unknown_Or_HidIndex = l_bReader_HN.ReadInt32();

					System.Collections.ArrayList l_arrlstColumns = new ArrayList();
					for (l_iIndex = 0; l_iIndex < _7c_Header.ColsCount; l_iIndex++)
					{
						MessageItem._7CCol_Or_TCOLDESC _7c_Col = new MessageItem._7CCol_Or_TCOLDESC();
						// Each column descriptor takes 8 bytes. The first 16 bits become RefType,
						// which decides how the value is decoded; the next 16 bits become
						// ItemType, which names the column. Then come the offset within a row, a
						// size byte and a CEB byte.
						_7c_Col.RefType = l_bReader_HN.ReadInt16();
						_7c_Col.ItemType = l_bReader_HN.ReadInt16();
						_7c_Col.DataOffset = l_bReader_HN.ReadInt16();
						_7c_Col.Size = l_bReader_HN.ReadByte();
						_7c_Col.CEB = l_bReader_HN.ReadByte();
						// Descriptors whose offset is negative or beyond rgib[2] are dropped, so
						// the table can have fewer columns than ColsCount.
						if (_7c_Col.DataOffset >= 0 && _7c_Col.DataOffset <= _7c_Header.rgib[2])
							l_arrlstColumns.Add(_7c_Col);
					}

					Int32 l_iIndex2refType = 0;
					Int32 l_iIndex2index = 0;
					 readRefValue(_7c_Header.Index2Offset_Or_HnidRows, ref l_iIndex2refType, ref l_iIndex2index);
					l_iCurrOffset = 0; l_iNextOffset = 0;
                    l_iRecordSize = 0;
					// The row matrix size is the distance to the next allocation start. For
					// example, entries 0x200 and 0x260 give 96 bytes. A reference that is not a
					// heap id leaves the size at 0 here.
					if ((_7c_Header.Index2Offset_Or_HnidRows & 0x1F) == 0 && l_iIndex2index >= 0 && l_iIndex2index + 1 < l_arrlstRowIndexes.Count)
					{
						l_iCurrOffset = (Int16)l_arrlstRowIndexes[l_iIndex2index];
						l_iNextOffset = (Int16)l_arrlstRowIndexes[l_iIndex2index + 1];
						l_iRecordSize = l_iNextOffset - l_iCurrOffset;
					}
					if (l_iCurrOffset < 0 || l_iRecordSize < 0)
						return false;

					byte[] l_arrbyteRowData = null;
					l_oStream_HN.Seek(l_iCurrOffset, SeekOrigin.Begin);
					l_arrbyteRowData = l_bReader_HN.ReadBytes(l_iRecordSize);
					// A short read from the heap means the allocation runs past the block, so the
					// table is rejected.
					if (l_arrbyteRowData.Length != l_iRecordSize
						&& l_iRecordSize > 0)
					{
						return false;
					}
					// A row matrix too large for the heap is kept in a subnode of the table: then
					// the row reference is that subnode's id (low five bits not 0), not a heap id.
					byte[] l_arrbyteSubnodeRows = (_7c_Header.Index2Offset_Or_HnidRows & 0x1F) != 0
						? readSubnodeData(p_iEncryption, childNode.ListID, _7c_Header.Index2Offset_Or_HnidRows) : null;
					if (l_arrbyteSubnodeRows != null)
					{
						l_arrbyteRowData = l_arrbyteSubnodeRows;
						l_iRecordSize = l_arrbyteRowData.Length;
					}

					Stream l_oStream = null;
					BinaryReader l_bReader_Data = null;
					l_oStream = new MemoryStream(l_arrbyteRowData);
					l_bReader_Data = new BinaryReader(l_oStream);
					// The row count is the matrix size divided by the row width, and any remainder
					// is ignored. For example, 96 bytes with rgib[3] = 24 give 4 rows, and a width
					// of 0 gives no rows.
					Int32 l_iNoOfRecords = (_7c_Header.rgib[3] > 0) ? (l_iRecordSize / _7c_Header.rgib[3]) : 0;
					Int32 iValue = 0;
                    int l_iRefStartOffset, l_iRefEnd;
                    System.Collections.ArrayList l_arrOuterList = new System.Collections.ArrayList();

					for (l_iRowIndex = 0; l_iRowIndex < l_iNoOfRecords; l_iRowIndex++)
					{
						System.Collections.ArrayList l_arrInnerList = new System.Collections.ArrayList();
						foreach (MessageItem._7CCol_Or_TCOLDESC l_oCol_7C in l_arrlstColumns)
						{
							// Each cell is read from the column offset plus the row start. For
							// example, row 2 with a width of 24 and a column at offset 8 is read
							// from byte 56.
							l_oStream.Seek(l_oCol_7C.DataOffset + (l_iRowIndex * _7c_Header.rgib[3]), SeekOrigin.Begin);
                            MessageItem._7CDataElement l_oData_7C = new MessageItem._7CDataElement();
							l_oData_7C.RefType = l_oCol_7C.RefType;
							l_oData_7C.ItemType = l_oCol_7C.ItemType;
							l_oData_7C.Data = new byte[0];
							// A zero-size column adds no element to the row, so that cell is left
							// empty in the table.
							if (l_oCol_7C.Size > 0)
							{
								// For these variable-length types, the cell's first 4 bytes are a
								// heap reference. When it resolves to an allocation (type 0, index
								// above 0), Data is replaced by that allocation's bytes; otherwise
								// Data keeps the raw cell bytes.
								if (l_oData_7C.RefType == 0x0D || l_oData_7C.RefType == 0x1E
									|| l_oData_7C.RefType == 0x1F || l_oData_7C.RefType == 0x48
									|| l_oData_7C.RefType == 0x0102 || l_oData_7C.RefType == 0x1003
									|| l_oData_7C.RefType == 0x1006 || l_oData_7C.RefType == 0x101E
									|| l_oData_7C.RefType == 0x1102)
								{
									l_iRefStartOffset = 0; l_iRefEnd = 0;
                                    l_oData_7C.Data = l_bReader_Data.ReadBytes(l_oCol_7C.Size);
                                    if (l_oData_7C.Data.Length >= 4)
                                    {
                                        iValue = BitConverter.ToInt32(l_oData_7C.Data, 0);
                                        readRefValue(iValue, ref l_iRefStartOffset, ref l_iRefEnd);
                                        if (l_iRefStartOffset == 0 && l_iRefEnd > 0 && l_iRefEnd + 1 < l_arrlstRowIndexes.Count)
                                        {
                                            // l_iNoOfRecords was fixed before the loop, so reusing
                                            // l_iCurrOffset and l_iRecordSize here does not change
                                            // the row count.
                                            l_iCurrOffset = (Int16)l_arrlstRowIndexes[l_iRefEnd];
                                            l_iNextOffset = (Int16)l_arrlstRowIndexes[l_iRefEnd + 1];
                                            l_iRecordSize = l_iNextOffset - l_iCurrOffset;

                                            if (l_iCurrOffset >= 0 && l_iRecordSize >= 0)
                                            {
                                                // Get Raw data and Read to byte
                                                l_oStream_HN.Seek(l_iCurrOffset, SeekOrigin.Begin);
                                                l_oData_7C.Data = l_bReader_HN.ReadBytes(l_iRecordSize);
                                            }
                                        }
                                    }
								}
								else if (l_oData_7C.RefType == 0x02 || l_oData_7C.RefType == 0x03
									|| l_oData_7C.RefType == 0x04 || l_oData_7C.RefType == 0x05
									|| l_oData_7C.RefType == 0x06 || l_oData_7C.RefType == 0x07
                                    || l_oData_7C.RefType == 0x0A || l_oData_7C.RefType == 0x0B
                                    || l_oData_7C.RefType == 0x14 || l_oData_7C.RefType == 0x40)
								{
									// Fixed-size types keep their raw cell bytes; only a column
									// wider than 8 bytes is also tried as a heap reference.
									l_oData_7C.Data = l_bReader_Data.ReadBytes(l_oCol_7C.Size);
                                    if (l_oCol_7C.Size > 8)
                                    {
                                        l_iRefStartOffset = 0; l_iRefEnd = 0;
                                        iValue = BitConverter.ToInt32(l_oData_7C.Data, 0);
                                        readRefValue(iValue, ref l_iRefStartOffset, ref l_iRefEnd);
                                        if (l_iRefStartOffset == 0 && l_iRefEnd > 0 && l_iRefEnd + 1 < l_arrlstRowIndexes.Count)
                                        {
                                            l_iCurrOffset = (Int16)l_arrlstRowIndexes[l_iRefEnd];
                                            l_iNextOffset = (Int16)l_arrlstRowIndexes[l_iRefEnd + 1];
                                            l_iRecordSize = l_iNextOffset - l_iCurrOffset;

                                            if (l_iCurrOffset >= 0 && l_iRecordSize >= 0)
                                            {
                                                // Get Raw data and Read to byte
                                                l_oStream_HN.Seek(l_iCurrOffset, SeekOrigin.Begin);
                                                l_oData_7C.Data = l_bReader_HN.ReadBytes(l_iRecordSize);
                                            }
                                        }
                                    }
								}
								l_arrInnerList.Add(l_oData_7C);
							}
						}
						
						l_arrOuterList.Add(l_arrInnerList);
					}
					
					// Any exception while building the table is swallowed. Rows added before it
					// stay, the rest are lost, and the method still returns true.
					try
					{
						iValue = 0;
                        // Columns are named by ItemType in lowercase hex without padding, so
                        // 0x3001 becomes "3001". Two descriptors with the same ItemType make
                        // Columns.Add throw, and the catch below then leaves the table with no
                        // rows.
                        p_dataTable = new DataTable();
						foreach (MessageItem._7CCol_Or_TCOLDESC l_oCol_7C in l_arrlstColumns)
						{
							p_dataTable.Columns.Add(l_oCol_7C.ItemType.ToString("x"));
						}
                        string l_sValue = string.Empty;
                        l_iRefStartOffset = 0; l_iRefEnd = 0;
						foreach (ArrayList l_arrList in l_arrOuterList)
						{
							DataRow l_oRow = p_dataTable.NewRow();
							foreach(MessageItem._7CDataElement l_oData in l_arrList)
							{
                                l_sValue = string.Empty;
                                l_iRefStartOffset = 0;l_iRefEnd=0;
								string columnName = l_oData.ItemType.ToString("x");
                                // Every cell is stored as text. Types 0x0D, 0x1003, 0x1006, 0x101E
                                // and 0x1102 are collected above but none of these branches writes
                                // them, so those cells stay empty.
                                if (l_oData.RefType == 0x02)
								{
                                    // BitConverter throws when Data is shorter than the value it
                                    // reads, for example after a heap lookup returned an empty
                                    // allocation; that ends the whole conversion through the
                                    // catch.
                                    iValue = BitConverter.ToInt16(l_oData.Data, 0);									
                                    l_oRow[columnName] = iValue.ToString();
								}
								else if (l_oData.RefType == 0x03)
								{
                                    iValue = BitConverter.ToInt32(l_oData.Data, 0);
                                    l_oRow[columnName] = iValue.ToString();
								}
                                else if (l_oData.RefType == 0x04)
                                {
                                    l_oRow[columnName] = BitConverter.ToSingle(l_oData.Data, 0).ToString();
                                }
								else if (l_oData.RefType == 0x05)
								{
									l_oRow[columnName] = BitConverter.ToDouble(l_oData.Data, 0).ToString();
								}
								else if (l_oData.RefType == 0x06)
								{
                                    Int64 l_iValue = BitConverter.ToInt64(l_oData.Data, 0);
									l_oRow[columnName] = l_iValue.ToString();
								}
								else if (l_oData.RefType == 0x07)
								{
									// Type 0x07 is a floating-point count of days since 30 December
									// 1899 (an OLE Automation date), shown in the current
									// culture's format; type 0x40 below is FILETIME ticks.
									DateTime l_oDateVal = DateTime.FromOADate(BitConverter.ToDouble(l_oData.Data, 0));
									l_oRow[columnName] = l_oDateVal.ToString();
								}
                                else if (l_oData.RefType == 0x0A)
                                {
									iValue = BitConverter.ToInt32(l_oData.Data, 0);
                                    l_oRow[columnName] = iValue.ToString();
                                }
                                else if (l_oData.RefType == 0x0B)
                                {
                                    // Only the first byte is tested, and any nonzero value gives
                                    // "1".
                                    if (BitConverter.ToBoolean(l_oData.Data, 0))
                                        l_oRow[columnName] = "1";
                                    else
                                        l_oRow[columnName] = "0";
                                }
								else if (l_oData.RefType == 0x14)
								{
                                    Int64 l_iValue = BitConverter.ToInt64(l_oData.Data, 0);
									l_oRow[columnName] = l_iValue.ToString();
								}
								else if (l_oData.RefType == 0x40)
								{
									// FromFileTime converts the ticks to local time before
									// formatting.
									DateTime l_oDateVal = DateTime.FromFileTime(BitConverter.ToInt64(l_oData.Data, 0));
									l_oRow[columnName] = l_oDateVal.ToString();
								}
								else if (l_oData.RefType == 0x1E)
								{
                                    // Each byte is taken as an ISO-8859-1 character, re-encoded to
                                    // UTF-8 and decoded again, so every input byte becomes exactly
                                    // one character.
                                    l_sValue = System.Text.UTF8Encoding.UTF8.GetString(System.Text.UTF8Encoding.Convert(System.Text.Encoding.GetEncoding("iso-8859-1"), System.Text.Encoding.UTF8, l_oData.Data));
									l_oRow[columnName] = l_sValue;
								}
								else if (l_oData.RefType == 0x1f)
								{
                                    // Type 0x1F is decoded as little-endian UTF-16 over the whole
                                    // buffer.
                                    l_sValue = System.Text.UnicodeEncoding.Unicode.GetString(l_oData.Data, 0, l_oData.Data.Length);
									l_oRow[columnName] = l_sValue;
								}
								else if (l_oData.RefType == 0x48)
								{
									// A GUID needs exactly 16 bytes; any other length leaves the
									// cell empty.
									if (l_oData.Data.Length == 16)
									{
										Guid g = new Guid(l_oData.Data);
										l_oRow[columnName] = g.ToString();
									}
								}
                                else if (l_oData.RefType == 0x0102)
                                {
                                    StringBuilder l_sStringBuilder;
                                    // Binary values are shown as the hex text built by
                                    // hexBytesToString.
                                    hexBytesToString(l_oData.Data, 0, l_oData.Data.Length, out l_sStringBuilder);
                                    l_oRow[columnName] = l_sStringBuilder;
                                }
							}
							p_dataTable.Rows.Add(l_oRow);
						}
					}
					catch (Exception)
					{

					}
					
				}
			}
			// true is also returned when the DescID is unknown or the heap signature or page-map
			// checks fail at the outer level, leaving p_dataTable empty.
			return true;
		}
		#endregion

		#region readSubnodeLeafBlock
		/// <summary>
		/// read sub node
		/// generates OST Child Node Entries Leaf Blocks
		/// </summary>
		/// <param name="p_LIDNode"></param>
		/// <param name="p_contTblObj"></param>	
		[MethodImpl(MethodImplOptions.NoInlining)]
        protected override void readSubnodeLeafBlock(ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
		{
			// Leaf block header: 2 skipped bytes, then a 16-bit entry count. Entries of 12 bytes
			// start at offset 4, each holding an id, a descriptor-block id and a list-block id.
			m_fileStream.Seek(p_LIDNode.Offset, SeekOrigin.Begin);
            m_BinaryReader.ReadInt16();
			int l_icEnt = (UInt16)(m_BinaryReader.ReadInt16());           

			int l_icount = 0;
			BTreeIndexLeafNode l_DIDNodeObj = new BTreeIndexLeafNode(), l_LNodeObj = new BTreeIndexLeafNode();
            if (p_contTblObj.SLNodes == null)
            {
                p_contTblObj.SLNodes = new System.Collections.ArrayList();
            }
            // Entries are appended to the item's shared SLNodes list, so repeated calls, one per
            // leaf under an intermediate block, accumulate into one list.
            ArrayList l_daList = p_contTblObj.SLNodes;
			bool l_bIsThere = false, l_bIsNull = false;
            // The read position is tracked separately and re-seeked each pass. For example, the
            // third entry starts at Offset + 4 + 24.
            long readOffset = p_LIDNode.Offset + 4;
            for (l_icount = 0; l_icount < l_icEnt && (readOffset + 12) < m_fileStream.Length; l_icount++)
			{
                m_fileStream.Seek(readOffset, SeekOrigin.Begin);

				SubnodeLeafEntry l_oSLEntNode;
				l_oSLEntNode = new SubnodeLeafEntry();
				l_oSLEntNode.FileOffset = m_fileStream.Position;
				// ReadInt32 sign-extends into a long, and the mask keeps the unsigned value, so a
				// stored -2 becomes 0xFFFFFFFE.
				l_oSLEntNode.Id = m_BinaryReader.ReadInt32() & 0xffffffff;
				l_oSLEntNode.DescID = m_BinaryReader.ReadInt32() & 0xffffffff;
				l_oSLEntNode.ListID = m_BinaryReader.ReadInt32() & 0xffffffff;
				// The low bit of both block ids is cleared before they are looked up.
				l_oSLEntNode.DescID = l_oSLEntNode.DescID & 0xfffffffe;
				l_oSLEntNode.ListID = l_oSLEntNode.ListID & 0xfffffffe;

				readOffset += 12;

				// An entry is kept only when its descriptor block exists in the index, and its
				// list block is either absent (id 0) or also in the index.
				l_bIsThere = (l_oSLEntNode.DescID > 0) ? m_uniqueIndexDictList.TryGetValue(l_oSLEntNode.DescID, out l_DIDNodeObj): false;
				l_bIsNull = (l_oSLEntNode.ListID != 0) ? m_uniqueIndexDictList.TryGetValue(l_oSLEntNode.ListID, out l_LNodeObj): true ;

                if (l_bIsThere == true)
                {
                    if (l_bIsNull == true)
                    {
                        l_daList.Add(l_oSLEntNode);
                    }
                }

			}
		}
        #endregion

		#region readSubnodeIntermediateBlock
		/// <summary>
        /// read sub node
        /// generates OST Child Node Entries Intermediate Blocks
		/// </summary>
		/// <param name="p_LIDNode"></param>
		/// <param name="p_contTblObj"></param>
		[MethodImpl(MethodImplOptions.NoInlining)]
        protected override void readSubnodeIntermediateBlock(ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
		{
			// Intermediate block header matches the leaf block: 2 skipped bytes and a 16-bit
			// count. Its 8-byte entries, starting at offset 4, hold an id and the id of a leaf
			// block.
			m_fileStream.Seek(p_LIDNode.Offset, SeekOrigin.Begin);
            m_BinaryReader.ReadInt16();
			int l_icEnt = (UInt16)(m_BinaryReader.ReadInt16());
			
			int l_icount = 0;
            BTreeIndexLeafNode l_DIDNodeObj = new BTreeIndexLeafNode();
            if (p_contTblObj.SINodes == null)
            {
                p_contTblObj.SINodes = new System.Collections.ArrayList();
            }
            ArrayList l_daList = p_contTblObj.SINodes;
			bool l_bIsThere = false;
            long readOffset = p_LIDNode.Offset + 4;
            for (l_icount = 0; l_icount < l_icEnt && (readOffset + 8) < m_fileStream.Length; l_icount++)
			{
				// The seek is needed every pass because readSubnodeLeafBlock moves the shared file
				// stream to another block.
				m_fileStream.Seek(readOffset, SeekOrigin.Begin);

				SubnodeIntermediateEntry l_oSINode = new SubnodeIntermediateEntry();

				l_oSINode.FileOffset = m_fileStream.Position;
				l_oSINode.Id = m_BinaryReader.ReadInt32() & 0xffffffff;
				l_oSINode.DescID = m_BinaryReader.ReadInt32() & 0xffffffff;
				l_oSINode.DescID = l_oSINode.DescID & 0xfffffffe;

				readOffset += 8;
                l_bIsThere = (l_oSINode.DescID > 0 )? m_uniqueIndexDictList.TryGetValue(l_oSINode.DescID, out l_DIDNodeObj): false;
				 
				// Each resolved leaf block is recorded in SINodes and read at once, so its leaf
				// entries land in SLNodes in the same order as this block lists them.
				if (l_bIsThere)
				{
                    l_daList.Add(l_oSINode);
					readSubnodeLeafBlock(ref l_DIDNodeObj, ref p_contTblObj);
				}

				
			}
		}
		#endregion

		#region readXXBlock
		/// <summary>
		/// Reads a two-level list. The first block lists index blocks, each index block lists data
		/// blocks, and all the data blocks are decrypted in order into ByteArrPages. Each page is
		/// then parsed by readPageMetaData, and the mapping record by readMappingRecord. It returns
		/// true only when every listed id resolved and every page decrypted and parsed; otherwise
		/// it returns false, logging any exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool readXXBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
		{
			BTreeIndexLeafNode oIndexNode;
			BTreeIndexLeafNode l_DIDNodeObj;
			ArrayList l_daXXNodes = null;
			int iNumEntries = 0;
			UInt32 cbEnt = 0;
			UInt32 cbSize = 0;
			Int64 l_ID = 0;
            int l_iCount = 0, l_iEncryption = 0;

			try
			{
				m_fileStream.Seek(p_IndexNodeObj.Offset, SeekOrigin.Begin);
                m_BinaryReader.ReadInt16();
				iNumEntries = (UInt16)m_BinaryReader.ReadInt16();
				cbEnt = m_BinaryReader.ReadUInt32();
				// The 32-bit total from the top block's header becomes the item Size before any
				// child is read.
				p_contItemObj.Size = (Int32)cbEnt;

				l_daXXNodes = new ArrayList();
				m_fileStream.Seek(p_IndexNodeObj.Offset + 8, SeekOrigin.Begin);
				l_iCount = 0;
                for (l_iCount = 0; l_iCount < iNumEntries && (m_fileStream.Position + 4) < m_fileStream.Length; l_iCount++)
				{
					l_ID = 0;
					l_DIDNodeObj = new BTreeIndexLeafNode();
					l_ID = m_BinaryReader.ReadInt32() & 0xffffffff;
					l_ID = l_ID & 0xfffffffeL;
					if (l_ID > 0 && m_uniqueIndexDictList.TryGetValue(l_ID, out l_DIDNodeObj))
					{
						l_daXXNodes.Add(l_DIDNodeObj);
					}
					else
					{
						break;
					}
				}
				if ((null != l_daXXNodes) && (l_daXXNodes.Count != iNumEntries))
					return false;
		
				// DescIDNodes is replaced, so ids from an earlier read of this item are discarded;
				// readXBlock instead appends to it.
				p_contItemObj.DescIDNodes = new ArrayList();
                ArrayList l_daChildNodesList = p_contItemObj.DescIDNodes;
				l_iCount = 0;
				cbEnt = 0;
				foreach (BTreeIndexLeafNode oChildNode in l_daXXNodes)
				{
					m_fileStream.Seek(oChildNode.Offset, SeekOrigin.Begin);
                    m_BinaryReader.ReadInt16();
					iNumEntries = (UInt16)m_BinaryReader.ReadInt16();
					cbEnt = m_BinaryReader.ReadUInt32();
					l_iCount += iNumEntries;
					cbSize += cbEnt;
					l_DIDNodeObj = oChildNode;
					// Only child lists whose type is NDB_CRYPT_CYCLIC are expanded. Any other
					// child still adds its count to l_iCount, so the check after the loop then
					// fails.
					if (getEncryptionType(ref l_iEncryption, ref l_DIDNodeObj)
						&& l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_CYCLIC)
					{
						m_fileStream.Seek(oChildNode.Offset + 8, SeekOrigin.Begin);
						l_ID = 0;
						
                        for (int l_iIndex = 0; l_iIndex < iNumEntries && (m_fileStream.Position + 4) < m_fileStream.Length; l_iIndex++)
						{
							l_ID = 0;
							l_DIDNodeObj = new BTreeIndexLeafNode();
							// Masking, casting back to Int32 and widening again gives the same
							// unsigned id, so a stored -1 becomes 0xFFFFFFFE after the low bit is
							// cleared.
							l_ID = (Int32)(m_BinaryReader.ReadInt32() & 0xffffffff);
							l_ID = l_ID & 0xfffffffeL;
							if (l_ID > 0)
							{
                                if (m_uniqueIndexDictList.TryGetValue(l_ID, out l_DIDNodeObj))
								{
									l_daChildNodesList.Add(l_DIDNodeObj);
								}
								else
								{
									break;
								}
							}
							else
							{
								break;
							}
						}
					}
				}

				if ((null != l_daChildNodesList) && (l_daChildNodesList.Count != l_iCount))
					return false;

				if ((null != l_daChildNodesList) && (l_daChildNodesList.Count >= 1))
				{
					// The type of the first data block decides the decryption of every data block,
					// and only the listed values are accepted.
					oIndexNode = (BTreeIndexLeafNode)l_daChildNodesList[0];					
					getEncryptionType(ref l_iEncryption, ref oIndexNode);
				}
				else
				{
					return false;
				}
				
				if (l_iEncryption != (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT &&
					l_iEncryption != 2 &&
					l_iEncryption != 0 &&
                    l_iEncryption != 9 &&
                    l_iEncryption != 10 &&
                    l_iEncryption != 8)
					return false;
				
				if (null == p_contItemObj.ByteArrPages)
					p_contItemObj.ByteArrPages = new ArrayList();
				
				if (l_iCount == l_daChildNodesList.Count)
				{
                    foreach (BTreeIndexLeafNode node in l_daChildNodesList)
					{
                        // A failed decrypt stops the loop, leaving fewer pages than l_iCount, so
                        // the method ends at the final return false.
                        if (false == decryptNodePage(l_iEncryption, node, ref p_contItemObj))
						{
							break;
						}
					}
				}

                // The page count includes pages already held in ByteArrPages before this call, so
                // a non-empty list makes this test fail.
                if (p_contItemObj.ByteArrPages.Count == l_iCount)
                {
                    p_contItemObj.PDataPages = new ArrayList();
                    for (int i = 0; i < p_contItemObj.ByteArrPages.Count; i++)
                    {
                        if (false == readPageMetaData(i, ref p_contItemObj))
                        {
                            return false;
                        }
                    }
                    if (false == readMappingRecord(ref p_iMailItemType, ref p_contItemObj))
                    {
                        return false;
                    }

                    return true;

                }
                
			}
			catch (System.Exception l_Err)
			{
				m_objLogFile.Fatal(l_Err.Message);
				m_objLogFile.Fatal(l_Err.StackTrace);
				return false;
			}
			return false;
		}
		#endregion

		#region readXBlock
		/// <summary>
		/// Reads a one-level list whose ids point straight at data blocks. It appends them to
		/// DescIDNodes, records the first block's type in EnryptionType, decrypts each block into
		/// ByteArrPages, and then parses the pages and the mapping record. It returns false on a
		/// short list, an unaccepted type, or any failed step.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool readXBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
		{
			BTreeIndexLeafNode l_DIDNodeObj, oIndexNode;
            ArrayList l_daListNodes = null;
			Int32 iNumEntries = 0;
			Int32 cbSize = 0;
			Int64 l_ID = 0;
            int l_iCount = 0, l_iEncryption = 0;

			try
			{
				m_fileStream.Seek(p_IndexNodeObj.Offset, SeekOrigin.Begin);
                m_BinaryReader.ReadInt16();
				iNumEntries = (UInt16)m_BinaryReader.ReadInt16();
				cbSize = m_BinaryReader.ReadInt32();
				p_contItemObj.Size = cbSize;

				// Existing entries in DescIDNodes are kept, and they count in the comparison with
				// iNumEntries below.
				if (p_contItemObj.DescIDNodes == null)
				{
					p_contItemObj.DescIDNodes = new ArrayList();
				}
				l_daListNodes = p_contItemObj.DescIDNodes;
			
				for (l_iCount = 0;l_iCount < iNumEntries && (m_fileStream.Position + 4) < m_fileStream.Length ;l_iCount++)			
				{
					l_ID = 0;
					l_DIDNodeObj = new BTreeIndexLeafNode();
					l_ID = (Int32)(m_BinaryReader.ReadInt32() & 0xffffffff);
					l_ID = l_ID & 0xfffffffeL;
					if (l_ID > 0 && m_uniqueIndexDictList.TryGetValue(l_ID, out l_DIDNodeObj))
					{
						l_daListNodes.Add(l_DIDNodeObj);
					}
					else
					{
						break;
					}
				}
				if ((null != l_daListNodes) && (l_daListNodes.Count != iNumEntries))
					return false;
				
				if ((null != l_daListNodes) && (l_daListNodes.Count >= 1))
				{
					oIndexNode = (BTreeIndexLeafNode)l_daListNodes[0];
					
					getEncryptionType(ref l_iEncryption, ref oIndexNode);
					// The recorded type is the EnryptionType that readLTPDirectData consults when
					// it decrypts direct data for the same item.
					p_contItemObj.EnryptionType = l_iEncryption;
				}
				else
				{
					return false;
				}

                if (l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT
                    || l_iEncryption == 2
                    || l_iEncryption == 0
                    || l_iEncryption == 9
                    || l_iEncryption == 10
                    || l_iEncryption == 8)
                { }
                else
                {
                    return false;
                }
				if (null == p_contItemObj.ByteArrPages)
					p_contItemObj.ByteArrPages = new ArrayList();

				if (l_iCount == l_daListNodes.Count)
				{
					foreach (BTreeIndexLeafNode node in l_daListNodes)
					{						
                        // Unlike readXXBlock, a single failed decrypt returns false at once.
                        if (false == decryptNodePage(l_iEncryption, node, ref p_contItemObj))
						{
							return false;
						}
					}
				}


				if (l_daListNodes.Count == l_iCount)
				{
					// An existing PDataPages list is reused, so page metadata is added to it
					// rather than starting fresh.
					if (null == p_contItemObj.PDataPages)
						p_contItemObj.PDataPages = new ArrayList();
					// byteArrPages has Raw Data

                    for (int i = 0; i < p_contItemObj.ByteArrPages.Count; i++)
					{
						if (false == readPageMetaData(i, ref p_contItemObj))
						{
							return false;
						}
					}

					if (false == readMappingRecord(ref p_iMailItemType, ref p_contItemObj))
					{
						return false;
					}
					return true;
				}
			}
			catch (System.Exception l_Err)
			{
				m_objLogFile.Fatal(l_Err.Message);
				m_objLogFile.Fatal(l_Err.StackTrace);
				return false;
			}
			return false;
		}
		#endregion
	}
}
