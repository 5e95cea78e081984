using System.Collections;
using System.IO;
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
        /// Progress delegates that the ANSI (br) and Unicode (bt) validators raise; both carry the
        /// ItemFound subscribers.
        /// </summary>
        protected OnItemFound br;
        protected OnItemFound bt;

        public event OnItemFound ItemFound
        {
            add { br += value; bt += value; }
            remove { br -= value; bt -= value; }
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
    }
}
