/*
 * Scans sample PST files into the report database and checks the folder, item and attachment rows
 * that come out, then checks the reader's item mapping directly. ScanIntoDatabase drives the
 * database path: it creates a master row, scans the file into the static Scan.pstReaderGenericObj
 * and walks that reader's root folder with IterateFolder. Rows then reads the results back as
 * sorted, pipe-joined strings, so no test depends on row order. The other tests open a
 * PSTReaderManager themselves and walk its folders and items. Some patch bytes in a temporary copy
 * of a data file, and one edits private reader state through reflection before rebuilding the
 * folder tree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Outlook_Reporter.BAL;
using Outlook_Reporter.DAL;
using PrinoVex.Archiving.Engine;
using PrinoVex.Recovery.Email;
using Xunit;

// The engine keeps static state (the block index) and the database tests count on consecutive
// ids; the tests here use both, so no two test collections may run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Outlook_Reporter.Tests
{
    /// <summary>
    /// Folders, items and attachments: the reader's folder tree through
    /// ReadPST.IterateFolder into the report database, and the rules of the item mapping.
    /// Data/sample-*.pst hold the sample mailbox; Data/items-unicode-none.pst is the
    /// mailbox that Data/items.json describes, as a plain Unicode file.
    /// </summary>
    [Collection("PST engine")]
    public class PstItemsTests
    {
        const string Items = "items-unicode-none.pst";

        /// <summary>
        /// CallerFilePath is filled in at compile time with this source file's path, so the Data
        /// folder is found beside the source rather than beside the test binaries.
        /// </summary>
        static string DataFile(string name, [CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "Data", name);
        }

        /// <summary>
        /// AssumeUniversal makes Parse return the instant converted to local time, and ToString
        /// uses the current culture. For example, "2019-02-11T09:15:00Z" on a UTC+1 machine prints
        /// as 10:15, which matches how the report stores dates.
        /// </summary>
        static string Local(string utc)
        {
            return DateTime.Parse(utc, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal).ToString();
        }

        /// <summary>
        /// Ordinal ordering sorts expected and actual rows identically on any culture, so
        /// Assert.Equal compares them element by element.
        /// </summary>
        static string[] Sorted(IEnumerable<string> rows)
        {
            return rows.OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        static string[] Rows(string sql)
        {
            DataTable table = new DataAccessLayer(DataAccess.m_ConnectionString, DataAccessLayer.StoreType.MSAccess).ExecuteRead(new StringBuilder(sql)).Tables[0];
            // Each row's cells are joined with "|". A DBNull cell renders as an empty string, the
            // same as a null entry on the expected side, so null expectations match empty columns.
            return Sorted(table.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
        }

        /// <summary>Scans the file and walks the reader's folders as the main window does.</summary>
        static int ScanIntoDatabase(string file)
        {
            DatabaseTests.UseReportDatabase();
            // The GUID prefix makes the master row's name distinct on each run of the same file.
            // The returned id is the M_ID that every later query in the test filters on.
            int mid = new Operation().creatreDatabaseMasterTable(new[] { Guid.NewGuid().ToString("N") + file, "NO", "" });
            Assert.True(new Scan().scanPST(DataFile(file)));
            // This must follow scanPST, because IterateFolder walks the reader that the scan left
            // in the static Scan.pstReaderGenericObj.
            new ReadPST().IterateFolder(Scan.pstReaderGenericObj.RootFolder, mid);
            return mid;
        }

        static PSTReaderManager Open(string path)
        {
            PSTReaderManager reader;
            // CheckFileFormat picks the reader class for the file's format; Open must then succeed
            // on that same instance.
            Assert.True(PSTReaderManager.CheckFileFormat(path, out reader));
            Assert.True(reader.Open(path, false, true));
            return reader;
        }

        static List<Folder> SubFolders(Folder folder)
        {
            List<Folder> list = new List<Folder>();
            Folder next;
            // GetNextSubFolder hands out one subfolder per call and returns false when none are
            // left.
            while (folder.GetNextSubFolder(out next))
                list.Add(next);
            return list;
        }

        static Folder Sub(Folder folder, string name)
        {
            // Single fails the test if no subfolder, or more than one, has the name.
            return SubFolders(folder).Single(f => f.Name == name);
        }

        static List<Folder> AllFolders(Folder folder)
        {
            // Depth-first and pre-order: the folder itself comes first, then each subtree in
            // reader order.
            List<Folder> list = new List<Folder> { folder };
            foreach (Folder sub in SubFolders(folder))
                list.AddRange(AllFolders(sub));
            return list;
        }

        /// <summary>The items of folder Mixed, by sender address (each item has its own).</summary>
        static Dictionary<string, MailItemBase> MixedItems(string path, Dictionary<string, int> types = null)
        {
            Folder mixed = Sub(Open(path).RootFolder, "Mixed");
            Dictionary<string, MailItemBase> items = new Dictionary<string, MailItemBase>();
            for (int i = 0; i < mixed.TotalRecoverableEmails; i++)
            {
                object item;
                int type = -1;
                // type starts at -1 and GetItem overwrites it with the item's type code.
                Assert.True(mixed.GetItem(i, out item, ref type));
                MailItemBase mail = (MailItemBase)item;
                // Dictionary.Add throws on a repeated sender, so this also checks that each item
                // in Mixed has a different sender.
                items.Add(mail.SenderEmailAddress, mail);
                if (types != null)
                    types.Add(mail.SenderEmailAddress, type);
            }
            return items;
        }

        // Folder path, type label, size (Unicode, ANSI), attachments, sender, recipients, sent (UTC), read.
        static readonly object[][] SampleItems =
        {
            new object[] { "Inbox", "E-MAIL", 21740, 21352, 1, "alice@example.com", "pat owner; bob bäcker", "2019-02-11T09:15:00Z", true },
            new object[] { "Inbox", "E-MAIL", 3773, 3224, 1, "bob@example.org", "pat owner; alice archer; carol chen", "2019-06-03T16:42:10Z", false },
            new object[] { "Inbox", "E-MAIL", 4780, 4372, 1, "carol@example.net", "pat owner; bob bäcker", "2020-01-20T08:05:33Z", true },
            new object[] { "Inbox", "E-MAIL", 8307, 7785, 2, "alice@example.com", "pat owner; carol chen; dave dunn", "2020-11-30T12:00:00Z", true },
            new object[] { "Inbox", "E-MAIL", 1699, 1314, 0, "bob@example.org", "pat owner; alice archer", "2021-03-05T14:07:09Z", false },
            new object[] { "Inbox", "E-MAIL", 1295, 1015, 0, "No-Sender", "pat owner; bob bäcker", "2021-07-19T22:30:00Z", false },
            new object[] { "Inbox", "E-MAIL", 19969, 14997, 1, "carol@example.net", "pat owner; alice archer; bob bäcker", "2021-09-09T10:10:10Z", true },
            new object[] { "Inbox\\Projects", "E-MAIL", 10075, 7000, 0, "dave@example.com", "pat owner; alice archer", "2020-04-01T07:00:00Z", true },
            new object[] { "Inbox\\Projects", "E-MAIL", 3451, 3032, 1, "alice@example.com", "pat owner; dave dunn", "2020-04-15T13:30:00Z", false },
            new object[] { "Sent Items", "E-MAIL", 1641, 1285, 0, "pat@example.com", "alice archer; bob bäcker", "2021-03-05T15:00:00Z", true },
            new object[] { "Sent Items", "E-MAIL", 3953, 3680, 1, "pat@example.com", "carol chen", "2020-01-21T09:00:00Z", true },
            new object[] { "Contacts", "CONTACT", 1161, 997, 0, null, null, "2020-01-01T00:00:00Z", true },
            new object[] { "Contacts", "CONTACT", 1069, 935, 0, null, null, "2020-01-01T00:00:00Z", true },
            new object[] { "Contacts", "CONTACT", 1401, 1125, 0, null, null, "2020-01-01T00:00:00Z", true },
            new object[] { "Calendar", "APPOINTMENT", 1036, 979, 0, "No-Sender", "No-Recipent", "2021-03-08T09:00:00Z", true },
            new object[] { "Calendar", "APPOINTMENT", 966, 928, 0, "No-Sender", "No-Recipent", "2021-04-12T14:30:00Z", true },
            new object[] { "Tasks", "TASK", 956, 885, 0, null, null, "2021-03-01T00:00:00Z", true },
            new object[] { "Notes", "STIKYNOTE", 809, 731, 0, null, null, "2021-02-02T08:00:00Z", true },
            new object[] { "Journal", "JOURNAL", 963, 884, 0, null, null, "2021-03-04T11:00:00Z", true },
        };

        [Theory]
        [InlineData("sample-ansi-none.pst")]
        [InlineData("sample-ansi-permute.pst")]
        [InlineData("sample-unicode-none.pst")]
        [InlineData("sample-unicode-permute.pst")]
        public void ScanAndIterateFolder_WriteTheSampleFoldersItemsAndVisibleAttachments(string file)
        {
            int mid = ScanIntoDatabase(file);
            // Picks column 3 (ANSI size) or column 2 (Unicode size) of SampleItems. For example,
            // the first Inbox mail is expected as 21352 bytes in an ANSI file and 21740 in a
            // Unicode one.
            int size = file.Contains("ansi") ? 3 : 2;

            // FOLDER_TYPE holds the folder's type name (EMail, StickyNote, …), not the item labels
            // stored in EMAIL_TABLE.
            Assert.Equal(Sorted(new[] { "Calendar|Appointment|Calendar", "Contacts|Contact|Contacts", "Inbox|EMail|Inbox",
                "Inbox\\Projects|EMail|Projects", "Journal|Journal|Journal", "Notes|StickyNote|Notes", "Sent Items|EMail|Sent Items", "Tasks|Task|Tasks" }),
                Rows("SELECT FOLDER_PATH, FOLDER_TYPE, FOLDER_NAME FROM FOLDER_TABLE WHERE M_ID = " + mid));
            // Each expected row is folder path, type label, size, attachment count, sender,
            // recipients, local sent time and read flag. true renders as "True", the same as the
            // database's boolean cell.
            Assert.Equal(Sorted(SampleItems.Select(r => string.Join("|", r[0], r[1], r[size], r[4], r[5], r[6], Local((string)r[7]), r[8]))),
                Rows("SELECT FOLDER_TABLE.FOLDER_PATH, ITEM_TYPE, ITEM_SIZE, ATTACHMENT_COUNT, SENDER_EMAILID, RECIPIENT_EMIALID, RERCIVED_DATE, FLAG_READ " +
                     "FROM EMAIL_TABLE, FOLDER_TABLE WHERE EMAIL_TABLE.FOLDER_ID = FOLDER_TABLE.FOLDER_ID AND EMAIL_TABLE.M_ID = " + mid));
            // Not logo.jpg (hidden) nor photo.jpg (content id).
            Assert.Equal(Sorted(new[] { ".pdf|20000", ".docx|1648", ".pdf|5000", ".pdf|9000", ".docx|1648", ".jpg|2500" }),
                Rows("SELECT ATTACMENT_TYPE, ATTACMENT_SIZE FROM ATTACHMENT_TABLE WHERE M_ID = " + mid));
        }

        [Fact]
        public void IterateFolder_RecordsEveryFolderWithItemsOnce_AlsoBelowAFolderWithout()
        {
            int mid = ScanIntoDatabase(Items);

            // The subquery counts items per folder. Root and Empty hold no items and have no row,
            // yet Empty\Deep is still recorded with its one item.
            Assert.Equal(Sorted(new[] { "Mixed|12", "Empty\\Deep|1", "Full|1", "Full\\A|1", "Full\\B|1" }),
                Rows("SELECT FOLDER_PATH, (SELECT COUNT(*) FROM EMAIL_TABLE WHERE EMAIL_TABLE.FOLDER_ID = FOLDER_TABLE.FOLDER_ID) FROM FOLDER_TABLE WHERE M_ID = " + mid));
            // A task's attachment is recorded like any other item's.
            Assert.Contains(".txt|9", Rows("SELECT ATTACMENT_TYPE, ATTACMENT_SIZE FROM ATTACHMENT_TABLE WHERE M_ID = " + mid));
        }

        [Fact]
        public void CheckFileFormat_GivesTheReaderOfTheLastScan_AlsoAfterAUnicodeScanOnTheSameScan()
        {
            Scan scan = new Scan();
            Assert.True(scan.scanPST(DataFile("sample-unicode-none.pst")));
            // The same Scan instance is reused: after a Unicode scan CheckFileFormat yields the
            // 64-bit reader.
            Assert.IsType<PSTReader64Bit>(scan.CheckFileFormat());
            Assert.True(scan.scanPST(DataFile("sample-ansi-none.pst")));
            // After a following ANSI scan it yields the 32-bit reader, so the result follows the
            // latest scan.
            Assert.IsType<PSTReader32Bit>(scan.CheckFileFormat());
        }

        [Fact]
        public void GetItem_PicksTheClassByMessageClass_AnyOtherClassIsEMail()
        {
            Dictionary<string, int> types = new Dictionary<string, int>();
            Dictionary<string, MailItemBase> items = MixedItems(DataFile(Items), types);

            Dictionary<string, string> expected = new Dictionary<string, string>
            {
                { "sent.and.received@test", "EMail EmailItem" }, { "smime@test", "EMail EmailItem" },
                { "meeting.request@test", "EMail EmailItem" }, { "contact@test", "Contact ContactItem" },
                { "distlist@test", "DistList DistListItem" }, { "appointment@test", "Appointment AppointmentItem" },
                { "task@test", "Task TaskItem" }, { "stickynote@test", "StickyNote NoteItem" }, { "activity@test", "Journal JournalItem" },
            };
            foreach (KeyValuePair<string, string> pair in expected)
                Assert.Equal(pair.Value, (ItemTypes)types[pair.Key] + " " + items[pair.Key].GetType().Name);
        }

        [Fact]
        public void GetItem_SentOnFallsBackToTheDeliveryTime_ReadIsBit1OfTheFlags()
        {
            Dictionary<string, MailItemBase> items = MixedItems(DataFile(Items));

            // The item with both times keeps its sent time, while the one with only a delivery
            // time takes that as SentOn.
            Assert.Equal(Local("2022-05-01T10:00:00Z"), items["sent.and.received@test"].SentOn.ToString());
            Assert.Equal(Local("2022-06-03T12:30:00Z"), items["received.only@test"].SentOn.ToString());
            // These three senders pin the read flag: the first item is unread, the other two count
            // as read.
            Assert.False(items["sent.and.received@test"].Read);
            Assert.True(items["received.only@test"].Read);
            Assert.True(items["flags.5@test"].Read);
        }

        [Fact]
        public void Attachment_TakesTheLongFileName_ElseTheShortOne()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pst");
            byte[] data = File.ReadAllBytes(DataFile(Items));
            // The attachment's PR_ATTACH_LONG_FILENAME entry (id 0x3707, PT_UNICODE) becomes an
            // unknown property, so only the short name is left.
            for (int i = 0; i + 3 < data.Length; i++)
                if (data[i] == 0x07 && data[i + 1] == 0x37 && data[i + 2] == 0x1F && data[i + 3] == 0x00)
                    data[i + 1] = 0x3F;
            // The loop patches every occurrence, turning the property id 0x3707 into 0x3F07, and
            // only the temporary copy gets the changed bytes.
            File.WriteAllBytes(path, data);
            try
            {
                // Reads the untouched data file for comparison; Single also asserts the item has
                // exactly one attachment.
                Attachment full = MixedItems(DataFile(Items))["attachment@test"].Attachments.Cast<Attachment>().Single();
                Attachment patched = MixedItems(path)["attachment@test"].Attachments.Cast<Attachment>().Single();

                Assert.Equal("Quarterly figures 2022.xlsx", full.FileName);
                Assert.Equal("QUARTE~1.XLS", patched.FileName);
                // Comparing as one object array checks size, data length, hidden flag and content
                // id in a single assertion: 700 bytes, matching data, not hidden, no content id.
                Assert.Equal(new object[] { 700, 700, false, null }, new object[] { full.FileSize, full.AsArray.Length, full.Hidden, full.ContentID });
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary file is left behind.
                File.Delete(path);
            }
        }

        [Fact]
        public void FolderTree_PutsAFolderWhoseParentIsLostBelowTheRoot_AndBreaksAParentLoop()
        {
            PSTReaderManager reader = Open(DataFile(Items));
            Folder full = Sub(reader.RootFolder, "Full");
            // Deep is looked up before the edits, while it still sits under Empty.
            long deep = Sub(Sub(reader.RootFolder, "Empty"), "Deep").NodeID;
            IDictionary nodes = (IDictionary)typeof(PSTReaderManager).GetField("m_uniqueDescDictList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(reader);
            ((BTreeDescLeafNode)nodes[deep]).ParentID = 0x7FFFE2;
            ((BTreeDescLeafNode)nodes[full.NodeID]).ParentID = Sub(full, "A").NodeID;

            // buildFolderTree is private and rebuilds RootFolder from the now-edited node
            // dictionary. Before this call, Deep's parent was set to an id the test expects no
            // folder to have, and Full's parent to its own child A, which forms a loop.
            Assert.True((bool)typeof(PSTReaderManager).GetMethod("buildFolderTree", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(reader, null));

            List<Folder> folders = AllFolders(reader.RootFolder);
            // Every folder appears exactly once: none is lost through the missing parent, and the
            // loop neither drops Full nor repeats it.
            Assert.Equal(new[] { "A", "B", "Deep", "Deleted Items", "Empty", "Full", "Mixed", "Top of Personal Folders" }, folders.Select(f => f.Name).OrderBy(n => n));
            // A folder whose parent cannot be found is hung directly under the root, so its path
            // becomes IPMRoot\Deep.
            Assert.Equal("IPMRoot\\Deep", folders.Single(f => f.Name == "Deep").AbsolutePath);
        }
    }
}
