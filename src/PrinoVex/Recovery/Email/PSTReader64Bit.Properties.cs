/*
 * Turns the property data of one message item into readable values, working from pages already
 * cached on the item: ByteArrPages holds each page's raw bytes, and PDataPages holds an IndexArray
 * of record start offsets for each page. readMappingRecord reads the item's map record as a run of
 * 8-byte entries into DataItems, and for a 0x1a entry it resolves the value through getItemValue
 * to classify the item by its class string. read7CRows reads a 0x7C table (header, column
 * descriptors, a 0xB5 record, then fixed-width rows) into _7CHeader, _7CColumns and _7CRows.
 * getItemValue dispatches on the property type to typed readers, each of which first calls
 * readRefValuefull to locate the bytes, either in ListDNodesItemsData or as a page record, and
 * then formats them. Exceptions are written to the shared PSTReaderManager log and become false,
 * empty or default results instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Security.Cryptography;
using PrinoVex.Recovery.Email;

namespace PrinoVex.Recovery.Email
{
    #region Pst Reader 64Bit
    public partial class PSTReader64Bit : PSTReaderManager
    {
        #region read7CRows
        /// <summary>
        /// Fills _7CHeader, _7CColumns, b5HeaderObj and _7CRows from a 0x7CEC item, and returns
        /// true once the rows are read or when the header says there are no rows. It finds the
        /// header record through RefValue, reads a 16-byte fixed part and one 8-byte descriptor per
        /// column, and checks the 0xB5 record. It then takes the row bytes from a list node or a
        /// page record and slices them into rows of rgib[3] bytes. It also overwrites the item's
        /// MapPageNo and MapRecordNo, which readMappingRecord reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool read7CRows(ref MessageItem p_contItemObj)
        {
            int iHeaderPageNo = 0;
            int iHeaderRecordNo = 0;
            int iRecordStart = 0;
            int iRecordEnd = 0;
            int cNo = 0;
            int rowCount = 0;
            int iMapGetPageNo = 0;
            int iMapGetBTOffset = 0;
            int multVal = 0;

            byte[] PagDat = null;
            byte[] rowData = null;
            Stream fileReader = null;
            BinaryReader fileBinReader = null;
            Stream subFileStream = null;
            BinaryReader subBinF = null;

            try
            {

                // Only items of type 0x7CEC fill the header, columns and row data. Any other type
                // leaves rowData null, so the method returns false at the check after this
                // block.
                if (p_contItemObj.Type == 0x7CEC)
                {
                    iHeaderPageNo = 0;
                    iHeaderRecordNo = 0;
                    // readRefValue splits the 32-bit reference into a page index and a record
                    // index, both passed by ref.
                    readRefValue(p_contItemObj.RefValue, ref iHeaderPageNo, ref iHeaderRecordNo);

                    iRecordStart = 0;
                    iRecordEnd = 0;
                    multVal = 0;
                    // The reference is split into a page index and a record index. Both have to
                    // fall inside the cached page lists before anything is read, otherwise the
                    // header is skipped and rowData stays null.
                    if ((iHeaderPageNo >= 0 && iHeaderPageNo < p_contItemObj.ByteArrPages.Count && iHeaderPageNo < p_contItemObj.PDataPages.Count) &&
                        (iHeaderRecordNo >= 0 && iHeaderRecordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[iHeaderPageNo]).IndexArray.Count))
                    {
                        PagDat = (byte[])p_contItemObj.ByteArrPages[iHeaderPageNo];
                        fileReader = new MemoryStream(PagDat);
                        fileBinReader = new BinaryReader(fileReader);

                        p_contItemObj._7CHeader = new MessageItem._7CHeader_Or_TCINFO();
                        MessageItem._7CHeader_Or_TCINFO hdrData = p_contItemObj._7CHeader;
                        // The header starts at the record's offset inside its page, not at the
                        // start of the page.
                        fileReader.Position = (Int32)(((MessageItem.PageData)p_contItemObj.PDataPages[iHeaderPageNo]).IndexArray[iHeaderRecordNo]);

                        // Fixed header layout, read in order: 1-byte signature, 1-byte column
                        // count, four 2-byte rgib values, then three 4-byte references, 16 bytes
                        // in all.
                        hdrData.Signature = fileBinReader.ReadByte();
                        hdrData.ColsCount = fileBinReader.ReadByte();
                        hdrData.rgib = new short[4];
                        hdrData.rgib[0] = fileBinReader.ReadInt16();
                        hdrData.rgib[1] = fileBinReader.ReadInt16();
                        hdrData.rgib[2] = fileBinReader.ReadInt16();
                        hdrData.rgib[3] = fileBinReader.ReadInt16();
                        hdrData.b5Offset_Or_HidRowIndex = fileBinReader.ReadInt32();
                        hdrData.Index2Offset_Or_HnidRows = fileBinReader.ReadInt32();
                        hdrData.unknown_Or_HidIndex = fileBinReader.ReadInt32();

                        // The signature is checked only after the whole fixed header has been
                        // read, and a mismatch returns false before any column is stored.
                        if (hdrData.Signature != 0x7C)
                        {
                            return false;
                        }

                        p_contItemObj._7CColumns = new ArrayList();
                        ArrayList _cols = p_contItemObj._7CColumns;

                        // Each column descriptor is 8 bytes: 2-byte property type, 2-byte property
                        // id, 2-byte offset within a row, 1-byte size and 1-byte CEB value.
                        // ColsCount is a byte, so at most 255 descriptors are read.
                        for (cNo = 0; cNo < hdrData.ColsCount; cNo++)
                        {
                            MessageItem._7CCol_Or_TCOLDESC cData;
                            cData = new MessageItem._7CCol_Or_TCOLDESC();
                            cData.RefType = fileBinReader.ReadInt16();
                            cData.ItemType = fileBinReader.ReadInt16();
                            cData.DataOffset = fileBinReader.ReadInt16();
                            cData.Size = fileBinReader.ReadByte();
                            cData.CEB = fileBinReader.ReadByte();
                            // A column whose DataOffset is past rgib[2] is dropped from
                            // _7CColumns. Its 8 bytes have already been consumed, so the next
                            // descriptor is still read from the right place.
                            if (cData.DataOffset > hdrData.rgib[2])
                            {
                                continue;
                            }
                            _cols.Add(cData);
                        }
                        // The third header value points to the 0xB5 record, which is read the same
                        // way as the header: page from ByteArrPages, record offset from
                        // IndexArray.
                        readRefValue(hdrData.b5Offset_Or_HidRowIndex, ref iRecordStart, ref iRecordEnd);

                        if ((iRecordStart >= 0 && iRecordStart < p_contItemObj.ByteArrPages.Count) &&
                        (iRecordEnd >= 0 && iRecordEnd < ((MessageItem.PageData)p_contItemObj.PDataPages[iRecordStart]).IndexArray.Count))
                        {
                            PagDat = (byte[])p_contItemObj.ByteArrPages[iRecordStart];
                            fileReader = new MemoryStream(PagDat);
                            fileBinReader = new BinaryReader(fileReader);
                            fileReader.Position = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[iRecordStart]).IndexArray[iRecordEnd];
                            // The 0xB5 record is read as four single bytes (type, identifier size,
                            // value size, level) and then a 4-byte reference.
                            p_contItemObj.b5HeaderObj.Type = fileBinReader.ReadByte();
                            p_contItemObj.b5HeaderObj.IdentifierSize = fileBinReader.ReadByte();
                            p_contItemObj.b5HeaderObj.ValueSize = fileBinReader.ReadByte();
                            p_contItemObj.b5HeaderObj.Level = fileBinReader.ReadByte();
                            p_contItemObj.b5HeaderObj.RefValue = fileBinReader.ReadInt32();
                        }

                        // Type is tested whether or not the record above was located, so an
                        // unreadable 0xB5 record normally ends the method with false.
                        if (p_contItemObj.b5HeaderObj.Type != 0xB5)
                        {
                            return false;
                        }
                        iRecordStart = 0;
                        iRecordEnd = 0;
                        PagDat = null;
                        fileReader = null;
                        fileBinReader = null;

                        // A zero row reference means the table has no rows. The header, columns
                        // and 0xB5 record are kept, _7CRows is left as it was, and the result is
                        // true.
                        if (p_contItemObj._7CHeader.Index2Offset_Or_HnidRows == 0) //If empty no rows to display go
                            return true;
                        // This writes the row reference's page and record into the item's own
                        // MapPageNo and MapRecordNo fields. Any later readMappingRecord call on
                        // the same item then starts from this position.
                        readRefValue(p_contItemObj._7CHeader.Index2Offset_Or_HnidRows, ref p_contItemObj.MapPageNo, ref p_contItemObj.MapRecordNo);

                        // A reference whose low five bits are all set, for example 0x2FF (0x2FF &
                        // 0x1F = 0x1F), names a list node. Its bytes come from
                        // ListDNodesItemsData, keyed by the whole reference value.
                        if ((p_contItemObj._7CHeader.Index2Offset_Or_HnidRows & 0x1F) == 0x1F) // Read Map Value from List node Item
                        {
                            MessageItem.ListDNodeItem itmValue;
                            if (p_contItemObj.ListDNodesItemsData.TryGetValue(p_contItemObj._7CHeader.Index2Offset_Or_HnidRows, out itmValue))
                            {
                                rowData = itmValue.RawData;
                            }
                            else
                            {
                                // A list-node reference that is not in the dictionary has no row
                                // bytes, so the method returns false.
                                return false;
                            }
                        }
                        else if ((p_contItemObj._7CHeader.Index2Offset_Or_HnidRows & 0x1F) != (short)0x1F && // Read Map Value from Index
                            (p_contItemObj.MapPageNo >= 0 && p_contItemObj.MapPageNo < p_contItemObj.ByteArrPages.Count && p_contItemObj.MapPageNo < p_contItemObj.PDataPages.Count))
                        {
                            // A map record index that is out of range leaves rowData null without
                            // returning, and that null is handled by the check after the header
                            // block.
                            if (p_contItemObj.MapRecordNo >= 0 && p_contItemObj.MapRecordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count)
                            {
                                multVal = 0;
                                iRecordStart = 0;
                                iRecordEnd = 0;

                                // The row block runs from this record's offset to the next
                                // record's offset. For offsets 0x40 and 0xA0 that is 0x60, or 96
                                // bytes.
                                iRecordStart = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo];
                                // For the last record in the page there is no next offset, so
                                // iRecordEnd stays 0. The length then comes out negative and the
                                // check below returns false.
                                if ((p_contItemObj.MapRecordNo + 1) < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count)
                                    iRecordEnd = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo + 1];

                                multVal = iRecordEnd - iRecordStart;
                                // The block must be non-empty and must lie inside the page's byte
                                // array, or no rows are read.
                                if (multVal <= 0 || (iRecordStart + multVal > ((byte[])p_contItemObj.ByteArrPages[p_contItemObj.MapPageNo]).Length))
                                {
                                    return false;
                                }

                                rowData = new byte[multVal];
                                // The row bytes are copied out of the page so that they can be
                                // read with offsets starting at zero.
                                Array.Copy((byte[])p_contItemObj.ByteArrPages[p_contItemObj.MapPageNo], iRecordStart, rowData, 0, multVal);
                            }
                        }
                        else
                        {
                            // The row reference is not a list node and its page index is outside
                            // the cached lists, so there is nothing to read.
                            return false;
                        }
                    }
                }
                // A null or empty rowData means there are no row bytes to read.
                if (rowData == null || rowData.Length <= 0)
                {
                    return false;
                }

                // From here every seek is relative to the start of the row block, whichever of the
                // two sources it came from.
                fileReader = new MemoryStream(rowData);
                fileBinReader = new BinaryReader(fileReader);
                rowCount = 0;
                // rgib[3] is the width of one row. For 120 bytes of rows and a width of 24 this
                // gives 5 rows, and any trailing bytes short of a full row are ignored. A width of
                // 0 makes the division throw, which the catch logs before returning false.
                rowCount = rowData.Length / p_contItemObj._7CHeader.rgib[3];
                p_contItemObj._7CRows = new ArrayList();
                ArrayList rowsList = p_contItemObj._7CRows;
                for (int iRowNo = 0; iRowNo < rowCount; iRowNo++)
                {
                    ArrayList onRowList;
                    MessageItem._7CDataElement cData;
                    onRowList = new ArrayList();
                    // Cells are read in the order of _7CColumns, so each row list follows the
                    // column order that survived the rgib[2] filter.
                    foreach (MessageItem._7CCol_Or_TCOLDESC col in p_contItemObj._7CColumns)
                    {
                        // Each cell lies at the column offset plus the start of its row. For
                        // example, row 2 of a 24-byte-wide table with a column at offset 8 is read
                        // at 8 + 2 * 24 = 56.
                        fileReader.Seek(col.DataOffset + (iRowNo * p_contItemObj._7CHeader.rgib[3]), SeekOrigin.Begin);
                        cData = new MessageItem._7CDataElement();
                        cData.RefType = col.RefType;
                        cData.ItemType = col.ItemType;
                        // Data starts out empty, so a column with a positive size but a type in
                        // neither list below is still added, with no bytes.
                        cData.Data = new byte[0];

                        if (col.Size > 0)
                        {
                            // For these variable-length and multi-valued types the cell holds a
                            // 4-byte reference to the real value, not the value itself.
                            if ((cData.RefType == 0x0D) ||//PtypEmbeddedTable 
                                (cData.RefType == 0x1E) ||//PtypString8
                                (cData.RefType == 0x1F) ||      //PtypString
                                (cData.RefType == 0x48) ||    //PtypGuid
                                (cData.RefType == 0x0102) ||    //PtypBinary
                                (cData.RefType == 0x1003) ||    //PtypMultipleInteger32
                                (cData.RefType == 0x1006) ||    //PtypMultipleCurrency
                                (cData.RefType == 0x101E) ||    //PtypMultipleString8
                                (cData.RefType == 0x1102)     //PtypMultipleBinary
                                )
                            {
                                iMapGetPageNo = 0;
                                iMapGetBTOffset = 0;

                                // The cell is read at its full column size. ToInt32 needs at least
                                // four of those bytes, and a shorter cell throws, which ends the
                                // whole table read with false.
                                cData.Data = fileBinReader.ReadBytes(col.Size);
                                multVal = BitConverter.ToInt32(cData.Data, 0);
                                // The reference is resolved the same way as the header reference:
                                // a page index and a record index into that page's IndexArray.
                                readRefValue(multVal, ref iMapGetPageNo, ref iMapGetBTOffset);
                                if ((iMapGetPageNo >= 0 && iMapGetPageNo < p_contItemObj.ByteArrPages.Count) &&
                                    (iMapGetPageNo >= 0 && iMapGetPageNo < p_contItemObj.PDataPages.Count))
                                {

                                    subFileStream = new MemoryStream((byte[])p_contItemObj.ByteArrPages[iMapGetPageNo]);
                                    subBinF = new BinaryReader(subFileStream);
                                    // When the reference cannot be resolved to a page record, Data
                                    // keeps the raw cell bytes that were read above.
                                    if (iMapGetBTOffset >= 0 && iMapGetBTOffset + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray.Count)
                                    {
                                        iRecordStart = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray[iMapGetBTOffset];
                                        // The record ends where the next entry begins, so
                                        // that entry has to exist as well.
                                        iRecordEnd = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray[iMapGetBTOffset + 1];
                                        multVal = iRecordEnd - iRecordStart;
                                        subFileStream.Seek(iRecordStart, SeekOrigin.Begin);
                                        // The value spans from its record's start to the next
                                        // record's start. For offsets 0x100 and 0x130 that gives
                                        // 48 bytes.
                                        cData.Data = subBinF.ReadBytes(multVal);
                                    }
                                }
                            }
                            else if ((cData.RefType == 0x02) ||  //PtypInteger16
                                     (cData.RefType == 0x03) ||    //PtypInteger32
                                     (cData.RefType == 0x04) ||    //PtypFloating32
                                     (cData.RefType == 0x05) ||    //PtypFloating64
                                     (cData.RefType == 0x06) ||    //PtypCurrency
                                     (cData.RefType == 0x07) ||    //PtypFloatingTime
                                     (cData.RefType == 0x0A) ||    //PtypErrorCode
                                     (cData.RefType == 0x0B) ||    //PtypBoolean
                                     (cData.RefType == 0x14) ||    //PtypInteger64
                                     (cData.RefType == 0x40))      //PtypTime
                            {
                                // Fixed-size types are stored directly in the row, so the cell
                                // bytes are the value.
                                cData.Data = fileBinReader.ReadBytes(col.Size);
                                // A fixed-type cell wider than 8 bytes is treated as a 4-byte
                                // reference, resolved exactly like the variable-length types
                                // above. If it cannot be resolved, it keeps its inline bytes.
                                if (col.Size > 8)
                                {
                                    iMapGetPageNo = 0;
                                    iMapGetBTOffset = 0;

                                    multVal = BitConverter.ToInt32(cData.Data, 0);
                                    readRefValue(multVal, ref iMapGetPageNo, ref iMapGetBTOffset);
                                    if ((iMapGetPageNo >= 0 && iMapGetPageNo < p_contItemObj.ByteArrPages.Count) &&
                                        (iMapGetPageNo >= 0 && iMapGetPageNo < p_contItemObj.PDataPages.Count))
                                    {

                                        subFileStream = new MemoryStream((byte[])p_contItemObj.ByteArrPages[iMapGetPageNo]);
                                        subBinF = new BinaryReader(subFileStream);
                                        if (iMapGetBTOffset >= 0 && iMapGetBTOffset + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray.Count)
                                        {
                                            iRecordStart = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray[iMapGetBTOffset];
                                            iRecordEnd = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray[iMapGetBTOffset + 1];
                                            multVal = iRecordEnd - iRecordStart;
                                            subFileStream.Seek(iRecordStart, SeekOrigin.Begin);
                                            cData.Data = subBinF.ReadBytes(multVal);
                                        }
                                    }
                                }
                            }
                            // Only columns with a positive size get an element, so a row list can
                            // have fewer entries than _7CColumns.
                            onRowList.Add(cData);
                        }
                    }
                    // Each entry of _7CRows is one row, held as an ArrayList of _7CDataElement
                    // values.
                    rowsList.Add(onRowList);
                }
                return true;
            }
            catch (Exception msgEx)
            {
                // Any exception while parsing is logged as a fatal message plus a stack trace, and
                // turned into a false result.
                PSTReaderManager.m_objLogFile.Fatal(msgEx.Message);
                PSTReaderManager.m_objLogFile.Fatal(msgEx.StackTrace);
                return false;
            }
        }
        #endregion

        #region readMappingRecord
        /// <summary>
        /// Reads the map record at the item's MapPageNo and MapRecordNo into DataItems as 8-byte
        /// entries and sets p_iMailItemType from any class entry it meets. It returns false only
        /// when the page index is out of range or an exception is thrown. A record index that is
        /// not above zero, or that is past the page's IndexArray, returns true with DataItems
        /// untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool readMappingRecord(ref int p_iMailItemType, ref MessageItem p_contItemObj)
        {
            int iMaxBytePageInMap = 0;

            int iMapRecStartOffset = 0;
            int iMapRecEndOffset = 0;
            int multVal = 0;
            int iItemNo = 0;

            byte[] PagDat = null;
            Stream fileReader = null;
            BinaryReader fileBinReader = null;
            StreamWriter IndxMapped = null;

            try
            {
                // MapPageNo has to index both ByteArrPages and PDataPages, because the bytes come
                // from the first and the record offsets from the second.
                if (p_contItemObj.MapPageNo >= 0 && p_contItemObj.MapPageNo < p_contItemObj.ByteArrPages.Count && p_contItemObj.MapPageNo < p_contItemObj.PDataPages.Count)
                {
                    // The record index must be strictly greater than zero here, whereas read7CRows
                    // accepts zero.
                    if (p_contItemObj.MapRecordNo > 0 && p_contItemObj.MapRecordNo < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count)
                    {
                        PagDat = (byte[])p_contItemObj.ByteArrPages[p_contItemObj.MapPageNo];
                        fileReader = new MemoryStream(PagDat);
                        fileBinReader = new BinaryReader(fileReader);

                        iMaxBytePageInMap = 0;
                        iMapRecStartOffset = 0;

                        fileReader.Position = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo];
                        iMapRecStartOffset = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo];
                        // For the last record in the page iMapRecEndOffset stays 0, so the entry
                        // count below is zero or negative. The loop then does not run, and
                        // DataItems ends up empty.
                        if ((p_contItemObj.MapRecordNo + 1) < ((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray.Count)
                            iMapRecEndOffset = (Int32)((MessageItem.PageData)p_contItemObj.PDataPages[p_contItemObj.MapPageNo]).IndexArray[p_contItemObj.MapRecordNo + 1];
                        // Each map entry is 8 bytes. A record from 0x20 to 0x80 is 96 bytes and
                        // holds 12 entries.
                        iMaxBytePageInMap = (iMapRecEndOffset - iMapRecStartOffset) / 8;

                        // DataItems is replaced rather than appended to, so only the entries of
                        // this record remain.
                        p_contItemObj.DataItems = new ArrayList();

                        IndxMapped = null;
                        // When a fixed debug folder exists, the entries are also written to a CSV
                        // named from the item's FileOffset, IndexOffset and Size in hex. If the
                        // file cannot be created, parsing goes on without the dump.
                        if (Directory.Exists(@"c:\Prinovex-Debug-Point-AddressBook"))
                        {
                            try
                            {
                                FileInfo filePath = new FileInfo(@"C:\Prinovex-Debug-Point-AddressBook\" + "temp_MapRecord" + p_contItemObj.FileOffset.ToString("x") + p_contItemObj.IndexOffset.ToString("x") + p_contItemObj.Size.ToString("x") + ".csv");
                                IndxMapped = filePath.CreateText();
                            }
                            catch (Exception) { }
                            if (IndxMapped != null)
                            {
                                IndxMapped.WriteLine("index,itemType, refType, itemSize"); //Header Row
                            }
                        }

                        // The type is reset before the scan, so an item with no 0x1a entry reports
                        // 0.
                        p_iMailItemType = 0;
                        for (iItemNo = 0; iItemNo < iMaxBytePageInMap; iItemNo++)
                        {
                            MessageItem.listdata data;
                            data = new MessageItem.listdata();
                            // ItemNo is the zero-based position of the entry in the record.
                            data.ItemNo = (short)(iItemNo & 0xffff);
                            // Entry layout: 2-byte property id, 2-byte property type, then a
                            // 4-byte value that either holds the value itself or references where
                            // it is stored.
                            data.ItemType = (short)(fileBinReader.ReadInt16() & 0xffff);
                            data.RefType = (short)(fileBinReader.ReadInt16() & 0xffff);
                            multVal = (Int32)(fileBinReader.ReadInt32() & 0xffffffff);
                            data.RefValue = multVal;
                            p_contItemObj.DataItems.Add(data);

                            if (IndxMapped != null)
                            {
                                // The CSV numbers entries from 1, one above ItemNo, and writes the
                                // id, type and value in hex.
                                IndxMapped.WriteLine("{0},{1},{2},{3}", (iItemNo + 1), data.ItemType.ToString("x"), data.RefType.ToString("x"), multVal.ToString("x"));
                            }

                            // Entry 0x1a carries the item's class string. Each such entry is
                            // resolved, so the last one read decides the type.
                            if (data.ItemType == 0x1a)
                            {
                                getMailItemType(ref p_iMailItemType, ref p_contItemObj, ref data);
                            }
                        }
                        // The debug writer is closed here on success and in the catch block on
                        // failure, so the file is not left open either way.
                        if (IndxMapped != null)
                        {
                            IndxMapped.Close();
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception E)
            {
                if (IndxMapped != null)
                    IndxMapped.Close();
                PSTReaderManager.m_objLogFile.Fatal(E.Message);
                PSTReaderManager.m_objLogFile.Fatal(E.StackTrace);
                return false;
            }

            return true;
        }
        #endregion

        #region Property values

        /// <summary>
        /// Reads the class string of a 0x1a entry through getItemValue and maps it to a
        /// MailItemType value. Matching is exact and case-sensitive, so "IPM.Contact.Custom" falls
        /// to IPM_Other. A null value also goes to the default case. A value that is not a string,
        /// such as a byte array, makes the cast throw. That exception is swallowed and leaves the
        /// type at 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getMailItemType(ref int p_iMailItemType, ref MessageItem p_contItemObj, ref MessageItem.listdata data)
        {
            string strClass = string.Empty;
            object p_Value = new object();
            p_iMailItemType = 0;
            try
            {
                // getItemValue picks a reader by p_data.RefType. For a string type this is
                // getStringValue or getUnicodeStringValue.
                getItemValue(ref p_contItemObj, ref data, ref p_Value);
                strClass = (string)p_Value;

                switch (strClass)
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
            catch (Exception) { }
        }


        /// <summary>
        /// Converts one map entry into a value, chosen by its property type: text for numbers,
        /// times, GUIDs and strings, a byte array for PtypBinary, and null for any type not handled
        /// below. The checks are separate if statements, but the listed single types are exact
        /// values under 0x1000 without that bit, so at most one branch runs. An exception replaces
        /// the value with an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void getItemValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref object p_Value)
        {
            string strTmpValue = string.Empty;
            p_Value = null;
            try
            {

                //PtypInteger16 0x0002 2-byte signed integer;  The value refers to the actual byte sequence.
                if (p_data.RefType == 0x0002)
                {
                    // For these inline types the value sits in the entry itself, so its text is
                    // returned directly. For example, RefValue 42 gives "42", and for
                    // PtypInteger16 the whole 32-bit field is printed.
                    p_Value = p_data.RefValue.ToString();
                }

                //PtypInteger32 0x0003 4-byte signed integer; The value refers to the actual byte sequence.
                if (p_data.RefType == 0x0003)
                {
                    p_Value = p_data.RefValue.ToString();
                }


                //PtypFloating32 0x0004 A 32-bit real (floating point) number; Reference contains the byte sequence for the 4-byte floating point
                if (p_data.RefType == 0x0004)
                {
                    getFloatSingleValue(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

                //PtypFloating64 0x0005 A 64-bit real (floating point) number;  Reference contains the byte sequence for the 8-byte floating-point number.
                if (p_data.RefType == 0x0005)
                {
                    getFloatDoubleValue(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

                //PtypCurrency 0x0006 An 8-byte signed integer;  Reference contains the byte sequence for the 8-byte signed integer.
                if (p_data.RefType == 0x0006)
                {
                    getInt64Value(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

                //PtypFloatingTime 0x0007
                if (p_data.RefType == 0x0007)
                {
                    getTimeAppValue(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

                //PtypErrorCode 0x000A 4-byte unsigned integer ; The value refers to the actual byte sequence.
                if (p_data.RefType == 0x000A)
                {
                    p_Value = p_data.RefValue.ToString();
                }

                //PtypBoolean 0x000B One byte, restricted to 1 or 0; The value refers to the actual byte sequence.
                if (p_data.RefType == 0x000B)
                {
                    // Only the lowest bit decides the result: RefValue 0x101 gives "1" and 0x100
                    // gives "0".
                    if ((p_data.RefValue & 0x00000001) == 0x00000001)
                        strTmpValue = "1";
                    else
                        strTmpValue = "0";

                    p_Value = strTmpValue;
                }

                //PtypInteger64 0x0014 64-bit signed (long) integer;  Reference contains the byte sequence for the 8-byte signed integer.
                if (p_data.RefType == 0x0014)
                {
                    getInt64Value(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

                //PtypString8 0x001E Sequence of multibyte characters with character encoding as given by the PidTagMessageCodepage property (section 2.559); Reference contains a Component Description (BTINFO).
                if (p_data.RefType == 0x001E)
                {
                    getStringValue(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

                //PtypString 0x001F Null-terminated string of double-byte Unicode characters; Component Description (BTINFO)
                if (p_data.RefType == 0x001F)
                {
                    getUnicodeStringValue(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

                //PtypTime 0x0040 64-bit integer;  Reference contains the byte sequence of the 8-byte signed integer.
                if (p_data.RefType == 0x0040)
                {
                    getSystemTimeValue(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

                //PtypGuid 0x0048 An OLE GUID ([MS-DTYP] section 2.3.4).; Reference contains the byte sequence of the 16-byte OLE GUID
                if (p_data.RefType == 0x0048)
                {
                    getGUIDValue(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

                //PtypBinary 0x0102 An uninterpreted sequence of bytes.; 
                if (p_data.RefType == 0x0102)
                {
                    byte[] arrBuffer = new byte[0];
                    // arrBuffer starts empty, so an empty array is returned unless getBinaryValue
                    // fills it.
                    getBinaryValue(ref p_contItemObj, ref p_data, ref arrBuffer);
                    p_Value = arrBuffer;
                }

                //Multi-valued properties are of type PtypMultiple, which have a value of 0x1000 added to the value of the corresponding singlevalued
                //property type. For example, the value of PtypMultipleString is 0x1000 | 0x001F = 0x101F.
                if ((p_data.RefType & 0x1000) == 0x1000)
                {
                    getMultiValue(ref p_contItemObj, ref p_data, ref strTmpValue);
                    p_Value = strTmpValue;
                }

            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
                p_Value = string.Empty;
            }
        }

        /// <summary>
        /// Locates the bytes behind an entry's reference and records where they are on p_data, for
        /// the typed readers. A reference whose low four bits are 0xF is looked up in
        /// ListDNodesItemsData, and its RawData becomes Data and ItemSize. Any other non-zero
        /// reference becomes PageNo, BeginOffset and ItemSize within a cached page. A zero
        /// reference sets Data to null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void readRefValuefull(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data)
        {
            try
            {
                if ((p_data.RefValue & 0x0000000F) == 0x0F)// 0xF = Node Value  ListNode
                {
                    MessageItem.ListDNodeItem itmValue;
                    itmValue = new MessageItem.ListDNodeItem();
                    // A list-node reference that is not in the dictionary changes nothing on
                    // p_data.
                    if (p_contItemObj.ListDNodesItemsData != null &&
                        p_contItemObj.ListDNodesItemsData.TryGetValue(p_data.RefValue, out itmValue))
                    {
                        p_data.ItemSize = 0;
                        if (itmValue.RawData != null)
                        {
                            p_data.ItemSize = itmValue.RawData.Length;
                            p_data.Data = itmValue.RawData;
                        }
                    }
                }
                else if (p_data.RefValue != 0)
                {
                    // The -1 start values leave PageNo unset and offsets at 0 when readRefValue
                    // yields nothing in range.
                    int iMapGetPageNo = -1;
                    int iMapGetBTOffset = -1;
                    int iRecordStart = 0;
                    int iRecordEnd = 0;
                    readRefValue(p_data.RefValue, ref iMapGetPageNo, ref iMapGetBTOffset);
                    if ((iMapGetPageNo >= 0 && iMapGetPageNo < p_contItemObj.PDataPages.Count))
                    {
                        if ((iMapGetBTOffset >= 0 && iMapGetBTOffset < ((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray.Count))
                        {
                            iRecordStart = (int)((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray[iMapGetBTOffset];
                            // The size is the gap to the next record. A record at 0x50 followed by
                            // one at 0x58 gives ItemSize 8, and the last record in a page gets
                            // ItemSize 0.
                            iRecordEnd = iRecordStart;
                            if (iMapGetBTOffset + 1 < ((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray.Count)
                                iRecordEnd = (int)((MessageItem.PageData)p_contItemObj.PDataPages[iMapGetPageNo]).IndexArray[iMapGetBTOffset + 1];
                        }
                        // PageNo is stored only when the page index is in range, but BeginOffset
                        // and ItemSize are written either way, as 0 when the record was not found.
                        p_data.PageNo = (short)iMapGetPageNo;
                    }

                    p_data.BeginOffset = iRecordStart;
                    if (iRecordEnd > iRecordStart)
                        p_data.ItemSize = iRecordEnd - iRecordStart;
                    else
                        p_data.ItemSize = 0;
                }
                else
                {
                    // Data is not assigned in the page branch. Readers take the page path only
                    // when Data is still null after this call.
                    p_data.Data = null;
                }
            }
            catch (Exception ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads a 4-byte float at BeginOffset in the referenced page and returns its text. The
        /// read happens only when Data is null and the offset plus 4 is below the page length.
        /// Otherwise the result is "0", including when the value came from a list node.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getFloatSingleValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                float value = 0;
                p_strValue = string.Empty;
                readRefValuefull(ref p_contItemObj, ref p_data);

                if (p_data.Data == null && (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count) &&
                                (p_data.BeginOffset >= 0 && (p_data.BeginOffset + 4) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length))
                {
                    value = BitConverter.ToSingle((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
                }

                p_strValue = value.ToString();
            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads an 8-byte double at BeginOffset in the referenced page and returns its text, under
        /// the same guard as the float reader but with a width of 8. If nothing is read the result
        /// is "0".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getFloatDoubleValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                double value = 0;
                p_strValue = string.Empty;
                readRefValuefull(ref p_contItemObj, ref p_data);
                if (p_data.Data == null && (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count) &&
                                (p_data.BeginOffset >= 0 && (p_data.BeginOffset + 8) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length))
                {
                    value = BitConverter.ToDouble((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
                }


                p_strValue = value.ToString();
            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads an 8-byte signed integer from the referenced page, for PtypCurrency and
        /// PtypInteger64. If the guard fails, the result is "0". p_strValue is not cleared first,
        /// so an exception leaves the caller's string as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getInt64Value(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                Int64 value = 0;
                readRefValuefull(ref p_contItemObj, ref p_data);

                if (p_data.Data == null && (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count) &&
                                (p_data.BeginOffset >= 0 && (p_data.BeginOffset + 8) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length))
                {
                    value = BitConverter.ToInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
                }

                p_strValue = value.ToString();
            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads an 8-byte double from the referenced page and formats it as a date using the
        /// current culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getTimeAppValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                double value = 0;
                readRefValuefull(ref p_contItemObj, ref p_data);
                if (p_data.Data == null && (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count) &&
                                (p_data.BeginOffset >= 0 && (p_data.BeginOffset + 8) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length))
                {
                    value = BitConverter.ToDouble((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
                }
                // PtypFloatingTime is a floating-point count of days since 30 December 1899 (an
                // OLE Automation date). An unreadable value of 0 becomes that day, and a value out
                // of range throws and is logged.
                DateTime TmpDt = DateTime.FromOADate(value);
                p_strValue = TmpDt.ToString();

            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads an 8-byte unsigned integer from the referenced page under the same guard as
        /// getInt64Value, and returns "0" when nothing is read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getUInt64Value(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                UInt64 value = 0;
                readRefValuefull(ref p_contItemObj, ref p_data);
                if (p_data.Data == null && (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count) &&
                                (p_data.BeginOffset >= 0 && (p_data.BeginOffset + 8) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length))
                {
                    value = BitConverter.ToUInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
                }
                p_strValue = value.ToString();
            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds a string from single-byte text. The bytes come from the referenced page when Data
        /// is null and the range lies below the page end, or else from list-node Data. With
        /// neither, the text is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getStringValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                p_strValue = "";
                byte[] arrByte = new byte[0];
                readRefValuefull(ref p_contItemObj, ref p_data);

                if (p_data.Data == null && (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count) &&
                                (p_data.BeginOffset >= 0 && p_data.ItemSize > 0 && (p_data.BeginOffset + p_data.ItemSize) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length))
                {
                    arrByte = new byte[p_data.ItemSize];
                    Array.Copy((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset, arrByte, 0, p_data.ItemSize);
                }
                else if (p_data.Data != null)
                {
                    arrByte = (byte[])p_data.Data;
                }

                // Converting from ISO-8859-1 to UTF-8 and decoding as UTF-8 maps each byte to the
                // Latin-1 character of the same value. For example, 0xE9 becomes 'é'. The message
                // code page is not consulted.
                arrByte = Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, arrByte);
                p_strValue = Encoding.UTF8.GetString(arrByte);
            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Decodes UTF-16 little-endian text of ItemSize bytes, either from the referenced page or
        /// from list-node Data. ItemSize is RawData.Length in the list-node case, so the whole node
        /// is decoded. Any terminating zero characters inside that length are kept in the string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getUnicodeStringValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                p_strValue = "";
                readRefValuefull(ref p_contItemObj, ref p_data);
                if (p_data.Data == null && (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count) &&
                                (p_data.BeginOffset >= 0 && p_data.ItemSize > 0 && (p_data.BeginOffset + p_data.ItemSize) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length))
                {
                    p_strValue = Encoding.Unicode.GetString((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset, p_data.ItemSize);
                }
                else if (p_data.Data != null)
                {
                    p_strValue = Encoding.Unicode.GetString((byte[])p_data.Data, 0, p_data.ItemSize);
                }
            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads an 8-byte PtypTime value, a Windows FILETIME counting 100-nanosecond ticks since 1
        /// January 1601 UTC. FromFileTime converts it to local time, and it is then formatted with
        /// the current culture. A negative value throws, which is logged, and p_strValue is left as
        /// the caller passed it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getSystemTimeValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                Int64 tmVal = 0;
                readRefValuefull(ref p_contItemObj, ref p_data);
                if (p_data.Data == null && (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count) &&
                                (p_data.BeginOffset >= 0 && (p_data.BeginOffset + 8) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length))
                {
                    tmVal = BitConverter.ToInt64((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset);
                }

                DateTime TmpDt = DateTime.FromFileTime(tmVal);
                p_strValue = TmpDt.ToString();
            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads 16 bytes from the referenced page as a GUID and formats it in the standard
        /// hyphenated form. Guid(byte[]) reads the first three fields little-endian. When the bytes
        /// come from a list node or the guard fails, the result stays empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getGUIDValue(ref MessageItem p_contItemObj, ref MessageItem.listdata p_data, ref string p_strValue)
        {
            try
            {
                Guid guid;
                byte[] bGuid = new byte[16];
                p_strValue = "";

                readRefValuefull(ref p_contItemObj, ref p_data);

                if (p_data.Data == null && (p_data.PageNo >= 0 && p_data.PageNo < p_contItemObj.ByteArrPages.Count) &&
                                (p_data.BeginOffset >= 0 && (p_data.BeginOffset + 16) < ((byte[])p_contItemObj.ByteArrPages[p_data.PageNo]).Length))
                {
                    Array.Copy((byte[])p_contItemObj.ByteArrPages[p_data.PageNo], p_data.BeginOffset, bGuid, 0, 0x10);
                    guid = new Guid(bGuid);
                    p_strValue = guid.ToString();
                }
            }
            catch (Exception Ex)
            {
                PSTReaderManager.m_objLogFile.Fatal(Ex.Message);
                PSTReaderManager.m_objLogFile.Fatal(Ex.StackTrace);
            }
        }
        #endregion
    }

    #endregion

}
