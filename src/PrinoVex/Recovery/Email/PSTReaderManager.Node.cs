using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Reading one node into a MessageItem, the part that does not depend on the file format:
    /// the kind and encoding of a block, its decoding, heap references, heap page maps and the
    /// rows of a table context, and readDescBlock / readListBlock, which use the readers' own
    /// block-list and subnode readers.
    /// </summary>
    public abstract partial class PSTReaderManager
    {
        /// <summary>
        /// Codes that getEncryptionType gives for a block (the values of EN_PST_ENCCRYPT_TYPE
        /// and the literals of the readers):
        /// 0, 1, 2  - the first page of a heap, encoded as [MS-PST] bCryptMethod says:
        ///            NDB_CRYPT_NONE, NDB_CRYPT_PERMUTE, NDB_CRYPT_CYCLIC;
        /// 8, 9, 10 - a further heap page (no heap signature, only its page map), same encodings
        ///            plus 8;
        /// 3, 4     - a block list, XBLOCK (one level) or XXBLOCK (two levels); never encoded;
        /// 7        - any other data block, not a heap; it is decoded with its node's encoding.
        /// </summary>
        private const int KCryptNone = 0;
        private const int KCryptPermute = 1;
        private const int KCryptCyclic = 2;
        private const int KHeapPage = 8;
        private const int KXBlock = 3;
        private const int KXXBlock = 4;
        private const int KNotHeap = 7;

        // [MS-PST] 2.3.1.2 HNHDR: bSig and the client signatures of bClientSig.
        private const byte KHeapSignature = 0xEC;
        private static readonly byte[] s_arrClientSignatures = { 0x6C, 0x7C, 0x8C, 0x9C, 0xA5, 0xAC, 0xB5, 0xBC, 0xCC };

        /// <summary>
        /// mpbbCrypt of [MS-PST] 5.1: mpbbR (encode), mpbbS, mpbbI (decode), 256 bytes each.
        /// </summary>
        private static readonly byte[] s_arrCryptTable =
        {
            // mpbbR
            0x41, 0x36, 0x13, 0x62, 0xA8, 0x21, 0x6E, 0xBB, 0xF4, 0x16, 0xCC, 0x04, 0x7F, 0x64, 0xE8, 0x5D,
            0x1E, 0xF2, 0xCB, 0x2A, 0x74, 0xC5, 0x5E, 0x35, 0xD2, 0x95, 0x47, 0x9E, 0x96, 0x2D, 0x9A, 0x88,
            0x4C, 0x7D, 0x84, 0x3F, 0xDB, 0xAC, 0x31, 0xB6, 0x48, 0x5F, 0xF6, 0xC4, 0xD8, 0x39, 0x8B, 0xE7,
            0x23, 0x3B, 0x38, 0x8E, 0xC8, 0xC1, 0xDF, 0x25, 0xB1, 0x20, 0xA5, 0x46, 0x60, 0x4E, 0x9C, 0xFB,
            0xAA, 0xD3, 0x56, 0x51, 0x45, 0x7C, 0x55, 0x00, 0x07, 0xC9, 0x2B, 0x9D, 0x85, 0x9B, 0x09, 0xA0,
            0x8F, 0xAD, 0xB3, 0x0F, 0x63, 0xAB, 0x89, 0x4B, 0xD7, 0xA7, 0x15, 0x5A, 0x71, 0x66, 0x42, 0xBF,
            0x26, 0x4A, 0x6B, 0x98, 0xFA, 0xEA, 0x77, 0x53, 0xB2, 0x70, 0x05, 0x2C, 0xFD, 0x59, 0x3A, 0x86,
            0x7E, 0xCE, 0x06, 0xEB, 0x82, 0x78, 0x57, 0xC7, 0x8D, 0x43, 0xAF, 0xB4, 0x1C, 0xD4, 0x5B, 0xCD,
            0xE2, 0xE9, 0x27, 0x4F, 0xC3, 0x08, 0x72, 0x80, 0xCF, 0xB0, 0xEF, 0xF5, 0x28, 0x6D, 0xBE, 0x30,
            0x4D, 0x34, 0x92, 0xD5, 0x0E, 0x3C, 0x22, 0x32, 0xE5, 0xE4, 0xF9, 0x9F, 0xC2, 0xD1, 0x0A, 0x81,
            0x12, 0xE1, 0xEE, 0x91, 0x83, 0x76, 0xE3, 0x97, 0xE6, 0x61, 0x8A, 0x17, 0x79, 0xA4, 0xB7, 0xDC,
            0x90, 0x7A, 0x5C, 0x8C, 0x02, 0xA6, 0xCA, 0x69, 0xDE, 0x50, 0x1A, 0x11, 0x93, 0xB9, 0x52, 0x87,
            0x58, 0xFC, 0xED, 0x1D, 0x37, 0x49, 0x1B, 0x6A, 0xE0, 0x29, 0x33, 0x99, 0xBD, 0x6C, 0xD9, 0x94,
            0xF3, 0x40, 0x54, 0x6F, 0xF0, 0xC6, 0x73, 0xB8, 0xD6, 0x3E, 0x65, 0x18, 0x44, 0x1F, 0xDD, 0x67,
            0x10, 0xF1, 0x0C, 0x19, 0xEC, 0xAE, 0x03, 0xA1, 0x14, 0x7B, 0xA9, 0x0B, 0xFF, 0xF8, 0xA3, 0xC0,
            0xA2, 0x01, 0xF7, 0x2E, 0xBC, 0x24, 0x68, 0x75, 0x0D, 0xFE, 0xBA, 0x2F, 0xB5, 0xD0, 0xDA, 0x3D,
            // mpbbS
            0x14, 0x53, 0x0F, 0x56, 0xB3, 0xC8, 0x7A, 0x9C, 0xEB, 0x65, 0x48, 0x17, 0x16, 0x15, 0x9F, 0x02,
            0xCC, 0x54, 0x7C, 0x83, 0x00, 0x0D, 0x0C, 0x0B, 0xA2, 0x62, 0xA8, 0x76, 0xDB, 0xD9, 0xED, 0xC7,
            0xC5, 0xA4, 0xDC, 0xAC, 0x85, 0x74, 0xD6, 0xD0, 0xA7, 0x9B, 0xAE, 0x9A, 0x96, 0x71, 0x66, 0xC3,
            0x63, 0x99, 0xB8, 0xDD, 0x73, 0x92, 0x8E, 0x84, 0x7D, 0xA5, 0x5E, 0xD1, 0x5D, 0x93, 0xB1, 0x57,
            0x51, 0x50, 0x80, 0x89, 0x52, 0x94, 0x4F, 0x4E, 0x0A, 0x6B, 0xBC, 0x8D, 0x7F, 0x6E, 0x47, 0x46,
            0x41, 0x40, 0x44, 0x01, 0x11, 0xCB, 0x03, 0x3F, 0xF7, 0xF4, 0xE1, 0xA9, 0x8F, 0x3C, 0x3A, 0xF9,
            0xFB, 0xF0, 0x19, 0x30, 0x82, 0x09, 0x2E, 0xC9, 0x9D, 0xA0, 0x86, 0x49, 0xEE, 0x6F, 0x4D, 0x6D,
            0xC4, 0x2D, 0x81, 0x34, 0x25, 0x87, 0x1B, 0x88, 0xAA, 0xFC, 0x06, 0xA1, 0x12, 0x38, 0xFD, 0x4C,
            0x42, 0x72, 0x64, 0x13, 0x37, 0x24, 0x6A, 0x75, 0x77, 0x43, 0xFF, 0xE6, 0xB4, 0x4B, 0x36, 0x5C,
            0xE4, 0xD8, 0x35, 0x3D, 0x45, 0xB9, 0x2C, 0xEC, 0xB7, 0x31, 0x2B, 0x29, 0x07, 0x68, 0xA3, 0x0E,
            0x69, 0x7B, 0x18, 0x9E, 0x21, 0x39, 0xBE, 0x28, 0x1A, 0x5B, 0x78, 0xF5, 0x23, 0xCA, 0x2A, 0xB0,
            0xAF, 0x3E, 0xFE, 0x04, 0x8C, 0xE7, 0xE5, 0x98, 0x32, 0x95, 0xD3, 0xF6, 0x4A, 0xE8, 0xA6, 0xEA,
            0xE9, 0xF3, 0xD5, 0x2F, 0x70, 0x20, 0xF2, 0x1F, 0x05, 0x67, 0xAD, 0x55, 0x10, 0xCE, 0xCD, 0xE3,
            0x27, 0x3B, 0xDA, 0xBA, 0xD7, 0xC2, 0x26, 0xD4, 0x91, 0x1D, 0xD2, 0x1C, 0x22, 0x33, 0xF8, 0xFA,
            0xF1, 0x5A, 0xEF, 0xCF, 0x90, 0xB6, 0x8B, 0xB5, 0xBD, 0xC0, 0xBF, 0x08, 0x97, 0x1E, 0x6C, 0xE2,
            0x61, 0xE0, 0xC6, 0xC1, 0x59, 0xAB, 0xBB, 0x58, 0xDE, 0x5F, 0xDF, 0x60, 0x79, 0x7E, 0xB2, 0x8A,
            // mpbbI
            0x47, 0xF1, 0xB4, 0xE6, 0x0B, 0x6A, 0x72, 0x48, 0x85, 0x4E, 0x9E, 0xEB, 0xE2, 0xF8, 0x94, 0x53,
            0xE0, 0xBB, 0xA0, 0x02, 0xE8, 0x5A, 0x09, 0xAB, 0xDB, 0xE3, 0xBA, 0xC6, 0x7C, 0xC3, 0x10, 0xDD,
            0x39, 0x05, 0x96, 0x30, 0xF5, 0x37, 0x60, 0x82, 0x8C, 0xC9, 0x13, 0x4A, 0x6B, 0x1D, 0xF3, 0xFB,
            0x8F, 0x26, 0x97, 0xCA, 0x91, 0x17, 0x01, 0xC4, 0x32, 0x2D, 0x6E, 0x31, 0x95, 0xFF, 0xD9, 0x23,
            0xD1, 0x00, 0x5E, 0x79, 0xDC, 0x44, 0x3B, 0x1A, 0x28, 0xC5, 0x61, 0x57, 0x20, 0x90, 0x3D, 0x83,
            0xB9, 0x43, 0xBE, 0x67, 0xD2, 0x46, 0x42, 0x76, 0xC0, 0x6D, 0x5B, 0x7E, 0xB2, 0x0F, 0x16, 0x29,
            0x3C, 0xA9, 0x03, 0x54, 0x0D, 0xDA, 0x5D, 0xDF, 0xF6, 0xB7, 0xC7, 0x62, 0xCD, 0x8D, 0x06, 0xD3,
            0x69, 0x5C, 0x86, 0xD6, 0x14, 0xF7, 0xA5, 0x66, 0x75, 0xAC, 0xB1, 0xE9, 0x45, 0x21, 0x70, 0x0C,
            0x87, 0x9F, 0x74, 0xA4, 0x22, 0x4C, 0x6F, 0xBF, 0x1F, 0x56, 0xAA, 0x2E, 0xB3, 0x78, 0x33, 0x50,
            0xB0, 0xA3, 0x92, 0xBC, 0xCF, 0x19, 0x1C, 0xA7, 0x63, 0xCB, 0x1E, 0x4D, 0x3E, 0x4B, 0x1B, 0x9B,
            0x4F, 0xE7, 0xF0, 0xEE, 0xAD, 0x3A, 0xB5, 0x59, 0x04, 0xEA, 0x40, 0x55, 0x25, 0x51, 0xE5, 0x7A,
            0x89, 0x38, 0x68, 0x52, 0x7B, 0xFC, 0x27, 0xAE, 0xD7, 0xBD, 0xFA, 0x07, 0xF4, 0xCC, 0x8E, 0x5F,
            0xEF, 0x35, 0x9C, 0x84, 0x2B, 0x15, 0xD5, 0x77, 0x34, 0x49, 0xB6, 0x12, 0x0A, 0x7F, 0x71, 0x88,
            0xFD, 0x9D, 0x18, 0x41, 0x7D, 0x93, 0xD8, 0x58, 0x2C, 0xCE, 0xFE, 0x24, 0xAF, 0xDE, 0xB8, 0x36,
            0xC8, 0xA1, 0x80, 0xA6, 0x99, 0x98, 0xA8, 0x2F, 0x0E, 0x81, 0x65, 0x73, 0xE4, 0xC2, 0xA2, 0x8A,
            0xD4, 0xE1, 0x11, 0xD0, 0x08, 0x8B, 0x2A, 0xF2, 0xED, 0x9A, 0x64, 0x3F, 0xC1, 0x6C, 0xF9, 0xEC
        };

        // The readers' own block readers, which readDescBlock and readListBlock call.
        protected abstract bool readXBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj);
        protected abstract bool readXXBlock(ref int p_iMailItemType, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj);
        protected abstract bool readMappingRecord(ref int p_iMailItemType, ref MessageItem p_contItemObj);
        protected abstract void readSubnodeLeafBlock(ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj);
        protected abstract void readSubnodeIntermediateBlock(ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj);
        protected abstract bool readLTPDirectData(int p_iEncryption, ref MessageItem p_contTblObj, SubnodeLeafEntry childNode);

        #region readDescBlock
        /// <summary>
        /// Reads a node's data block: a block list through readXBlock / readXXBlock, a single heap
        /// block through decryptNodePage, readPageMetaData and readMappingRecord. EnryptionType
        /// gets the encoding of the first data block, and p_iEncryption the same value, for
        /// readListBlock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool readDescBlock(ref int p_iMailItemType, ref int p_iEncryption, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            BTreeIndexLeafNode l_DIDNodeObj;
            int l_iEncryption = 0;
            try
            {
                if (false == getEncryptionType(ref l_iEncryption, ref p_IndexNodeObj))
                {
                    return false;
                }
                if (l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_CYCLIC
                    || l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_PERMUTE)
                {
                    bool l_bRead = l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_CRYPT_CYCLIC
                        ? readXBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj)
                        : readXXBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj);
                    if (false == l_bRead)
                    {
                        return false;
                    }
                    // The list readers do not all keep the encoding, so it is taken again from the
                    // first data block.
                    l_DIDNodeObj = (BTreeIndexLeafNode)p_contItemObj.DescIDNodes[0];
                    if (false == getEncryptionType(ref l_iEncryption, ref l_DIDNodeObj))
                    {
                        return false;
                    }
                    p_contItemObj.EnryptionType = l_iEncryption;
                }
                else if (l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT
                    || l_iEncryption == KCryptCyclic
                    || l_iEncryption == KCryptNone
                    || l_iEncryption == 9
                    || l_iEncryption == 10
                    || l_iEncryption == KHeapPage)
                {
                    p_contItemObj.EnryptionType = l_iEncryption;
                    p_contItemObj.ByteArrPages = new ArrayList();
                    p_contItemObj.PDataPages = new ArrayList();
                    if (false == decryptNodePage(l_iEncryption, p_IndexNodeObj, ref p_contItemObj))
                    {
                        return false;
                    }
                    if (false == readPageMetaData(0, ref p_contItemObj))
                    {
                        return false;
                    }
                    if (false == readMappingRecord(ref p_iMailItemType, ref p_contItemObj))
                    {
                        return false;
                    }
                }
                else
                {
                    // A data block that is not a heap holds no properties or table.
                    return false;
                }
                p_iEncryption = p_contItemObj.EnryptionType;
                return true;
            }
            catch (Exception l_Err)
            {
                m_objLogFile.Fatal(l_Err.Message);
                m_objLogFile.Fatal(l_Err.StackTrace);
            }
            return false;
        }
        #endregion

        #region readListBlock
        /// <summary>
        /// Reads a node's subnode block (SLBLOCK, or SIBLOCK over SLBLOCKs) into SLNodes and stores
        /// each subnode's data in ListDNodesItemsData under its subnode id: data that is not a heap
        /// through readLTPDirectData, a heap (table or property context) as its decoded block.
        /// A subnode that cannot be read is left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool readListBlock(ref int p_iEncryption, ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            try
            {
                m_fileStream.Seek(p_LIDNode.Offset, SeekOrigin.Begin);
                int l_iBlockType = m_BinaryReader.ReadByte();
                int l_iLevel = m_BinaryReader.ReadByte();
                if (l_iBlockType != 0x02)
                {
                    return false;
                }
                if (l_iLevel == 0)
                {
                    readSubnodeLeafBlock(ref p_LIDNode, ref p_contTblObj);
                }
                else if (l_iLevel == 1)
                {
                    readSubnodeIntermediateBlock(ref p_LIDNode, ref p_contTblObj);
                }
                else
                {
                    return false;
                }
                if (null == p_contTblObj.ListDNodesItemsData)
                {
                    p_contTblObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                }
                if (null == p_contTblObj.SLNodes)
                {
                    return true;
                }
                foreach (SubnodeLeafEntry l_oSLEntNode in p_contTblObj.SLNodes)
                {
                    if (p_contTblObj.ListDNodesItemsData.ContainsKey(l_oSLEntNode.Id))
                    {
                        continue;
                    }
                    if (false == readLTPDirectData(p_iEncryption, ref p_contTblObj, l_oSLEntNode))
                    {
                        m_objLogFile.Error("Subnode data not read: " + l_oSLEntNode.Id.ToString("x"));
                        continue;
                    }
                    if (false == p_contTblObj.ListDNodesItemsData.ContainsKey(l_oSLEntNode.Id))
                    {
                        readHeapSubnodeData(l_oSLEntNode, ref p_contTblObj);
                    }
                }
                return true;
            }
            catch (Exception l_Err)
            {
                m_objLogFile.Fatal(l_Err.Message);
                m_objLogFile.Fatal(l_Err.StackTrace);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Splits a heap id ([MS-PST] 2.3.1.1 HID: hidType bits 0-4, hidIndex bits 5-15,
        /// hidBlockIndex bits 16-31) into the page (block) index and the record index. The
        /// record index is hidIndex as it is, 1-based, which fits the page map layout of
        /// readPageMetaData: entry 0 is the free count, entry i the start of allocation i.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void readRefValue(int p_iRefValue, ref int p_iPageNo, ref int p_iRecordNo)
        {
            p_iPageNo = (int)((uint)p_iRefValue >> 16);
            p_iRecordNo = (p_iRefValue >> 5) & 0x7FF;
        }

        /// <summary>
        /// The bytes p_iStart .. p_iStart + p_iCount - 1 of p_arrData as upper-case hex text
        /// without separators, as getMultiValue writes binary values.
        /// </summary>
        protected void hexBytesToString(byte[] p_arrData, int p_iStart, int p_iCount, out StringBuilder p_sbText)
        {
            p_sbText = new StringBuilder();
            if (p_arrData == null)
            {
                return;
            }
            int l_iEnd = Math.Min(p_arrData.Length, p_iStart + p_iCount);
            for (int i = Math.Max(0, p_iStart); i < l_iEnd; i++)
            {
                p_sbText.Append(p_arrData[i].ToString("X2"));
            }
        }

        /// <summary>
        /// Classifies the block of p_Node by its content (see the codes above): a block list by
        /// its header, a heap page by its signature or page map under each encoding, anything
        /// else as 7. False when the block cannot be read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool getEncryptionType(ref int p_iEncryption, ref BTreeIndexLeafNode p_Node)
        {
            try
            {
                byte[] l_arrRaw = readBlockData(p_Node);
                if (l_arrRaw == null)
                {
                    return false;
                }
                if (isBlockList(l_arrRaw))
                {
                    p_iEncryption = l_arrRaw[1] == 1 ? KXBlock : KXXBlock;
                    return true;
                }
                byte[][] l_arrDecoded = new byte[KCryptCyclic + 1][];
                for (int l_iCrypt = KCryptNone; l_iCrypt <= KCryptCyclic; l_iCrypt++)
                {
                    l_arrDecoded[l_iCrypt] = (byte[])l_arrRaw.Clone();
                    decodeData(l_iCrypt, l_arrDecoded[l_iCrypt], p_Node.Id);
                    if (isHeapFirstPage(l_arrDecoded[l_iCrypt]))
                    {
                        p_iEncryption = l_iCrypt;
                        return true;
                    }
                }
                // Only when no encoding shows a heap header is a page without one looked for.
                for (int l_iCrypt = KCryptNone; l_iCrypt <= KCryptCyclic; l_iCrypt++)
                {
                    int l_iMapOffset = readWord(l_arrDecoded[l_iCrypt], 0);
                    if (isPageMap(l_arrDecoded[l_iCrypt], l_iMapOffset, 2) || isPageMap(l_arrDecoded[l_iCrypt], l_iMapOffset, 66))
                    {
                        p_iEncryption = l_iCrypt + KHeapPage;
                        return true;
                    }
                }
                p_iEncryption = KNotHeap;
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("getEncryptionType : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the block of p_Node, decodes it with page encoding p_iEncryption (0, 1, 2 or 8,
        /// 9, 10) and appends it to ByteArrPages. False, with nothing appended, on failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool decryptNodePage(int p_iEncryption, BTreeIndexLeafNode p_Node, ref MessageItem p_contItemObj)
        {
            byte[] l_arrData = null;
            if (decryptNodePageSimple(p_iEncryption, p_Node, ref l_arrData) == false)
            {
                return false;
            }
            if (p_contItemObj.ByteArrPages == null)
            {
                p_contItemObj.ByteArrPages = new ArrayList();
            }
            p_contItemObj.ByteArrPages.Add(l_arrData);
            return true;
        }

        /// <summary>
        /// Reads the block of p_Node and decodes it with page encoding p_iEncryption into a new
        /// p_arrBuffer of the block's size. False for another code or an unreadable block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool decryptNodePageSimple(int p_iEncryption, BTreeIndexLeafNode p_Node, ref byte[] p_arrBuffer)
        {
            try
            {
                byte[] l_arrData = readBlockData(p_Node);
                if (l_arrData == null || decodeData(p_iEncryption, l_arrData, p_Node.Id) == false)
                {
                    return false;
                }
                p_arrBuffer = l_arrData;
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("decryptNodePageSimple : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the page map of heap page p_iPageNo ([MS-PST] 2.3.1.5 HNPAGEMAP at ibHnpm, the
        /// page's first word) into PDataPages[p_iPageNo]: IndexArray holds cFree, then the
        /// cAlloc + 1 entries of rgibAlloc, as boxed ints. For page 0 it also sets Type (bSig and
        /// bClientSig: 0x7CEC table context, 0xBCEC property context) and RefValue
        /// (hidUserRoot). For a property context, once the page holding hidUserRoot is mapped, it
        /// reads the BTH header there into b5HeaderObj and points MapPageNo / MapRecordNo at the
        /// BTH's leaf records (hidRoot) for readMappingRecord; a BTH with index levels, or with
        /// records that are not 2 + 6 bytes, leaves them at 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool readPageMetaData(int p_iPageNo, ref MessageItem p_contItemObj)
        {
            try
            {
                if (p_contItemObj.ByteArrPages == null || p_iPageNo < 0 || p_iPageNo >= p_contItemObj.ByteArrPages.Count)
                {
                    return false;
                }
                byte[] l_arrPage = (byte[])p_contItemObj.ByteArrPages[p_iPageNo];
                if (l_arrPage == null || l_arrPage.Length < 2)
                {
                    return false;
                }
                int l_iMapOffset = readWord(l_arrPage, 0);
                if (l_iMapOffset + 4 > l_arrPage.Length)
                {
                    return false;
                }
                int l_iAllocCount = readWord(l_arrPage, l_iMapOffset);
                if (l_iMapOffset + 4 + (l_iAllocCount + 1) * 2 > l_arrPage.Length)
                {
                    return false;
                }
                MessageItem.PageData l_objPageData = new MessageItem.PageData();
                l_objPageData.IndexArray.Add(readWord(l_arrPage, l_iMapOffset + 2));
                for (int i = 0; i <= l_iAllocCount; i++)
                {
                    l_objPageData.IndexArray.Add(readWord(l_arrPage, l_iMapOffset + 4 + i * 2));
                }
                if (p_contItemObj.PDataPages == null)
                {
                    p_contItemObj.PDataPages = new ArrayList();
                }
                if (p_iPageNo < p_contItemObj.PDataPages.Count)
                {
                    p_contItemObj.PDataPages[p_iPageNo] = l_objPageData;
                }
                else if (p_iPageNo == p_contItemObj.PDataPages.Count)
                {
                    p_contItemObj.PDataPages.Add(l_objPageData);
                }
                else
                {
                    return false;
                }

                if (p_iPageNo == 0)
                {
                    if (l_arrPage.Length < 8)
                    {
                        return false;
                    }
                    p_contItemObj.Type = readWord(l_arrPage, 2);
                    p_contItemObj.RefValue = BitConverter.ToInt32(l_arrPage, 4);
                }
                if (p_contItemObj.Type == 0xBCEC)
                {
                    int l_iPageNo = 0;
                    int l_iRecordNo = 0;
                    readRefValue(p_contItemObj.RefValue, ref l_iPageNo, ref l_iRecordNo);
                    if (l_iPageNo == p_iPageNo)
                    {
                        if (l_iRecordNo <= 0 || l_iRecordNo >= l_objPageData.IndexArray.Count)
                        {
                            return false;
                        }
                        int l_iOffset = (int)l_objPageData.IndexArray[l_iRecordNo];
                        if (l_iOffset + 8 > l_arrPage.Length)
                        {
                            return false;
                        }
                        p_contItemObj.b5HeaderObj.Type = l_arrPage[l_iOffset];
                        p_contItemObj.b5HeaderObj.IdentifierSize = l_arrPage[l_iOffset + 1];
                        p_contItemObj.b5HeaderObj.ValueSize = l_arrPage[l_iOffset + 2];
                        p_contItemObj.b5HeaderObj.Level = l_arrPage[l_iOffset + 3];
                        p_contItemObj.b5HeaderObj.RefValue = BitConverter.ToInt32(l_arrPage, l_iOffset + 4);
                        if (p_contItemObj.b5HeaderObj.Type != 0xB5)
                        {
                            return false;
                        }
                        p_contItemObj.MapPageNo = 0;
                        p_contItemObj.MapRecordNo = 0;
                        if (p_contItemObj.b5HeaderObj.Level == 0 && p_contItemObj.b5HeaderObj.IdentifierSize == 2
                            && p_contItemObj.b5HeaderObj.ValueSize == 6)
                        {
                            readRefValue(p_contItemObj.b5HeaderObj.RefValue, ref p_contItemObj.MapPageNo, ref p_contItemObj.MapRecordNo);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal("readPageMetaData : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Adds the columns and rows that read7CRows left in _7CColumns / _7CRows to
        /// p_dataTable: one text column per property, named by its id in lower-case hex (as
        /// readTableContext names them), each cell as text by its property type. Rows may hold
        /// fewer cells than there are columns; a table without rows gives only the columns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Read7CRowsFromMessageItem(ref MessageItem p_contItemObj, ref DataTable p_dataTable)
        {
            if (p_dataTable == null)
            {
                p_dataTable = new DataTable();
            }
            if (p_contItemObj._7CColumns == null)
            {
                return;
            }
            try
            {
                foreach (MessageItem._7CCol_Or_TCOLDESC l_objCol in p_contItemObj._7CColumns)
                {
                    string l_strColumnName = l_objCol.ItemType.ToString("x");
                    if (!p_dataTable.Columns.Contains(l_strColumnName))
                    {
                        p_dataTable.Columns.Add(l_strColumnName);
                    }
                }
                if (p_contItemObj._7CRows == null)
                {
                    return;
                }
                foreach (ArrayList l_arrRow in p_contItemObj._7CRows)
                {
                    DataRow l_objRow = p_dataTable.NewRow();
                    foreach (MessageItem._7CDataElement l_objCell in l_arrRow)
                    {
                        try
                        {
                            string l_strValue = getCellText(l_objCell);
                            if (l_strValue != null)
                            {
                                l_objRow[l_objCell.ItemType.ToString("x")] = l_strValue;
                            }
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error(ex.StackTrace);
                        }
                    }
                    p_dataTable.Rows.Add(l_objRow);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
        }

        /// <summary>
        /// Puts the decoded block of a subnode that holds a heap (a table or property context,
        /// e.g. the recipient and attachment tables and the attachment objects) into
        /// ListDNodesItemsData; readLTPDirectData stores only data that is not a heap.
        /// </summary>
        protected void readHeapSubnodeData(SubnodeLeafEntry p_Entry, ref MessageItem p_contTblObj)
        {
            BTreeIndexLeafNode l_Node;
            int l_iEncryption = 0;
            byte[] l_arrData = null;
            if (p_Entry.DescID > 0 && m_uniqueIndexDictList.TryGetValue(p_Entry.DescID, out l_Node)
                && getEncryptionType(ref l_iEncryption, ref l_Node)
                && l_iEncryption != KXBlock && l_iEncryption != KXXBlock && l_iEncryption != KNotHeap
                && decryptNodePageSimple(l_iEncryption, l_Node, ref l_arrData))
            {
                MessageItem.ListDNodeItem l_objItem = new MessageItem.ListDNodeItem();
                l_objItem.RawData = l_arrData;
                p_contTblObj.ListDNodesItemsData.Add(p_Entry.Id, l_objItem);
            }
        }

        /// <summary>
        /// The data of subnode p_iSubnodeId of the node whose subnode block is p_lngListId, as
        /// readListBlock gathers it (e.g. a table's row matrix kept in a subnode); null when the
        /// block or the subnode is not found.
        /// </summary>
        protected byte[] readSubnodeData(int p_iEncryption, long p_lngListId, int p_iSubnodeId)
        {
            MessageItem l_objNode = new MessageItem();
            MessageItem.ListDNodeItem l_objData;
            BTreeIndexLeafNode l_Node;
            l_objNode.EnryptionType = p_iEncryption;
            if (p_lngListId > 0 && m_uniqueIndexDictList.TryGetValue(p_lngListId, out l_Node)
                && readListBlock(ref p_iEncryption, ref l_Node, ref l_objNode)
                && l_objNode.ListDNodesItemsData.TryGetValue(p_iSubnodeId, out l_objData))
            {
                return l_objData.RawData;
            }
            return null;
        }

        /// <summary>
        /// A table cell as text, the way readTableContext writes it; null for a type it does
        /// not show.
        /// </summary>
        private string getCellText(MessageItem._7CDataElement p_objCell)
        {
            byte[] l_arrData = p_objCell.Data;
            switch (p_objCell.RefType)
            {
                case 0x02:
                    return BitConverter.ToInt16(l_arrData, 0).ToString();
                case 0x03:
                case 0x0A:
                    return BitConverter.ToInt32(l_arrData, 0).ToString();
                case 0x04:
                    return BitConverter.ToSingle(l_arrData, 0).ToString();
                case 0x05:
                    return BitConverter.ToDouble(l_arrData, 0).ToString();
                case 0x06:
                    return BitConverter.ToInt64(l_arrData, 0).ToString();
                case 0x07:
                    return DateTime.FromOADate(BitConverter.ToDouble(l_arrData, 0)).ToString();
                case 0x40:
                    return DateTime.FromFileTime(BitConverter.ToInt64(l_arrData, 0)).ToString();
                case 0x0B:
                    return BitConverter.ToBoolean(l_arrData, 0) ? "1" : "0";
                case 0x14:
                    return BitConverter.ToInt64(l_arrData, 0).ToString();
                case 0x1E:
                    return Encoding.GetEncoding("iso-8859-1").GetString(l_arrData);
                case 0x1F:
                    return Encoding.Unicode.GetString(l_arrData);
                case 0x48:
                    return l_arrData.Length == 16 ? new Guid(l_arrData).ToString() : null;
                case 0x0102:
                    StringBuilder l_sbText;
                    hexBytesToString(l_arrData, 0, l_arrData.Length, out l_sbText);
                    return l_sbText.ToString();
            }
            return null;
        }

        /// <summary>
        /// The p_Node.Size bytes of the block at p_Node.Offset; null when they are not all in
        /// the file.
        /// </summary>
        private byte[] readBlockData(BTreeIndexLeafNode p_Node)
        {
            if (p_Node == null || p_Node.Size < 0 || p_Node.Offset < 0 || p_Node.Offset + p_Node.Size > m_fileStream.Length)
            {
                return null;
            }
            m_fileStream.Seek(p_Node.Offset, SeekOrigin.Begin);
            byte[] l_arrData = m_BinaryReader.ReadBytes(p_Node.Size);
            return l_arrData.Length == p_Node.Size ? l_arrData : null;
        }

        /// <summary>
        /// Decodes p_arrData in place with page encoding p_iEncryption ([MS-PST] 5.1 permute,
        /// 5.2 cyclic with the low 32 bits of the block id as key). False for a code that is not
        /// a page encoding.
        /// </summary>
        private static bool decodeData(int p_iEncryption, byte[] p_arrData, long p_lngBlockId)
        {
            int l_iCrypt = p_iEncryption & ~KHeapPage;
            if (l_iCrypt < KCryptNone || l_iCrypt > KCryptCyclic)
            {
                return false;
            }
            if (l_iCrypt == KCryptPermute)
            {
                for (int i = 0; i < p_arrData.Length; i++)
                {
                    p_arrData[i] = s_arrCryptTable[512 + p_arrData[i]];
                }
            }
            else if (l_iCrypt == KCryptCyclic)
            {
                uint l_uKey = (uint)p_lngBlockId;
                ushort l_wKey = (ushort)(l_uKey ^ (l_uKey >> 16));
                for (int i = 0; i < p_arrData.Length; i++)
                {
                    byte l_b = p_arrData[i];
                    l_b = (byte)(l_b + l_wKey);
                    l_b = s_arrCryptTable[l_b];
                    l_b = (byte)(l_b + (l_wKey >> 8));
                    l_b = s_arrCryptTable[256 + l_b];
                    l_b = (byte)(l_b - (l_wKey >> 8));
                    l_b = s_arrCryptTable[512 + l_b];
                    l_b = (byte)(l_b - l_wKey);
                    p_arrData[i] = l_b;
                    l_wKey++;
                }
            }
            return true;
        }

        /// <summary>
        /// An XBLOCK or XXBLOCK ([MS-PST] 2.2.2.8.3.2): btype 1, cLevel 1 or 2, cEnt entries and
        /// a total size, and a block of just the header and the 4-byte (ANSI) or 8-byte
        /// (Unicode) block ids.
        /// </summary>
        private static bool isBlockList(byte[] p_arrData)
        {
            if (p_arrData.Length < 8 || p_arrData[0] != 0x01 || (p_arrData[1] != 1 && p_arrData[1] != 2))
            {
                return false;
            }
            int l_iCount = readWord(p_arrData, 2);
            return l_iCount > 0 && BitConverter.ToUInt32(p_arrData, 4) > 0
                && (p_arrData.Length == 8 + l_iCount * 4 || p_arrData.Length == 8 + l_iCount * 8);
        }

        /// <summary>
        /// The first page of a heap: HNHDR with bSig 0xEC, a known client signature and a page
        /// map whose first allocation follows the 12-byte header.
        /// </summary>
        private static bool isHeapFirstPage(byte[] p_arrData)
        {
            return p_arrData.Length >= 12 && p_arrData[2] == KHeapSignature
                && Array.IndexOf(s_arrClientSignatures, p_arrData[3]) >= 0
                && isPageMap(p_arrData, readWord(p_arrData, 0), 12);
        }

        /// <summary>
        /// A page map at p_iOffset that fits the page: its allocations start at p_iHeaderSize
        /// (the size of the page header), do not go backwards and end before the map.
        /// </summary>
        private static bool isPageMap(byte[] p_arrData, int p_iOffset, int p_iHeaderSize)
        {
            if (p_iOffset < p_iHeaderSize || p_iOffset + 4 > p_arrData.Length)
            {
                return false;
            }
            int l_iAllocCount = readWord(p_arrData, p_iOffset);
            if (p_iOffset + 4 + (l_iAllocCount + 1) * 2 > p_arrData.Length || readWord(p_arrData, p_iOffset + 4) != p_iHeaderSize)
            {
                return false;
            }
            int l_iPrevious = p_iHeaderSize;
            for (int i = 1; i <= l_iAllocCount; i++)
            {
                int l_iStart = readWord(p_arrData, p_iOffset + 4 + i * 2);
                if (l_iStart < l_iPrevious || l_iStart > p_iOffset)
                {
                    return false;
                }
                l_iPrevious = l_iStart;
            }
            return true;
        }

        private static int readWord(byte[] p_arrData, int p_iOffset)
        {
            return p_arrData.Length >= p_iOffset + 2 ? BitConverter.ToUInt16(p_arrData, p_iOffset) : 0;
        }
    }
}
