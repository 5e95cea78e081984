/*
 * Decodes the property data of a message item held in memory as byte pages, each with a list of
 * record start offsets. read7CRows reads a table header record, its column descriptors and a
 * second header record. It then splits the row data into fixed-width rows, replacing referenced
 * cells with the bytes of the record they point to. It stores the row data's page and record
 * numbers in the item's MapPageNo and MapRecordNo. readMappingRecord reads 8-byte property entries
 * from the record named by those same two fields into DataItems, and uses getMailItemType on
 * entries of item type 0x1A. getItemValue picks a reader by RefType, and each reader uses
 * readRefValuefull to find the bytes either in ListDNodesItemsData or between two successive page
 * offsets.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Runtime.InteropServices;
using log4net;

namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager 
	{
		#region Methods

		// Method to read 7c columns
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool read7CRows(ref MessageItem p_contItemObj) 
		{
			// Returns true when rows were built, or when the header gives no row data. Returns
			// false when the item type is not 0x7cec, a signature does not match, a reference is
			// out of range, or any exception is thrown.
			int iOffset = 0;
			int iTableSize = 0;
			int iByteOffset = 0;
			int iByteOffset1 = 0;
			int iRowNo = 0;
			int iHeaderPageNo = 0;
			int iHeaderRecordNo = 0;
			int iRefPageNo = 0;
			int iRefRecordNo = 0;
			int iCellRef = 0;
			int iRowCount = 0;
			byte[] arrByteData = null;

			System.IO.Stream fs = null;
			System.IO.BinaryReader br = null;
			System.IO.Stream fsMem = null;
			System.IO.BinaryReader brMem = null;
			
			MessageItem._7CHeader_Or_TCINFO header;
			System.Collections.ArrayList TCOLDESCs;
			int colIndex;

			MessageItem._7CCol_Or_TCOLDESC column_data;
			MessageItem.ListDNodeItem listnode;

			try
			{
				// Check the RefValue against page count and index list
				if (p_contItemObj.Type == 0x7cec) 
				{
					iHeaderPageNo = 0;
					iHeaderRecordNo = 0;

					// readRefValue fills a page number and a record number from the reference. The
					// header record starts at IndexArray[record] within ByteArrPages[page].
					readRefValue(p_contItemObj.RefValue, ref iHeaderPageNo, ref iHeaderRecordNo);
				
					iOffset = 0;
					iTableSize = 0;
					iByteOffset = 0;

					// Open stream & Read 7C Header and set column infomartion
					if (iHeaderPageNo >= 0 && iHeaderPageNo < p_contItemObj.ByteArrPages.Count  && 
						iHeaderPageNo < p_contItemObj.PDataPages.Count &&
						iHeaderRecordNo >= 0 && iHeaderRecordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[iHeaderPageNo]).IndexArray.Count) 
					{
						arrByteData = (byte[])p_contItemObj.ByteArrPages[iHeaderPageNo];
						fs = new System.IO.MemoryStream(arrByteData);
						br= new System.IO.BinaryReader(fs);

						// Create new bct header item
						p_contItemObj._7CHeader = new MessageItem._7CHeader_Or_TCINFO();
						header = p_contItemObj._7CHeader;
						fs.Position = (int)((MessageItem.PageData)p_contItemObj.PDataPages[iHeaderPageNo]).IndexArray[iHeaderRecordNo];

						// The header is two bytes, four Int16 values and three Int32 values, 22
						// bytes in all. The signature is tested only after every field is read, so
						// on a mismatch _7CHeader has already been replaced before false is
						// returned.
						header.Signature = br.ReadByte();
						header.ColsCount = br.ReadByte();
						header.rgib = new short[4];
						header.rgib[0] = br.ReadInt16();
						header.rgib[1] = br.ReadInt16();
						header.rgib[2] = br.ReadInt16();
						header.rgib[3] = br.ReadInt16();
						header.b5Offset_Or_HidRowIndex = br.ReadInt32();
						header.Index2Offset_Or_HnidRows = br.ReadInt32();
						header.unknown_Or_HidIndex = br.ReadInt32();
						if (header.Signature != 0x7C)
						{
							return false;
						}

						p_contItemObj._7CColumns = new System.Collections.ArrayList();
						TCOLDESCs = p_contItemObj._7CColumns;

						// Read columns according to Header information
						for (colIndex = 0; colIndex < header.ColsCount; colIndex++) 
						{
							column_data = new MessageItem._7CCol_Or_TCOLDESC();

							// Each descriptor is 8 bytes (2+2+2+1+1). A descriptor whose
							// DataOffset is past rgib[2] is still read, so the stream stays on the
							// next descriptor, but it is not kept in _7CColumns.
							column_data.RefType = br.ReadInt16();
							column_data.ItemType = br.ReadInt16();
							column_data.DataOffset = br.ReadInt16();
							column_data.Size = br.ReadByte();
							column_data.CEB = br.ReadByte();

							if (column_data.DataOffset <= header.rgib[2]) 
							{
								TCOLDESCs.Add(column_data);
							}
						}

						// 7c Row Array read as per header information
						readRefValue(header.b5Offset_Or_HidRowIndex, ref iRefPageNo, ref iRefRecordNo);
						// The second header is read only when its reference is in range. When it
						// is not, the test below uses whatever Type b5HeaderObj already holds.
						if (iRefPageNo >= 0 && iRefPageNo < p_contItemObj.ByteArrPages.Count && 
							iRefRecordNo >= 0 && iRefRecordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[iRefPageNo]).IndexArray.Count) 
						{
							arrByteData = (byte[])p_contItemObj.ByteArrPages[iRefPageNo];
							fs = new System.IO.MemoryStream(arrByteData);
							br= new System.IO.BinaryReader(fs);
							fs.Position =  (int)((MessageItem.PageData)p_contItemObj.PDataPages[iRefPageNo]).IndexArray[iRefRecordNo];
							p_contItemObj.b5HeaderObj.Type = br.ReadByte();
							p_contItemObj.b5HeaderObj.IdentifierSize = br.ReadByte();
							p_contItemObj.b5HeaderObj.ValueSize = br.ReadByte();
							p_contItemObj.b5HeaderObj.Level = br.ReadByte();
							p_contItemObj.b5HeaderObj.RefValue = br.ReadInt32();
						}

						if (p_contItemObj.b5HeaderObj.Type != 0xB5)
						{
							return false;
						}

						iHeaderPageNo = 0;
						iByteOffset = 0;
						iByteOffset1 = 0;
						arrByteData = null;
						fs = null;
						br = null;

						// A zero row reference returns true with the header and columns set but
						// without creating _7CRows, so any earlier _7CRows list stays on the item.
						if (p_contItemObj._7CHeader.Index2Offset_Or_HnidRows == 0)
						{
							return true;
						}
						
						readRefValue(p_contItemObj._7CHeader.Index2Offset_Or_HnidRows, ref p_contItemObj.MapPageNo, ref p_contItemObj.MapRecordNo);

						// Get byte array of HID record according to column data
						if ((p_contItemObj._7CHeader.Index2Offset_Or_HnidRows & 0x1F) == 0x1F) 
						{
							// A reference whose low five bits are all set names a list-node entry,
							// looked up by the whole value. Its RawData is the row data as is.
							if (p_contItemObj.ListDNodesItemsData.TryGetValue(p_contItemObj._7CHeader.Index2Offset_Or_HnidRows, out listnode)) 
							{
								arrByteData = listnode.RawData;
							}
							else
							{
								return false;
							}
						}
						else if ((p_contItemObj._7CHeader.Index2Offset_Or_HnidRows & 0x1F) != 0x1F &&
							p_contItemObj.MapPageNo >= 0 && p_contItemObj.MapPageNo < p_contItemObj.ByteArrPages.Count &&
							p_contItemObj.MapPageNo < p_contItemObj.PDataPages.Count) 
						{
							if (p_contItemObj.MapRecordNo >= 0 && p_contItemObj.MapRecordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count) 
							{
								iTableSize = 0;
								iByteOffset = 0;
								iByteOffset1 = 0;

								// Otherwise the row data is the span from this record's start
								// offset up to the next record's start offset in the same page.
								iByteOffset = (int)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo];
								if (p_contItemObj.MapRecordNo + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count) 
								{
									iByteOffset1 = (int)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo + 1];
								}

								// Example: offsets 0x40 and 0x100 give 192 bytes. When the record
								// is the last in its page, iByteOffset1 stays 0, so the size is
								// negative and the method returns false.
								iTableSize = iByteOffset1 - iByteOffset;
								if (iTableSize <= 0 || iByteOffset + iTableSize >((byte[])p_contItemObj.ByteArrPages[p_contItemObj.MapPageNo]).Length) 
								{
									return false;
								}

								arrByteData = new byte[iTableSize];
								Array.Copy((byte[])p_contItemObj.ByteArrPages[p_contItemObj.MapPageNo], iByteOffset, arrByteData, 0, iTableSize);
							}
						}
						else 
						{
							return false;
						}
					}
				}

				// This also catches every path that left arrByteData null: an item type other than
				// 0x7cec, an out-of-range header reference, or an out-of-range MapRecordNo.
				if (arrByteData == null || arrByteData.Length <= 0) 
				{
					return false;
				}

				fs = new System.IO.MemoryStream(arrByteData);
				br= new System.IO.BinaryReader(fs);

				// rgib[3] is the row width. Example: 192 bytes with width 24 gives 8 rows, and any
				// leftover bytes are ignored. A width of 0 throws DivideByZeroException, which the
				// catch turns into false.
				iRowCount = arrByteData.Length / p_contItemObj._7CHeader.rgib[3];
				p_contItemObj._7CRows = new System.Collections.ArrayList();
				System.Collections.ArrayList rows = p_contItemObj._7CRows;

				MessageItem._7CDataElement element;

				// Each cell is read at DataOffset + row × width. Example: DataOffset 8, width 24,
				// row 2 gives position 56.
				for (iRowNo = 0; iRowNo < iRowCount; iRowNo++) 
				{
					System.Collections.ArrayList itemList = new System.Collections.ArrayList();

					// For every column the row item , read and add to data item list
					foreach (MessageItem._7CCol_Or_TCOLDESC TCOLDESC in p_contItemObj._7CColumns) 
					{	
						// Column wise offset seek
						fs.Seek(TCOLDESC.DataOffset + (iRowNo * p_contItemObj._7CHeader.rgib[3]), SeekOrigin.Begin);
						// An element is added only for a column with Size > 0. So a row list can
						// be shorter than _7CColumns, and an element's position need not match its
						// column's position.
						element = new MessageItem._7CDataElement();
						element.RefType = TCOLDESC.RefType;
						element.ItemType = TCOLDESC.ItemType;
						element.Data = new byte[0];

						if (TCOLDESC.Size > 0) 
						{
							if (element.RefType == 0x0D ||
								element.RefType == 0x1E ||
								element.RefType == 0x1F ||
								element.RefType == 0x48 ||
								element.RefType == 0x0102 ||
								element.RefType == 0x1003 ||
								element.RefType == 0x1006 ||
								element.RefType == 0x101E || 
								element.RefType == 0x1102)
							{
								// For these types the cell holds a reference. Its first four bytes
								// are resolved, and Data is replaced by the referenced record's
								// bytes.
								iRefPageNo = 0;
								iRefRecordNo = 0;
								element.Data = br.ReadBytes(TCOLDESC.Size);
								// ToInt32 needs at least four bytes. A smaller cell, or a short
								// read at the end of the buffer, throws, and the whole method
								// returns false.
								iCellRef = BitConverter.ToInt32(element.Data, 0);
								readRefValue(iCellRef, ref iRefPageNo, ref iRefRecordNo);
	
								if (iRefPageNo >=0 && iRefPageNo < p_contItemObj.ByteArrPages.Count && 
									iRefPageNo < p_contItemObj.PDataPages.Count) 
								{
									fsMem = new System.IO.MemoryStream((byte[])p_contItemObj.ByteArrPages[iRefPageNo]);
									brMem = new System.IO.BinaryReader(fsMem);
									// The referenced record must have a following record to give
									// an end offset. The last record of a page, or an out-of-range
									// reference, leaves Data as the raw cell bytes.
									if (iRefRecordNo >= 0 && iRefRecordNo + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[iRefPageNo]).IndexArray.Count) 
									{
										iOffset = (int)((MessageItem.PageData)p_contItemObj.PDataPages[iRefPageNo]).IndexArray[iRefRecordNo];
										iByteOffset1 = (int)((MessageItem.PageData)p_contItemObj.PDataPages[iRefPageNo]).IndexArray[iRefRecordNo + 1];
										// Example: offsets 0x200 and 0x230 give 48 bytes read from
										// 0x200.
										iTableSize = iByteOffset1 - iOffset;
										fsMem.Seek(iOffset, System.IO.SeekOrigin.Begin);
										element.Data = brMem.ReadBytes(iTableSize);
									}
								}
							} 
							else if (element.RefType == 0x02 ||
								element.RefType == 0x03 ||
								element.RefType == 0x04 ||
								element.RefType == 0x05 ||
								element.RefType == 0x06 ||
								element.RefType == 0x07 ||
								element.RefType == 0x0A ||
								element.RefType == 0x0B ||
								element.RefType == 0x14 ||
								element.RefType == 0x40)
							{
								// Read the data item in this column
								element.Data = br.ReadBytes(TCOLDESC.Size);

								// A fixed-size value is taken as a reference only when the cell is
								// wider than 8 bytes. Cells of 8 bytes or less keep their raw
								// bytes.
								if (TCOLDESC.Size > 8) 
								{
									iRefPageNo = 0;
									iRefRecordNo = 0;
									iCellRef = BitConverter.ToInt32(element.Data, 0);
									readRefValue(iCellRef, ref iRefPageNo, ref iRefRecordNo);
									if (iRefPageNo >=0 && iRefPageNo < p_contItemObj.ByteArrPages.Count && 
										iRefPageNo < p_contItemObj.PDataPages.Count) 
									{
										fsMem = new System.IO.MemoryStream((byte[])p_contItemObj.ByteArrPages[iRefPageNo]);
										brMem = new System.IO.BinaryReader(fsMem);
										if (iRefRecordNo >= 0 && iRefRecordNo + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[iRefPageNo]).IndexArray.Count) 
										{
											iOffset = (int)((MessageItem.PageData)p_contItemObj.PDataPages[iRefPageNo]).IndexArray[iRefRecordNo];
											iByteOffset1 = (int)((MessageItem.PageData)p_contItemObj.PDataPages[iRefPageNo]).IndexArray[iRefRecordNo + 1];
											iTableSize = iByteOffset1 - iOffset;

											fsMem.Seek(iOffset, System.IO.SeekOrigin.Begin);
											element.Data = brMem.ReadBytes(iTableSize);
										}
									}
								}
							}
							// Types in neither list are still added, with empty Data.
							itemList.Add(element);
						}
					}
					rows.Add(itemList);
				}
				return true;
			}
			catch (System.Exception ex) 
			{
				// Any exception is logged with the map page and record numbers, and the caller
				// gets false. Rows built so far stay in _7CRows.
				PSTReaderManager.m_objLogFile.Fatal("readMappingRecord : Exception reading Map record(MapPageNo,MapRecordNo)=(" + p_contItemObj.MapPageNo.ToString() + "," + p_contItemObj.MapRecordNo.ToString() + "); Exception : " + ex.Message);
				return false;
			}
		}

		// Method to read mapping record
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override bool readMappingRecord(ref int p_iMailItemType, ref MessageItem p_contItemObj) 
		{
			// Fills DataItems from the record at MapPageNo/MapRecordNo and sets p_iMailItemType
			// from any 0x1A entry. Returns false only for an out-of-range page or an exception. An
			// out-of-range record number, including 0, returns true with DataItems and
			// p_iMailItemType untouched.
			int iOffset;
			int iTableSize;
			int iValue;
			int iIndex;

			byte[] arrByteData = null;
			System.IO.Stream fs = null;
			System.IO.BinaryReader br = null;

			System.IO.StreamWriter sw = null;
			System.IO.FileInfo fi;
			string dumpFilePath;

			MessageItem.listdata data;
			
			try 
			{
				// Valid if RefValue of Map record is in side page count and idnex list count
				if (p_contItemObj.MapPageNo >= 0 && p_contItemObj.MapPageNo < p_contItemObj.ByteArrPages.Count &&
					p_contItemObj.MapPageNo < p_contItemObj.PDataPages.Count) 
				{
					if (p_contItemObj.MapRecordNo > 0 && p_contItemObj.MapRecordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count) 
					{
						
						arrByteData = (byte[])p_contItemObj.ByteArrPages[p_contItemObj.MapPageNo];

						// Open stream
						fs = new System.IO.MemoryStream(arrByteData);
						br = new System.IO.BinaryReader(fs);	
						iOffset = 0;
						iTableSize = 0;
						fs.Position = (int)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo];

						// The entry count is (next start - this start) / 8. Example: 0x20 and 0x80
						// give 96 / 8 = 12 entries. For the last record iOffset stays 0, the count
						// is negative, the loop does not run, and DataItems is left empty.
						iTableSize = (int)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo];
						if (p_contItemObj.MapRecordNo + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count) 
						{
							iOffset = (int)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo + 1];
						}

						// Calculate no of item based on stribute
						iTableSize = (iOffset - iTableSize) / 8;
						p_contItemObj.DataItems = new System.Collections.ArrayList();

						/////////////////////////////////////////////////
						// For Debug Point
						sw = null;
						// A CSV dump of the entries is written only when this folder exists. If
						// the file cannot be created, the error is swallowed and the dump is
						// skipped.
						if (System.IO.Directory.Exists("c:\\Prinovex-Debug-Point-AddressBook")) 
						{
							try 
							{
								// The file name joins FileOffset, IndexOffset and Size in hex, so
								// items with equal values overwrite the same file.
								dumpFilePath = @"" + "C:\\Prinovex-Debug-Point-AddressBook\\" + "temp_MapRecord" + p_contItemObj.FileOffset.ToString("x") + p_contItemObj.IndexOffset.ToString("x") + p_contItemObj.Size.ToString("x") + ".csv";
								fi = new System.IO.FileInfo(dumpFilePath);
								sw = fi.CreateText();
							} 
							catch (System.Exception) 
							{
							}
							if (sw != null) 
							{
								sw.WriteLine("index,itemType, refType, itemSize");
							}
						}
						/////////////////////////////////////////////////

						p_iMailItemType = 0;		// MailItem reset to normal unknown message item type

						// Each entry is Int16 ItemType, Int16 RefType and Int32 RefValue. ItemNo
						// is the 0-based position, while the dump numbers rows from 1.
						for (iIndex = 0; iIndex < iTableSize; iIndex++) 
						{
							iOffset = 0;
							data = new MessageItem.listdata();
							data.ItemNo = (short)(iIndex & 0xFFFF);
							data.ItemType = (short)(br.ReadInt16() & 0xFFFF);
							data.RefType = (short)(br.ReadInt16() & 0xFFFF);
							iValue = (int)(br.ReadInt32() & 0xFFFFFFFF);
							data.RefValue = iValue;

							// Adding to items list
							p_contItemObj.DataItems.Add(data);
							
							/////////////////////////////////////////////////
							// For Debug Point
							if (sw != null)
							{
								sw.WriteLine("{0},{1},{2},{3}", (iIndex + 1),
								             data.ItemType.ToString("x"), data.RefType.ToString("x"), iValue.ToString("x"));
							}
							/////////////////////////////////////////////////

							// MailItemType related to 0x1A
							if (data.ItemType == 0x1A) 
							{
								// Each 0x1A entry overwrites p_iMailItemType, so the last such
								// entry decides the type.
								getMailItemType(ref p_iMailItemType, ref p_contItemObj, ref data);
							}
						}

						if (sw != null) 
						{
							sw.Close();
						}
					}
				} 
				else 
				{
					return false; 
				}
				return true;
			}
			catch (System.Exception ex) 
			{
				// The dump file is closed here too, so an exception part way through does not
				// leave it open.
				if (sw != null) 
				{
					sw.Close();
				}
				PSTReaderManager.m_objLogFile.Fatal("readMappingRecord : Exception reading Map record(MapPageNo,MapRecordNo)=(" + p_contItemObj.MapPageNo.ToString() + "," + p_contItemObj.MapRecordNo.ToString() + "); Exception : " + ex.Message);
				return false;
			}
		}

		// Method to detect MailItemType property
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getMailItemType(ref int p_iMailItemType, ref MessageItem p_contItemObj, ref MessageItem.listdata data) 
		{
			// Maps the entry's value to a MailItemType. getItemValue produces the value, and
			// p_iMailItemType is reset to 0 first, so any failure leaves 0.
			string szValue = string.Empty;
			object objValue = new object();
			p_iMailItemType = 0;
			try 
			{
				getItemValue(ref p_contItemObj, ref data, ref objValue);
				// A byte[] value makes this cast throw, and the catch leaves 0. A null value casts
				// to null, which the switch sends to the default case, IPM_Other.
				szValue = (string)objValue;

				// Matching is exact and case-sensitive. Example: "IPM.Contact.Custom" and
				// "IPM.Note" both give IPM_Other.
				switch (szValue) 
				{
					case "IPM.Contact":
						p_iMailItemType = (int)MessageItem.MailItemType.IPM_Contact;
						break;
					case "IPM.Appointment":
						p_iMailItemType = (int)MessageItem.MailItemType.IPM_Appointment;
						break;
					case "IPM.Activity":
						p_iMailItemType = (int)MessageItem.MailItemType.IPM_ACTIVITY;
						break;
					case "IPM.DistList":
						p_iMailItemType = (int)MessageItem.MailItemType.IPM_DistList;
						break;
					case "IPM.StickyNote":
						p_iMailItemType = (int)MessageItem.MailItemType.IPM_StickyNote;
						break;
					case "IPM.Task":
						p_iMailItemType = (int)MessageItem.MailItemType.IPM_Task;
						break;
					default:
						p_iMailItemType = (int)MessageItem.MailItemType.IPM_Other;
						break;
				}
			}
			catch (System.Exception) 
			{
				// No entry found for MailItemType
			}
		}

		//return refValue itemString
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected override void getItemValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref object p_Value) 
		{
			// Returns a string for every handled type except binary, which returns a byte[]. An
			// unhandled RefType leaves null, and an exception leaves an empty string.
			string szValue = string.Empty;
			p_Value = null;
			try 
			{
				// PT_I2
				if (p_data.RefType == 0x02) 
				{
					// These types are stored inline in RefValue, so its decimal text is the value.
					// No page is read.
					p_Value = p_data.RefValue.ToString();
				}
				// PT_LONG				
				else if (p_data.RefType == 0x03 ) 
				{
					p_Value = p_data.RefValue.ToString();
				}
				// PT_R4 
				else if (p_data.RefType == 0x04 ) 
				{
					getFloatSingleValue(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
				// PT_DOUBLE
				else if (p_data.RefType == 0x05 ) 
				{
					getFloatDoubleValue(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
				// PT_CURRENCY
				else if (p_data.RefType == 0x06 ) 
				{
					// Currency is returned as the raw 64-bit integer text, through the same reader
					// as PT_I8.
					getInt64Value(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
				// PT_APPTIME
				else if (p_data.RefType == 0x07 ) 
				{
					getTimeAppValue(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
				// PT_ERROR
				else if (p_data.RefType == 0x0A ) 
				{
					p_Value = p_data.RefValue.ToString();
				}
				// PT_BOOLEAN
				else if (p_data.RefType == 0x0B ) 
				{
					// Only the low bit counts. Example: RefValue 0x03 gives "1" and 0x02 gives
					// "0".
					if ((p_data.RefValue & 0x01) == 0x01) 
					{
						szValue = "1";
					} 
					else 
					{
						szValue = "0";
					}
					p_Value = szValue;
				}
				// PT_I8 (signed)
				else if (p_data.RefType == 0x14) 
				{
					getInt64Value(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
				// PT_STRING8
				else if (p_data.RefType == 0x1E ) 
				{
					getStringValue(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
				// PT_UNICODE
				else if (p_data.RefType == 0x1F ) 
				{
					getUnicodeStringValue(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
				// Filetime
				else if (p_data.RefType == 0x40 ) 
				{
					getSystemTimeValue(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
				// OLEGUID
				else if (p_data.RefType == 0x48 ) 
				{
					getGUIDValue(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
				// PR_BINARY 
				else if (p_data.RefType == 0x0102 ) 
				{
					byte[] arrBuffer = new byte[0];
					getBinaryValue(ref p_contItemObj, ref p_data, ref arrBuffer);
					p_Value = arrBuffer;
				}
				// PT_MV
				else if ((p_data.RefType & 0x1000) == 0x1000) 
				{
					// This test comes last, so only a type with the 0x1000 bit set that matched
					// none of the exact cases above reaches it. Example: 0x101E goes here.
					getMultiValue(ref p_contItemObj, ref p_data, ref szValue);
					p_Value = szValue;
				}
			}
			catch (System.Exception ex) 
			{
				string param="";
				param+="Page No = "+p_data.PageNo.ToString();
				param+=", Begin Offset = "+p_data.BeginOffset.ToString();
				param+=", RefValue = "+p_data.RefValue.ToString("x");
				PSTReaderManager.m_objLogFile.Fatal("getItemValue : Exception reading item value; param("+param+"); Exception : " +ex.Message);
				PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace); 
				// Exceptions from the readers that have no catch of their own end here. Examples
				// are an out-of-range date, or string data shorter than ItemSize.
				p_Value = string.Empty;
			}
		}

		//This function is used to get the all data from any page
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void readRefValuefull(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data) 
		{
			// Locates a value's bytes. A list-node value sets Data and ItemSize. Otherwise it sets
			// PageNo, BeginOffset and ItemSize for a read from the page. Callers read from the
			// page only when Data is null, so that path relies on Data being null on entry.
			if ((p_data.RefValue & 0x0F) == 0x0F) 
			{
				MessageItem.ListDNodeItem listnode = new MessageItem.ListDNodeItem();
				// If the key is not found, Data and ItemSize keep their previous values.
				if (p_contItemObj.ListDNodesItemsData != null  && p_contItemObj.ListDNodesItemsData.TryGetValue(p_data.RefValue, out listnode)) 
				{
					p_data.ItemSize = 0;
					if (listnode.RawData != null) 
					{
						p_data.ItemSize = listnode.RawData.Length;
						p_data.Data = listnode.RawData;
					}
				}
			}
				// If not a Low node list
			else 
			{
				if (p_data.RefValue != 0) 
				{
					int iPageNo = -1;
					int iRecordNo = -1;
					int iOffsetStart = 0;
					int iOffsetEnd = 0;
					// Unlike read7CRows, this masks with 0x0F, so any value with the low four bits
					// set takes the list-node path above.
					readRefValue(p_data.RefValue, ref iPageNo, ref iRecordNo);

					if (iPageNo >= 0 && iPageNo < p_contItemObj.PDataPages.Count) 
					{
						if ( iRecordNo >= 0 && iRecordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[iPageNo]).IndexArray.Count) 
						{
							iOffsetStart = (int)((MessageItem.PageData)p_contItemObj.PDataPages[iPageNo]).IndexArray[iRecordNo];
							iOffsetEnd = iOffsetStart;
							if (iRecordNo + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[iPageNo]).IndexArray.Count) 
							{
								iOffsetEnd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[iPageNo]).IndexArray[iRecordNo + 1];
							}
						}
						// PageNo changes only for an in-range page, so an out-of-range page keeps
						// the old PageNo while BeginOffset becomes 0. The readers' own bounds
						// checks then decide whether anything is read.
						p_data.PageNo = (short)iPageNo;
					}

					p_data.BeginOffset = iOffsetStart;
					// ItemSize is the gap to the next record's offset. The last record in a page,
					// or an out-of-range record, gives 0.
					if (iOffsetEnd > iOffsetStart) 
					{
						p_data.ItemSize = iOffsetEnd - iOffsetStart;
					}
					else 
					{
						p_data.ItemSize = 0;
					}
				}
				else 
				{
					// A zero RefValue leaves PageNo, BeginOffset and ItemSize as they were.
					p_data.Data = null;
				}
			}
		}//end of readRefValfull



		// This method is used to get float (-3.4E +/- 38) value from any page
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getFloatSingleValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue) 
		{
			try 
			{
				// List-node data is not read here, so it yields 0. The value text uses the current
				// culture.
				float value = 0;
				p_strValue = string.Empty;
				readRefValuefull(ref p_contItemObj, ref p_data);
				if (p_data.Data == null) 
				{
					// The bound is strict. Example: on a 100-byte page, offset 92 fails because 96
					// < 100 is false for this 4-byte read, but offset 95 passes. Failing the check
					// yields "0".
					if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
						p_data.BeginOffset >= 0 && p_data.BeginOffset + 4 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
					{
						value = BitConverter.ToSingle((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
					}
				}
				p_strValue = value.ToString();
			}
			catch (System.Exception ex) 
			{
				// On an exception p_strValue stays empty, since it was cleared before the read.
				PSTReaderManager.m_objLogFile.Fatal(ex.Message);
				PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace); 
			}
		}

		// To get value from RefValue (-1.79E + / - 308) value in any page
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getFloatDoubleValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue) 
		{
			try 
			{
				double value = 0;
				p_strValue = string.Empty;
				readRefValuefull(ref p_contItemObj, ref p_data);
				if (p_data.Data == null) 
				{
					if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
						p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
					{
						value = BitConverter.ToDouble((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
					}
				}
				p_strValue = value.ToString();
			}
			catch (System.Exception ex) 
			{
				PSTReaderManager.m_objLogFile.Fatal(ex.Message);
				PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace); 
			}
		}

		//return 64-bit value
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getInt64Value(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue) 
		{
			try 
			{
				// p_strValue is not cleared here, so after an exception it keeps the value the
				// caller passed in.
				long value = 0;
				readRefValuefull(ref p_contItemObj, ref p_data);
				if (p_data.Data == null) 
				{
					if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
						p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
					{
						value = BitConverter.ToInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
					}
				}
				p_strValue = value.ToString();
			}
			catch (System.Exception ex) 
			{
				PSTReaderManager.m_objLogFile.Fatal(ex.Message);
				PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace); 
			}
		}

		// Function to return TIME in Application related format
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getTimeAppValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue) 
		{
			double value = 0;
			readRefValuefull(ref p_contItemObj, ref p_data);
			if (p_data.Data == null) 
			{
				if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
					p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
				{
					value = BitConverter.ToDouble((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
				}
			}
			// PT_APPTIME is a floating-point count of days since 30 December 1899 (an OLE
			// Automation date); 0 gives that day and a value out of range throws, which reaches
			// the caller's catch because this method has none.
			DateTime dt = DateTime.FromOADate(value);
			p_strValue = dt.ToString();
		}

		// Function to read 64-bit unsigned value
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getUInt64Value(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue) 
		{
			// Same bounds rule as the signed reader. A value with the high bit set prints as a
			// large positive number.
			ulong value = 0;
			readRefValuefull(ref p_contItemObj, ref p_data);
			if (p_data.Data == null) 
			{
				if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
					p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
				{
					value = BitConverter.ToUInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
				}
			}
			p_strValue = value.ToString();
		}

		// Function to Read STRING8 value
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getStringValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue) 
		{
			// Uses the list-node Data when present. Otherwise it copies ItemSize bytes from the
			// page, and an empty copy gives an empty string when ItemSize is 0 or the span reaches
			// the page end.
			p_strValue = "";
			byte[] arrByte = new byte[0];
			
			readRefValuefull(ref p_contItemObj, ref p_data);
			if (p_data.Data == null) 
			{
				if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
					p_data.BeginOffset >= 0 && p_data.ItemSize > 0 && (p_data.BeginOffset + p_data.ItemSize) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
				{
					arrByte = new byte[p_data.ItemSize];
					Array.Copy((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset, arrByte, 0, p_data.ItemSize);
				}
			}
			else 
			{
				arrByte = (byte[])p_data.Data;
			}

			// Each byte is read as ISO-8859-1, so it becomes the character with the same code.
			// Example: 0xE9 gives 'é'.
			arrByte = Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, arrByte);
			p_strValue = Encoding.UTF8.GetString(arrByte);
		}

		// Function to Read STRING Unicode value
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getUnicodeStringValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue) 
		{
			// Decodes ItemSize bytes as UTF-16 little-endian. The list-node branch relies on
			// ItemSize having been set to that data's length.
			p_strValue="";

			readRefValuefull(ref p_contItemObj, ref p_data);
			if (p_data.Data == null) 
			{
				if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
					p_data.BeginOffset >= 0 && p_data.ItemSize > 0 && (p_data.BeginOffset + p_data.ItemSize) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
				{
					p_strValue = Encoding.Unicode.GetString(((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]), p_data.BeginOffset, p_data.ItemSize);
				}
			}
			else 
			{
				p_strValue = Encoding.Unicode.GetString((byte[])p_data.Data, 0, p_data.ItemSize);
			}
		}

		// Function to Read file time from 64bit value to DateTime
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getSystemTimeValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue) 
		{
			// When the bounds check fails, value stays 0, which gives the start of 1601 converted
			// to local time. A negative value makes FromFileTime throw.
			long value = 0;

			readRefValuefull(ref p_contItemObj, ref p_data);
			if (p_data.Data == null) 
			{
				if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
					p_data.BeginOffset >= 0 && p_data.BeginOffset + 8 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
				{
					value = BitConverter.ToInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
				}
			}

			// DateTime.FromFileTime counts 100 ns ticks since 1601 UTC, shown as local time in the
			// current culture's format.
			DateTime dt = DateTime.FromFileTime(value);
			p_strValue = dt.ToString();
		}

		// Function to read GUID value
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getGUIDValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue) 
		{
			// Only page data is read. List-node data, or a span that fails the bounds check, gives
			// an empty string.
			System.Guid guid; 
			byte[] arrByte = new byte[16];
			p_strValue="";

			readRefValuefull(ref p_contItemObj, ref p_data);
			if (p_data.Data == null) 
			{
				if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
					p_data.BeginOffset >= 0 && p_data.BeginOffset + 16 < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
				{
					Array.Copy((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset, arrByte, 0, 16);
					// The Guid constructor reads the first three fields little-endian. Example:
					// bytes 00 to 0F give "03020100-0504-0706-0809-0a0b0c0d0e0f".
					guid = new Guid(arrByte);
					p_strValue = guid.ToString();
				}
			}
		}

		// Function to read binary value
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void getBinaryValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref byte[] arrBuffer) 
		{
			// Page data is copied into a new array, and an empty array is returned when the span
			// is empty or out of bounds.
			arrBuffer = new byte[0];
			readRefValuefull(ref p_contItemObj, ref p_data);
			if (p_data.Data == null) 
			{
				if (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count &&
					p_data.BeginOffset >= 0 && p_data.ItemSize > 0 && (p_data.BeginOffset + p_data.ItemSize) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length) 
				{
					arrBuffer = new byte[p_data.ItemSize];
					Array.Copy((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset, arrBuffer, 0, p_data.ItemSize);
				}
			}
			else 
			{
				// The list node's array is returned itself, not a copy, so changes to it show in
				// the node.
				arrBuffer = (byte[])p_data.Data;
			}
		}
        #endregion
    }
}
