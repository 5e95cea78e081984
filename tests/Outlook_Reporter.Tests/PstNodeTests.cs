using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using PrinoVex.Recovery.Email;
using Xunit;

namespace Outlook_Reporter.Tests
{
    /// <summary>
    /// Reading one node into a MessageItem: readDescBlock / readListBlock and the
    /// decoding, page maps and table rows below them. Data/node-FORMAT-CRYPT.pst are the
    /// mailbox that Data/node.json describes, in each format and encoding: Inbox holds one
    /// message (0x200024) whose five long strings spread its heap over several pages, with a
    /// 20000-byte attachment (subnode 0x8025, its data in a subnode of its own) and a small one
    /// (0x8045); "Many" holds 60 messages, so that its contents table keeps the row matrix in a
    /// subnode; Contacts holds one contact (0x2007C4).
    /// Data/tables-FORMAT-CRYPT.pst are made the same way from Data/tables.json: a message
    /// (0x200024) with 150 attachments and a task (0x200044).
    /// </summary>
    [Collection("PST engine")]
    public class PstNodeTests
    {
        const long BigMessage = 0x200024, Contact = 0x2007C4, ManyContents = 0x80AE, IpmHierarchy = 0x802D;
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        static string DataFile(string name, [CallerFilePath] string source = "")
        {
            return Path.Combine(Path.GetDirectoryName(source), "Data", name);
        }

        static PSTReaderManager Open(string file)
        {
            PSTReaderManager reader;
            Assert.True(PSTReaderManager.CheckFileFormat(DataFile(file), out reader));
            Assert.True(reader.Open(DataFile(file), false, true));
            return reader;
        }

        static FieldInfo Field(string name)
        {
            return typeof(PSTReaderManager).GetField(name, Any);
        }

        static object Call(PSTReaderManager reader, string method, params object[] args)
        {
            return reader.GetType().GetMethod(method, Any).Invoke(reader, args);
        }

        static Dictionary<long, BTreeIndexLeafNode> Index()
        {
            return (Dictionary<long, BTreeIndexLeafNode>)Field("m_uniqueIndexDictList").GetValue(null);
        }

        static BTreeDescLeafNode Node(PSTReaderManager reader, long nid)
        {
            return ((Dictionary<long, BTreeDescLeafNode>)Field("m_uniqueDescDictList").GetValue(reader))[nid];
        }

        // readDescBlock on a data block, then readListBlock on the subnode block if there is one.
        static MessageItem ReadNode(PSTReaderManager reader, long descId, long listId, out int mailType)
        {
            object[] args = { 0, 0, Index()[descId], new MessageItem() };
            Assert.True((bool)Call(reader, "readDescBlock", args));
            mailType = (int)args[0];
            MessageItem item = (MessageItem)args[3];
            if (listId != 0)
            {
                item.ListDNodesItemsData = new LeafNodeDictionary<long, MessageItem.ListDNodeItem>();
                Assert.True((bool)Call(reader, "readListBlock", args[1], Index()[listId], item));
            }
            return item;
        }

        static object Value(PSTReaderManager reader, MessageItem item, int id)
        {
            object[] args = { item, item.DataItems.Cast<MessageItem.listdata>().Single(d => (d.ItemType & 0xFFFF) == id), null };
            Call(reader, "getItemValue", args);
            return args[2];
        }

        static DataTable Table(PSTReaderManager reader, long nid)
        {
            object[] args = { Node(reader, nid), null };
            Assert.True((bool)Call(reader, "readFolderTableContext", args));
            return (DataTable)args[1];
        }

        [Theory]
        [InlineData("node-ansi-none.pst", 0, "33104")]
        [InlineData("node-ansi-permute.pst", 1, "33104")]
        [InlineData("node-unicode-none.pst", 0, "45197")]
        [InlineData("node-unicode-permute.pst", 1, "45197")]
        public void ReadsMessageWhoseHeapSpansPages(string file, int crypt, string size)
        {
            PSTReaderManager reader = Open(file);
            BTreeDescLeafNode node = Node(reader, BigMessage);
            int mailType;
            MessageItem item = ReadNode(reader, node.DescID, node.ListID, out mailType);

            Assert.Equal(crypt, item.EnryptionType);
            Assert.True(item.ByteArrPages.Count > 1);
            Assert.Equal(item.ByteArrPages.Count, item.PDataPages.Count);
            Assert.Equal("Big " + new string('S', 1696), Value(reader, item, 0x0037));
            Assert.Equal(new string('B', 1700), Value(reader, item, 0x1000));
            Assert.Equal(new string('H', 1700), Value(reader, item, 0x007D));
            Assert.Equal(new string('S', 1700), Value(reader, item, 0x0C1A));
            Assert.Equal("big@example.com", Value(reader, item, 0x0C1F));
            Assert.Equal(size, Value(reader, item, 0x0E08));
            Assert.Equal("IPM.Note", Value(reader, item, 0x001A));
            Assert.Equal((int)MessageItem.MailItemType.IPM_Other, mailType);
            // Attachment table, recipient table and the two attachment objects.
            Assert.Equal(new long[] { 0x671, 0x692, 0x8025, 0x8045 }, item.ListDNodesItemsData.Keys.OrderBy(k => k));

            node = Node(reader, Contact);
            ReadNode(reader, node.DescID, 0, out mailType);
            Assert.Equal((int)MessageItem.MailItemType.IPM_Contact, mailType);
        }

        [Theory]
        [InlineData("node-ansi-none.pst")]
        [InlineData("node-unicode-permute.pst")]
        public void ReadsAttachmentDataHeldInSubnode(string file)
        {
            PSTReaderManager reader = Open(file);
            BTreeDescLeafNode node = Node(reader, BigMessage);
            int mailType;
            MessageItem message = ReadNode(reader, node.DescID, node.ListID, out mailType);
            SubnodeLeafEntry entry = message.SLNodes.Cast<SubnodeLeafEntry>().Single(e => e.Id == 0x8025);
            MessageItem attachment = ReadNode(reader, entry.DescID, entry.ListID, out mailType);

            Assert.Equal("big.pdf", Value(reader, attachment, 0x3707));
            byte[] data = (byte[])Value(reader, attachment, 0x3701);
            // The attachment's content: the 15-byte PDF signature, then bytes 32..126 and a newline over and over.
            Assert.Equal(20000, data.Length);
            Assert.Equal("%PDF-1.4", Encoding.ASCII.GetString(data, 0, 8));
            Assert.True(Enumerable.Range(15, data.Length - 15).All(i => data[i] == ((i - 15) % 96 == 95 ? 10 : 32 + (i - 15) % 96)));
        }

        [Theory]
        [InlineData("node-ansi-none.pst")]
        [InlineData("node-unicode-permute.pst")]
        public void ReadsFolderTables(string file)
        {
            PSTReaderManager reader = Open(file);
            // The contents table of "Many" keeps its row matrix in a subnode.
            Assert.NotEqual(0, Node(reader, ManyContents).ListID);
            DataTable contents = Table(reader, ManyContents);
            Assert.Equal(Enumerable.Range(0, 60).Select(i => "Message " + i), contents.Rows.Cast<DataRow>().Select(r => r["37"]));
            Assert.Equal(Enumerable.Range(0x10002, 60).Select(i => ((i << 5) | 4).ToString()), contents.Rows.Cast<DataRow>().Select(r => r["67f2"]));

            DataTable folders = Table(reader, IpmHierarchy);
            Assert.Equal(new[] { "Deleted Items", "Inbox", "Many", "Contacts" }, folders.Rows.Cast<DataRow>().Select(r => r["3001"]));
        }

        [Theory]
        [InlineData("tables-ansi-none.pst")]
        [InlineData("tables-unicode-permute.pst")]
        public void ReadsAttachmentTableWhoseRowsAreInSubnode(string file)
        {
            // Data/tables.json: the first message has 150 attachments, too many rows for the
            // table's heap, so the file keeps the attachment table's row matrix in a subnode.
            PSTReaderManager reader = Open(file);
            object[] args = { 0x200024L, null, 0 };
            Assert.True((bool)Call(reader, "readItem", args));
            Assert.Equal(Enumerable.Range(1, 150).Select(i => "attachment" + i + ".bin"),
                ((MailItemBase)args[1]).Attachments.Cast<Attachment>().Select(a => a.FileName));
        }

        [Theory]
        [InlineData("tables-ansi-none.pst")]
        [InlineData("tables-unicode-none.pst")]
        public void ReadsApplicationTime(string file)
        {
            // The file has no PT_APPTIME property, so in a copy the task's PT_DOUBLE percent
            // complete (named property 0x8011, 44260.5) gets that type: 44260.5 days after
            // 30 December 1899.
            byte[] data = File.ReadAllBytes(DataFile(file));
            data[Enumerable.Range(0, data.Length - 3).Single(i => data[i] == 0x11 && data[i + 1] == 0x80 && data[i + 2] == 5 && data[i + 3] == 0) + 2] = 7;
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pst");
            File.WriteAllBytes(path, data);
            PSTReaderManager reader = Open(path);
            try
            {
                BTreeDescLeafNode task = Node(reader, 0x200044);
                int mailType;
                MessageItem item = ReadNode(reader, task.DescID, 0, out mailType);
                Assert.Equal(new DateTime(2021, 3, 5, 12, 0, 0).ToString(), Value(reader, item, 0x8011));
            }
            finally
            {
                ((BinaryReader)Field("m_BinaryReader").GetValue(reader)).Close();
                File.Delete(path);
            }
        }

        [Fact]
        public void PermuteDecodingGivesTheUnencodedBlocks()
        {
            PSTReaderManager reader = Open("node-unicode-permute.pst");
            byte[] plain = File.ReadAllBytes(DataFile("node-unicode-none.pst"));
            // Only external blocks are encoded; the files differ in nothing else.
            foreach (BTreeIndexLeafNode node in Index().Values.Where(n => (n.Id & 2) == 0))
            {
                object[] args = { 1, node, null };
                Assert.True((bool)Call(reader, "decryptNodePageSimple", args));
                Assert.Equal(plain.Skip((int)node.Offset).Take(node.Size), (byte[])args[2]);
            }
        }

        [Fact]
        public void ReadsCyclicEncodedNode()
        {
            // [MS-PST] 5.2 run on the bytes 0..15 with key 0x12345678 gives this; the encoding is
            // its own inverse.
            MethodInfo decode = typeof(PSTReaderManager).GetMethod("decodeData", Any);
            byte[] vector = { 0xe4, 0xc6, 0x57, 0x99, 0x49, 0x59, 0x45, 0x36, 0x9a, 0x0b, 0x08, 0x76, 0x35, 0x0f, 0x0c, 0x27 };
            decode.Invoke(null, new object[] { 2, vector, 0x12345678L });
            Assert.Equal(Enumerable.Range(0, 16).Select(i => (byte)i), vector);

            // No test file is cyclic-encoded: the external blocks of an unencoded one are encoded
            // here, each with its block id as key, and the reader is pointed at the copy.
            PSTReaderManager reader = Open("node-unicode-none.pst");
            byte[] file = File.ReadAllBytes(DataFile("node-unicode-none.pst"));
            foreach (BTreeIndexLeafNode node in Index().Values.Where(n => (n.Id & 2) == 0))
            {
                byte[] block = file.Skip((int)node.Offset).Take(node.Size).ToArray();
                decode.Invoke(null, new object[] { 2, block, node.Id });
                Array.Copy(block, 0, file, node.Offset, node.Size);
            }
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pst");
            File.WriteAllBytes(path, file);
            ((BinaryReader)Field("m_BinaryReader").GetValue(reader)).Close();
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            Field("m_fileStream").SetValue(reader, stream);
            Field("m_BinaryReader").SetValue(reader, new BinaryReader(stream));
            try
            {
                BTreeDescLeafNode message = Node(reader, BigMessage);
                int mailType;
                MessageItem item = ReadNode(reader, message.DescID, message.ListID, out mailType);
                Assert.Equal(2, item.EnryptionType);
                Assert.Equal(new string('B', 1700), Value(reader, item, 0x1000));
                Assert.Equal(60, Table(reader, ManyContents).Rows.Count);
            }
            finally
            {
                stream.Close();
                File.Delete(path);
            }
        }
    }
}
