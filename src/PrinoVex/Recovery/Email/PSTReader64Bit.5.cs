using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader64Bit : PSTReaderManager
    {
        /// <summary>
        /// Reads a node's data block: a block list through readXBlock / readXXBlock, a single heap
        /// block through decryptNodePage, readPageMetaData and readMappingRecord. EnryptionType
        /// gets the encoding of the first data block, and p_iEncryption the same value, for
        /// readListBlock.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool readDescBlock(ref int p_iMailItemType, ref int p_iEncryption, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
        {
            BTreeIndexLeafNode iNode;
            int dataEncrypted = 0;
            try
            {
                if (getEncryptionType(ref dataEncrypted, ref p_IndexNodeObj) == false)
                {
                    return false;
                }
                if (dataEncrypted == 3 || dataEncrypted == 4)
                {
                    bool bRead = dataEncrypted == 3
                        ? readXBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj)
                        : readXXBlock(ref p_iMailItemType, ref p_IndexNodeObj, ref p_contItemObj);
                    if (bRead == false)
                    {
                        return false;
                    }
                    // Neither list reader keeps the encoding, so it is taken again from the
                    // first data block.
                    iNode = (BTreeIndexLeafNode)p_contItemObj.DescIDNodes[0];
                    if (getEncryptionType(ref dataEncrypted, ref iNode) == false)
                    {
                        return false;
                    }
                    p_contItemObj.EnryptionType = dataEncrypted;
                }
                else if (dataEncrypted == 0x1 || dataEncrypted == 0x2 || dataEncrypted == 0
                    || dataEncrypted == 9 || dataEncrypted == 10 || dataEncrypted == 8)
                {
                    p_contItemObj.EnryptionType = dataEncrypted;
                    p_contItemObj.ByteArrPages = new ArrayList();
                    p_contItemObj.PDataPages = new ArrayList();
                    if (decryptNodePage(dataEncrypted, p_IndexNodeObj, ref p_contItemObj) == false)
                    {
                        return false;
                    }
                    if (readPageMetaData(0, ref p_contItemObj) == false)
                    {
                        return false;
                    }
                    if (readMappingRecord(ref p_iMailItemType, ref p_contItemObj) == false)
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
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Reads a node's subnode block (SLBLOCK, or SIBLOCK over SLBLOCKs) into SLNodes and stores
        /// each subnode's data in ListDNodesItemsData under its subnode id: data that is not a heap
        /// through readLTPDirectData, a heap (table or property context) as its decoded block.
        /// A subnode that cannot be read is left out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool readListBlock(ref int p_iEncryption, ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
        {
            try
            {
                m_fileStream.Seek(p_LIDNode.Offset, SeekOrigin.Begin);
                int btype = m_BinaryReader.ReadByte();
                int level = m_BinaryReader.ReadByte();
                if (btype != 0x02)
                {
                    return false;
                }
                if (level == 0)
                {
                    readSubnodeLeafBlock(ref p_LIDNode, ref p_contTblObj);
                }
                else if (level == 1)
                {
                    readSubnodeIntermediateBlock(ref p_LIDNode, ref p_contTblObj);
                }
                else
                {
                    return false;
                }
                if (p_contTblObj.ListDNodesItemsData == null)
                {
                    p_contTblObj.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                }
                if (p_contTblObj.SLNodes == null)
                {
                    return true;
                }
                foreach (SubnodeLeafEntry childNode in p_contTblObj.SLNodes)
                {
                    if (p_contTblObj.ListDNodesItemsData.ContainsKey(childNode.Id))
                    {
                        continue;
                    }
                    if (readLTPDirectData(p_iEncryption, ref p_contTblObj, childNode) == false)
                    {
                        m_objLogFile.Error("Subnode data not read: " + childNode.Id.ToString("x"));
                        continue;
                    }
                    if (p_contTblObj.ListDNodesItemsData.ContainsKey(childNode.Id) == false)
                    {
                        readHeapSubnodeData(childNode, ref p_contTblObj);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Fatal(ex.Message);
                m_objLogFile.Fatal(ex.StackTrace);
            }
            return false;
        }
    }
}
