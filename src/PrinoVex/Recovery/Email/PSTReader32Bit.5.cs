using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;

namespace PrinoVex.Recovery.Email
{
	public partial class PSTReader32Bit : PSTReaderManager
	{
		#region readDescBlock
		/// <summary>
		/// Reads a node's data block: a block list through readXBlock / readXXBlock, a single heap
		/// block through decryptNodePage, readPageMetaData and readMappingRecord. EnryptionType
		/// gets the encoding of the first data block, and p_iEncryption the same value, for
		/// readListBlock.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override bool readDescBlock(ref int p_iMailItemType, ref int p_iEncryption, ref BTreeIndexLeafNode p_IndexNodeObj, ref MessageItem p_contItemObj)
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
					// readXXBlock does not keep the encoding, so it is taken again from the first
					// data block.
					l_DIDNodeObj = (BTreeIndexLeafNode)p_contItemObj.DescIDNodes[0];
					if (false == getEncryptionType(ref l_iEncryption, ref l_DIDNodeObj))
					{
						return false;
					}
					p_contItemObj.EnryptionType = l_iEncryption;
				}
				else if (l_iEncryption == (int)EN_PST_ENCCRYPT_TYPE.NDB_DECRYPT
					|| l_iEncryption == 2
					|| l_iEncryption == 0
					|| l_iEncryption == 9
					|| l_iEncryption == 10
					|| l_iEncryption == 8)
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
		protected override bool readListBlock(ref int p_iEncryption, ref BTreeIndexLeafNode p_LIDNode, ref MessageItem p_contTblObj)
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
	}
}
