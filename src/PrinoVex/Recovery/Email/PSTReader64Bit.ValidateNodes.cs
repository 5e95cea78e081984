namespace PrinoVex.Recovery.Email
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public partial class PSTReader64Bit : PSTReaderManager
    {
        /// <summary>
        /// Unicode node validation: scans for the page markers and the property-context markers,
        /// runs validateIndexNodeThread and validateDescNodeThread together, then validateNormalBC
        /// on the shared stream once both threads are done.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool validateNodes()
        {
            if (!scanMarkers(true))
                return false;
            if (!runValidatorThreads(new WaitCallback(validateIndexNodeThread), new WaitCallback(validateDescNodeThread)))
                return false;
            return validateNormalBC();
        }

        /// <summary>
        /// Checks the 16-byte BLOCKTRAILER of a block entry ([MS-PST] 2.2.2.8.1): it sits at the
        /// end of the block's 64-byte units, Size + 16 rounded up to 64, and must repeat the
        /// entry's size (cb) and block id (bid, 8 bytes after cb). Runs on the index thread, the
        /// only user of the shared stream while the validators run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool validatePageTrailer(BTreeIndexLeafNode p_Node)
        {
            try
            {
                long l_lngTrailer = p_Node.Offset + ((p_Node.Size + 16 + 63) / 64) * 64 - 16;
                if (p_Node.Size < 0 || l_lngTrailer + 16 > m_fileSize)
                    return false;
                m_fileStream.Position = l_lngTrailer;
                int l_iSize = m_BinaryReader.ReadUInt16();
                m_BinaryReader.ReadUInt16();
                m_BinaryReader.ReadUInt32();
                long l_lngId = m_BinaryReader.ReadInt64();
                return l_iSize == p_Node.Size && l_lngId == p_Node.Id;
            }
            catch (Exception e)
            {
                m_objLogFile.Fatal(e.Message);
                return false;
            }
        }
    }
}
