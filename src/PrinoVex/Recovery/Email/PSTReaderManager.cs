using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using log4net;

namespace PrinoVex.Recovery.Email
{
    /// <summary>
    /// Base of the ANSI (PSTReader32Bit) and Unicode (PSTReader64Bit) recovery readers: the state
    /// that the validators share, progress reporting and the stop flag.
    /// </summary>
    public abstract partial class PSTReaderManager
    {
        public delegate void OnItemFound(int Percentage, long BytesRead);

        /// <summary>
        /// Progress delegates that the ANSI and Unicode validators raise; both carry the ItemFound
        /// subscribers.
        /// </summary>
        protected OnItemFound m_AnsiItemFound;
        protected OnItemFound m_UnicodeItemFound;

        public event OnItemFound ItemFound
        {
            add { m_AnsiItemFound += value; m_UnicodeItemFound += value; }
            remove { m_AnsiItemFound -= value; m_UnicodeItemFound -= value; }
        }

        public static string m_StrFileFormat;
        public static string m_RecoveryError;

        protected static ILog m_objLogFile = LogManager.GetLogger("PSTReader");
        protected static LeafNodeDictionary<long, BTreeIndexLeafNode> m_uniqueIndexDictList;
        protected LeafNodeDictionary<long, BTreeDescLeafNode> m_uniqueDescDictList;
        protected LeafNodeDictionary<long, GenericItem> m_genericItemsDictList;

        protected FileStream m_fileStream;
        protected BinaryReader m_BinaryReader;
        protected long m_fileSize;
        protected long m_lngOffsetDiff;
        protected volatile bool m_StopFlag;
        protected int m_iThreadProgressBar;

        protected ArrayList m_arrIndexMarkLst;
        protected ArrayList m_arrDescMarkLst;
        protected ArrayList m_arrBCTabNormalMarkLst;
        protected ArrayList m_allFolderIDList;
        protected ArrayList m_allMessageList;

        public bool Stop
        {
            get { return m_StopFlag; }
            set { m_StopFlag = value; }
        }

        /// <summary>
        /// The texts that name the two formats; Scan.cs writes the same texts into m_StrFileFormat
        /// when the user picks the format.
        /// </summary>
        private const string KAnsiFileFormat = "Outlook 97-2000 File format detected";
        private const string KUnicodeFileFormat = "Outlook 2003/2007/2010 File format detected";

        /// <summary>
        /// Progress shares of Open: the marker scan runs from 0 to 50, the two validator threads
        /// add 10 each (to 70), the rest of the node validation ends at 75, and the folder tree
        /// takes the rest up to 100.
        /// </summary>
        private const int KScanProgress = 50;
        private const int KThreadsProgress = 70;
        private const int KNodesProgress = 75;

        /// <summary>
        /// Reads the file header: "!BDN" at offset 0, then wVer at offset 10 ([MS-PST] 2.2.2.6):
        /// 14 or 15 is an ANSI file (PSTReader32Bit), 23 a Unicode file (PSTReader64Bit). Sets
        /// m_StrFileFormat and makes the reader. Returns false, with no reader, where the header
        /// does not tell the format or the file cannot be read.
        /// </summary>
        public static bool CheckFileFormat(string p_strFileName, out PSTReaderManager p_objReader)
        {
            p_objReader = null;
            try
            {
                byte[] l_Header;
                using (FileStream l_HeaderStream = new FileStream(p_strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    l_Header = new BinaryReader(l_HeaderStream).ReadBytes(12);
                }
                if (l_Header.Length < 12 || l_Header[0] != '!' || l_Header[1] != 'B' || l_Header[2] != 'D' || l_Header[3] != 'N')
                {
                    return false;
                }
                int l_iVersion = BitConverter.ToUInt16(l_Header, 10);
                if (l_iVersion == 14 || l_iVersion == 15)
                {
                    m_StrFileFormat = KAnsiFileFormat;
                }
                else if (l_iVersion == 23)
                {
                    m_StrFileFormat = KUnicodeFileFormat;
                }
                else
                {
                    return false;
                }
                setFileFormat(ref p_objReader);
                return p_objReader != null;
            }
            catch (Exception e)
            {
                m_objLogFile.Error("CheckFileFormat : " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Makes the reader that m_StrFileFormat names; any other text gives no reader.
        /// </summary>
        public static void setFileFormat(ref PSTReaderManager p_objReader)
        {
            if (m_StrFileFormat == KAnsiFileFormat)
            {
                p_objReader = new PSTReader32Bit();
            }
            else if (m_StrFileFormat == KUnicodeFileFormat)
            {
                p_objReader = new PSTReader64Bit();
            }
            else
            {
                p_objReader = null;
            }
        }

        /// <summary>
        /// Recovers the file by scanning it, not by walking the header's roots: resets all state
        /// (the dictionaries, marker and id lists, offset shift, progress), scans and validates the
        /// B-tree pages (validateNodes), then builds the folder tree. Progress goes from 0 to 100
        /// through ItemFound. Returns false when stopped, when no folder is found or on an error;
        /// m_RecoveryError then tells why. After a true result m_fileStream and m_BinaryReader
        /// stay open, because the items are read from the file later; otherwise they are closed.
        /// The two flags have no effect (no caller shows their meaning).
        /// </summary>
        public bool Open(string p_strFileName, bool p_bFlag1, bool p_bFlag2)
        {
            m_RecoveryError = null;
            try
            {
                closeFile();
                m_uniqueIndexDictList = new LeafNodeDictionary<long, BTreeIndexLeafNode>();
                m_uniqueDescDictList = new LeafNodeDictionary<long, BTreeDescLeafNode>();
                m_genericItemsDictList = new LeafNodeDictionary<long, GenericItem>();
                m_arrIndexMarkLst = new ArrayList();
                m_arrDescMarkLst = new ArrayList();
                m_arrBCTabNormalMarkLst = new ArrayList();
                m_allFolderIDList = new ArrayList();
                m_allMessageList = new ArrayList();
                m_lngOffsetDiff = 0;
                m_iThreadProgressBar = 0;

                m_fileStream = new FileStream(p_strFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                m_BinaryReader = new BinaryReader(m_fileStream);
                m_fileSize = m_fileStream.Length;
                raiseProgress(0, 0);

                if (!validateNodes() || m_StopFlag)
                {
                    m_RecoveryError = m_StopFlag ? "Scan aborted by User." : "The file could not be scanned.";
                    closeFile();
                    return false;
                }
                m_iThreadProgressBar = KNodesProgress;
                raiseProgress(m_iThreadProgressBar, m_fileSize);

                if (m_allFolderIDList.Count == 0 || !buildFolderTree() || m_StopFlag)
                {
                    m_RecoveryError = m_StopFlag ? "Scan aborted by User." : "No folder could be recovered from this file.";
                    closeFile();
                    return false;
                }
                m_iThreadProgressBar = 100;
                raiseProgress(m_iThreadProgressBar, m_fileSize);
                return true;
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                m_RecoveryError = e.Message;
                closeFile();
                return false;
            }
        }

        /// <summary>
        /// Scans the file for the markers, the format does the rest: it calls scanMarkers, runs
        /// its validators through runValidatorThreads and whatever else its layout needs. Returns
        /// false when stopped or on an error.
        /// </summary>
        protected abstract bool validateNodes();

        /// <summary>
        /// Reads the whole file once and collects, as boxed long offsets, every place where a page
        /// trailer can start ([MS-PST] 2.2.2.7.1: ptype repeated in ptypeRepeat): ptype 0x80 (block
        /// B-tree page) into m_arrIndexMarkLst, 0x81 (node B-tree page) into m_arrDescMarkLst. With
        /// p_bNormalBC it also collects every 0xEC 0xBC (heap signature and property-context client
        /// signature at block start + 2, [MS-PST] 2.3.1.2) into m_arrBCTabNormalMarkLst. The
        /// validators drop whatever is not a page. Progress goes from 0 to 50.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool scanMarkers(bool p_bNormalBC)
        {
            byte[] l_Buffer = new byte[1048576];
            byte l_bPrev = 0;
            byte l_bCurr;
            long l_lngBufferOffset = 0;
            int l_iRead;
            int l_iPercent;
            try
            {
                m_fileStream.Position = 0;
                while ((l_iRead = m_fileStream.Read(l_Buffer, 0, l_Buffer.Length)) > 0)
                {
                    if (m_StopFlag)
                        return false;
                    // A marker is the position of l_bPrev, one byte before l_Buffer[i]; keeping
                    // l_bPrev across reads finds markers that straddle two buffers.
                    for (int i = 0; i < l_iRead; i++)
                    {
                        l_bCurr = l_Buffer[i];
                        if (l_bPrev == l_bCurr)
                        {
                            if (l_bCurr == 0x80)
                                m_arrIndexMarkLst.Add(l_lngBufferOffset + i - 1);
                            else if (l_bCurr == 0x81)
                                m_arrDescMarkLst.Add(l_lngBufferOffset + i - 1);
                        }
                        else if (p_bNormalBC && l_bPrev == 0xEC && l_bCurr == 0xBC)
                        {
                            m_arrBCTabNormalMarkLst.Add(l_lngBufferOffset + i - 1);
                        }
                        l_bPrev = l_bCurr;
                    }
                    l_lngBufferOffset += l_iRead;
                    l_iPercent = (int)(l_lngBufferOffset * KScanProgress / m_fileSize);
                    if (l_iPercent > m_iThreadProgressBar)
                    {
                        m_iThreadProgressBar = l_iPercent;
                        raiseProgress(m_iThreadProgressBar, l_lngBufferOffset);
                    }
                }
                m_objLogFile.Info("scanMarkers : Index markers = " + m_arrIndexMarkLst.Count + " Desc markers = " + m_arrDescMarkLst.Count + " BC markers = " + m_arrBCTabNormalMarkLst.Count);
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
        /// Runs the index and the descriptor validator at the same time on pool threads, each with
        /// its own FileStream in a threadParam, and waits until both have set their doneEvent. The
        /// events are waited for one by one, as WaitAll is not allowed on an STA thread. The
        /// threads add up to 10 progress units each from 50; afterwards the progress is 70.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool runValidatorThreads(WaitCallback p_IndexValidator, WaitCallback p_DescValidator)
        {
            threadParam l_IndexParam = new threadParam();
            threadParam l_DescParam = new threadParam();
            try
            {
                m_iThreadProgressBar = KScanProgress;
                l_IndexParam.fstream = new FileStream(m_fileStream.Name, FileMode.Open, FileAccess.Read, FileShare.Read);
                l_IndexParam.doneEvent = new ManualResetEvent(false);
                l_DescParam.fstream = new FileStream(m_fileStream.Name, FileMode.Open, FileAccess.Read, FileShare.Read);
                l_DescParam.doneEvent = new ManualResetEvent(false);
                ThreadPool.QueueUserWorkItem(p_IndexValidator, l_IndexParam);
                ThreadPool.QueueUserWorkItem(p_DescValidator, l_DescParam);
                l_IndexParam.doneEvent.WaitOne();
                l_DescParam.doneEvent.WaitOne();
                lock (this)
                {
                    m_iThreadProgressBar = KThreadsProgress;
                }
                raiseProgress(m_iThreadProgressBar, m_fileSize);
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                return false;
            }
            finally
            {
                if (l_IndexParam.fstream != null)
                    l_IndexParam.fstream.Close();
                if (l_DescParam.fstream != null)
                    l_DescParam.fstream.Close();
            }
            return !m_StopFlag;
        }

        /// <summary>
        /// Raises ItemFound; m_AnsiItemFound and m_UnicodeItemFound carry the same subscribers.
        /// </summary>
        private void raiseProgress(int p_iPercent, long p_lngBytesRead)
        {
            OnItemFound l_Handler = m_UnicodeItemFound;
            if (l_Handler != null)
                l_Handler(p_iPercent, p_lngBytesRead);
        }

        /// <summary>
        /// Closes the shared stream of the last Open.
        /// </summary>
        private void closeFile()
        {
            if (m_BinaryReader != null)
                m_BinaryReader.Close();
            else if (m_fileStream != null)
                m_fileStream.Close();
            m_BinaryReader = null;
            m_fileStream = null;
        }

        /// <summary>
        /// Reads up to 20 descriptor entries from the current stream position into the dictionary,
        /// keyed by id. Each entry is 32 bytes: id, DescID and ListID as 64-bit values, then two
        /// 32-bit values. The stream position must already be at the first entry. The node's
        /// ItemCount must be between 0 and 20. It returns false on bad arguments or a read failure.
        /// Entries read before a failure stay in the dictionary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool readDescLeafNode(LeafNodeDictionary<long, BTreeDescLeafNode> p_DictionaryList, BtreeDescNode p_DNode, System.IO.BinaryReader p_binReader, System.IO.FileStream p_fileStrm)
        {
            BTreeDescLeafNode newNode = new BTreeDescLeafNode();
            if (p_DictionaryList == null || p_binReader == null || p_fileStrm == null || p_DNode.ItemCount < 0 || p_DNode.ItemCount > 20)
            {
                m_objLogFile.Fatal("readDescLeafNode : Some objects are uninitialized");
                return false;
            }

            /// max 20 items possible in a page
            try
            {
                for (int loop = 0; loop < 20 && loop < p_DNode.ItemCount; loop++)
                {
                    // DescID ListID ParentID Zeros32 
                    BTreeDescLeafNode newNodeTemp = new BTreeDescLeafNode();
                    newNodeTemp.FileOffset = p_fileStrm.Position;
                    newNodeTemp.Id = p_binReader.ReadInt64();// NID or BID
                    newNodeTemp.DescID = p_binReader.ReadInt64();// DescID
                    newNodeTemp.ListID = p_binReader.ReadInt64();// RefId
                    newNodeTemp.ParentID = p_binReader.ReadInt32();// ParentID
                    newNodeTemp.Unknown2 = p_binReader.ReadInt32();
                    newNodeTemp.ChildNodes = null;

                    // Clears the top and lowest bits of both ids. For example, a raw value ending
                    // in 0x05 becomes one ending in 0x04.
                    newNodeTemp.DescID = newNodeTemp.DescID & 0x7FFFFFFFFFFFFFFE;
                    newNodeTemp.ListID = newNodeTemp.ListID & 0x7FFFFFFFFFFFFFFE;

                    /// Do LEA Comparasion -- DC/LC, LC/DC, DC/DC, LC/LC
                    if (newNodeTemp.Id >= 33 && newNodeTemp.DescID >= 4 && newNodeTemp.ListID >= 0 && newNodeTemp.ParentID >= 0)
                    {
                        BTreeDescLeafNode lstNode;
                        if (p_DictionaryList.TryGetValue(newNodeTemp.Id, out lstNode))
                        {
                            bool bDul = false;
                            bool bChild = false;
                            // A match on DescID, ListID and ParentID counts as the same entry and
                            // is not stored again.
                            if (lstNode.DescID == newNodeTemp.DescID && lstNode.ListID == newNodeTemp.ListID && lstNode.ParentID == newNodeTemp.ParentID)
                            {/// Duplicate Node exactly Same
                                bDul = true;
                            }
                            /// not so exact same but may have same id or same offset
                            /// we can modify main and add this to child
                            /// or convert this into main and put that into child
                            if (lstNode.DescID < newNodeTemp.DescID)
                            {
                                newNode = new BTreeDescLeafNode();
                                newNode.DescID = newNodeTemp.DescID;
                                newNode.ListID = newNodeTemp.ListID;
                                newNode.ParentID = newNodeTemp.ParentID;
                                newNode.FileOffset = newNodeTemp.FileOffset;
                                newNode.Unknown2 = newNodeTemp.Unknown2;

                                bChild = true;
                            }
                            /// check in its child nodes
                            if (!bDul && lstNode.ChildNodes != null)
                            {
                                foreach (BTreeDescLeafNode item in lstNode.ChildNodes)
                                {
                                    if (item.DescID == newNodeTemp.DescID && item.ListID == newNodeTemp.ListID && item.ParentID == newNodeTemp.ParentID)
                                    {/// Duplicate Node exactly Same
                                        bDul = true;
                                        break;
                                    }
                                }
                            }
                            if (!bDul)
                            {
                                // Swaps values field by field instead of replacing the dictionary
                                // entry. This keeps the same main object and its existing
                                // ChildNodes list.
                                if (bChild && newNode != null)
                                {
                                    newNodeTemp.DescID = lstNode.DescID;
                                    newNodeTemp.ListID = lstNode.ListID;
                                    newNodeTemp.ParentID = lstNode.ParentID;
                                    newNodeTemp.FileOffset = lstNode.FileOffset;
                                    newNodeTemp.Unknown2 = lstNode.Unknown2;

                                    lstNode.DescID = newNode.DescID;
                                    lstNode.ListID = newNode.ListID;
                                    lstNode.ParentID = newNode.ParentID;
                                    lstNode.FileOffset = newNode.FileOffset;
                                    lstNode.Unknown2 = newNode.Unknown2;
                                }

                                if (lstNode.ChildNodes == null)
                                    lstNode.ChildNodes = new ArrayList();
                                lstNode.ChildNodes.Add(newNodeTemp);
                            }
                        }
                        else
                            p_DictionaryList.Add(newNodeTemp.Id, newNodeTemp);
                    }
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal(e.Message);
                m_objLogFile.Fatal(e.StackTrace);
                return false;
            }
            return true;
        }
    }
}
