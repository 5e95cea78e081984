using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
namespace PrinoVex.Recovery.Email
{
    public partial class PSTReader32Bit : PSTReaderManager
    {
        /// <summary>
        /// ANSI node validation: scans for the page markers and runs validateIndexNodeThread32Bit
        /// and validateDescNodeThread32Bit together.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool validateNodes()
        {
            if (!scanMarkers(false))
            {
                return false;
            }
            return runValidatorThreads(new WaitCallback(validateIndexNodeThread32Bit), new WaitCallback(validateDescNodeThread32Bit));
        }

        /// <summary>
        /// Checks the 12-byte ANSI BLOCKTRAILER of a block entry ([MS-PST] 2.2.2.8.1): it sits at
        /// the end of the block's 64-byte units, Size + 12 rounded up to 64, and must repeat the
        /// entry's size (cb) and block id (bid, 4 bytes after cb). Runs on the index thread, the
        /// only user of the shared stream while the validators run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool validatePageTrailer32Bit(BTreeIndexLeafNode p_Node)
        {
            try
            {
                long l_lngTrailer = p_Node.Offset + ((p_Node.Size + 12 + 63) / 64) * 64 - 12;
                if (p_Node.Size < 0 || l_lngTrailer + 12 > m_fileSize)
                {
                    return false;
                }
                m_fileStream.Position = l_lngTrailer;
                int l_iSize = m_BinaryReader.ReadUInt16();
                m_BinaryReader.ReadUInt16();
                long l_lngId = m_BinaryReader.ReadInt32();
                return l_iSize == p_Node.Size && l_lngId == p_Node.Id;
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal("validatePageTrailer32Bit : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// ANSI twin of readDescLeafNode: reads up to 31 descriptor entries from the current stream
        /// position. Each entry is 16 bytes: id, DescID, ListID and ParentID as unsigned 32-bit
        /// values ([MS-PST] 2.2.2.7.7.4). Same filters and the same handling of an id seen again:
        /// the entry with the higher DescID becomes the main one, the other goes to ChildNodes.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool readDescLeafNode32bit(LeafNodeDictionary<Int64, BTreeDescLeafNode> p_DictionaryList, BtreeDescNode p_DNode, BinaryReader p_binReader, FileStream p_fileStrm)
        {
            if (p_DictionaryList == null || p_binReader == null || p_fileStrm == null || p_DNode.ItemCount < 0 || p_DNode.ItemCount > 31)
            {
                m_objLogFile.Fatal("readDescLeafNode32bit : Some objects are uninitialized");
                return false;
            }
            try
            {
                for (int i = 0; i < 31 && i < p_DNode.ItemCount; i++)
                {
                    BTreeDescLeafNode l_DNode = new BTreeDescLeafNode();
                    l_DNode.FileOffset = p_fileStrm.Position;
                    l_DNode.Id = p_binReader.ReadUInt32();
                    // The low bit of a block id is not part of it; lookups mask it the same way.
                    l_DNode.DescID = p_binReader.ReadUInt32() & 0xfffffffeL;
                    l_DNode.ListID = p_binReader.ReadUInt32() & 0xfffffffeL;
                    l_DNode.ParentID = p_binReader.ReadUInt32();
                    l_DNode.ChildNodes = null;
                    if (l_DNode.Id < 33 || l_DNode.DescID < 4)
                    {
                        continue;
                    }
                    BTreeDescLeafNode l_ExstDNode;
                    if (!p_DictionaryList.TryGetValue(l_DNode.Id, out l_ExstDNode))
                    {
                        p_DictionaryList.Add(l_DNode.Id, l_DNode);
                        continue;
                    }
                    bool l_IsChildExst = l_ExstDNode.DescID == l_DNode.DescID && l_ExstDNode.ListID == l_DNode.ListID && l_ExstDNode.ParentID == l_DNode.ParentID;
                    if (!l_IsChildExst && l_ExstDNode.ChildNodes != null)
                    {
                        foreach (BTreeDescLeafNode l_CDescNode in l_ExstDNode.ChildNodes)
                        {
                            if (l_CDescNode.DescID == l_DNode.DescID && l_CDescNode.ListID == l_DNode.ListID && l_CDescNode.ParentID == l_DNode.ParentID)
                            {
                                l_IsChildExst = true;
                                break;
                            }
                        }
                    }
                    if (l_IsChildExst)
                    {
                        continue;
                    }
                    // The main object stays in the dictionary; when the new entry has the higher
                    // DescID their values are swapped, so the older values become the child.
                    if (l_ExstDNode.DescID < l_DNode.DescID)
                    {
                        BTreeDescLeafNode l_SwapNode = new BTreeDescLeafNode();
                        l_SwapNode.DescID = l_ExstDNode.DescID;
                        l_SwapNode.ListID = l_ExstDNode.ListID;
                        l_SwapNode.ParentID = l_ExstDNode.ParentID;
                        l_SwapNode.FileOffset = l_ExstDNode.FileOffset;
                        l_ExstDNode.DescID = l_DNode.DescID;
                        l_ExstDNode.ListID = l_DNode.ListID;
                        l_ExstDNode.ParentID = l_DNode.ParentID;
                        l_ExstDNode.FileOffset = l_DNode.FileOffset;
                        l_DNode.DescID = l_SwapNode.DescID;
                        l_DNode.ListID = l_SwapNode.ListID;
                        l_DNode.ParentID = l_SwapNode.ParentID;
                        l_DNode.FileOffset = l_SwapNode.FileOffset;
                    }
                    if (l_ExstDNode.ChildNodes == null)
                    {
                        l_ExstDNode.ChildNodes = new ArrayList();
                    }
                    l_ExstDNode.ChildNodes.Add(l_DNode);
                }
                return true;
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal("readDescLeafNode32bit : Exception reading desc leaf nodes; Exception : " + e.Message);
                return false;
            }
        }
    }
}
