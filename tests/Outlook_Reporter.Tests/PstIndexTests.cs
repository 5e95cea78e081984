/*
 * Tests the PST engine. Format detection picks a 32-bit reader for ANSI files and a 64-bit reader
 * for Unicode files, with or without permute encoding, and a scan must index every folder and
 * message node while reporting rising progress. A file with a damaged header is still readable
 * once the format is set by hand, non-PST input fails with an error text, and setting Stop makes
 * Open return false. Reader lists are read by reflection from private fields. The detected format,
 * the recovery error and the scanned reader are static, so the tests share one collection and set
 * those values before relying on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Outlook_Reporter.BAL;
using PrinoVex.Recovery.Email;
using Xunit;

namespace Outlook_Reporter.Tests
{
    /// <summary>
    /// Opening and indexing a PST file. Data/sample-FORMAT-CRYPT.pst hold the same sample
    /// mailbox, ANSI or Unicode, plain or permute-encoded.
    /// The engine keeps static state, so every test that opens a PST belongs to one collection.
    /// </summary>
    [Collection("PST engine")]
    public class PstIndexTests
    {
        const string Ansi = "Outlook 97-2000 File format detected";
        const string Unicode = "Outlook 2003/2007/2010 File format detected";

        // The node ids in the sample file: the root folder 0x122 and 11 more folders
        // (type 2, index 0x401 on), 19 messages (type 4, index 0x10001 on).
        static readonly long[] Folders = new[] { 0x122L }.Concat(Enumerable.Range(0x401, 11).Select(i => ((long)i << 5) | 2)).ToArray();
        /// <summary>
        /// Each id shifts its index left by 5 bits and puts the node type in the low bits: 0x10001
        /// becomes 0x200020 | 4 = 0x200024.
        /// </summary>
        static readonly long[] Messages = Enumerable.Range(0x10001, 19).Select(i => ((long)i << 5) | 4).ToArray();

        internal static string DataFile(string name, [CallerFilePath] string source = "")
        {
            // CallerFilePath supplies this source file's path at compile time, so the data is
            // found beside the test sources rather than in the output folder.
            return Path.Combine(Path.GetDirectoryName(source), "Data", name);
        }

        static object Field(PSTReaderManager reader, string name)
        {
            // Static is included so static fields are found too; for those, the reader argument is
            // ignored.
            return typeof(PSTReaderManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(reader);
        }

        static long[] Ids(PSTReaderManager reader, string list)
        {
            // Sorting keeps the check independent of the order in which the scan found the ids.
            return ((ArrayList)Field(reader, list)).Cast<long>().OrderBy(id => id).ToArray();
        }

        static string TempCopy(string file, byte[] head)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pst");
            if (file != null)
                File.Copy(DataFile(file), path);
            // OpenOrCreate does not truncate, so writing head replaces only the first bytes of the
            // copy. With no source file, the result is just head.
            using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate))
                stream.Write(head, 0, head.Length);
            return path;
        }

        [Theory]
        [InlineData("sample-ansi-none.pst", typeof(PSTReader32Bit), Ansi)]
        [InlineData("sample-ansi-permute.pst", typeof(PSTReader32Bit), Ansi)]
        [InlineData("sample-unicode-none.pst", typeof(PSTReader64Bit), Unicode)]
        [InlineData("sample-unicode-permute.pst", typeof(PSTReader64Bit), Unicode)]
        public void ScanPST_DetectsTheFormatAndFindsEveryFolderAndMessage(string file, Type readerType, string format)
        {
            List<int> progress = new List<int>();
            Scan scan = new Scan();
            // The list is locked while adding, in case progress is raised off the test thread.
            scan.UpdateProgEvent += percent => { lock (progress) progress.Add(percent); };

            Assert.True(scan.scanPST(DataFile(file)));

            Assert.IsType(readerType, Scan.pstReaderGenericObj);
            Assert.Equal(format, PSTReaderManager.m_StrFileFormat);
            Assert.Equal(0, progress.First());
            Assert.Equal(100, progress.Last());
            // Progress must never go back, so the list must equal its own sorted form.
            Assert.Equal(progress.OrderBy(p => p), progress);
            Assert.Equal(Folders, Ids(Scan.pstReaderGenericObj, "m_allFolderIDList"));
            Assert.Equal(Messages, Ids(Scan.pstReaderGenericObj, "m_allMessageList"));
        }

        [Fact]
        public void Open_IndexesEveryBlockOfTheFileAndResetsTheStaticIndex()
        {
            // The files hold 147 (Unicode) and 143 (ANSI) blocks, 3 of each empty (size < 4, which
            // the index readers skip). The second file must not keep the first one's entries.
            PSTReaderManager unicode, ansi;
            Assert.True(PSTReaderManager.CheckFileFormat(DataFile("sample-unicode-none.pst"), out unicode));
            Assert.True(unicode.Open(DataFile("sample-unicode-none.pst"), false, true));
            // 147 blocks minus 3 empty ones gives 144 entries; for ANSI, 143 minus 3 gives 140.
            Assert.Equal(144, ((IDictionary)Field(unicode, "m_uniqueIndexDictList")).Count);

            Assert.True(PSTReaderManager.CheckFileFormat(DataFile("sample-ansi-none.pst"), out ansi));
            Assert.True(ansi.Open(DataFile("sample-ansi-none.pst"), false, true));
            Assert.Equal(140, ((IDictionary)Field(ansi, "m_uniqueIndexDictList")).Count);
        }

        [Theory]
        [InlineData("sample-ansi-permute.pst", Ansi)]
        [InlineData("sample-unicode-none.pst", Unicode)]
        public void DamagedMagic_IsRecoveredOnceTheFormatIsSet(string file, string format)
        {
            // Four zero bytes over the start of the file break the header, so detection fails and
            // returns no reader.
            string path = TempCopy(file, new byte[] { 0, 0, 0, 0 });
            try
            {
                PSTReaderManager reader;
                Assert.False(PSTReaderManager.CheckFileFormat(path, out reader));
                Assert.Null(reader);

                PSTReaderManager.m_StrFileFormat = format;
                // Builds the reader for the format string set just above.
                PSTReaderManager.setFileFormat(ref reader);
                Assert.True(reader.Open(path, false, true));
                Assert.Equal(Folders, Ids(reader, "m_allFolderIDList"));
                Assert.Equal(Messages, Ids(reader, "m_allMessageList"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void TextFile_GivesFalseWithARecoveryError()
        {
            string path = TempCopy(null, System.Text.Encoding.ASCII.GetBytes("This is a plain text file, not a PST.\r\n"));
            try
            {
                PSTReaderManager reader;
                Assert.False(PSTReaderManager.CheckFileFormat(path, out reader));
                foreach (string format in new[] { Ansi, Unicode })
                {
                    PSTReaderManager.m_StrFileFormat = format;
                    PSTReaderManager.setFileFormat(ref reader);
                    // Cleared first so the assertion sees the error from this Open, not one left
                    // from earlier.
                    PSTReaderManager.m_RecoveryError = null;
                    Assert.False(reader.Open(path, false, true));
                    Assert.False(string.IsNullOrEmpty(PSTReaderManager.m_RecoveryError));
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Stop_DuringTheScan_MakesOpenReturnFalse()
        {
            PSTReaderManager reader;
            Assert.True(PSTReaderManager.CheckFileFormat(DataFile("sample-unicode-permute.pst"), out reader));
            // Stop is set at the first item found, so Open ends early and no folder ids are kept.
            reader.ItemFound += (percent, bytes) => reader.Stop = true;

            Assert.False(reader.Open(DataFile("sample-unicode-permute.pst"), false, true));
            Assert.True(reader.Stop);
            Assert.Empty((ArrayList)Field(reader, "m_allFolderIDList"));
        }
    }
}
