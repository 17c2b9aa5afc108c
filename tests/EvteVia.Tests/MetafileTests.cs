/*
 * Builds metafile byte streams by hand and feeds them to MetaFileParser and MetaObjectReader.
 * Record frames one record with an id byte and a length both before and after the payload. Payload
 * writes strings as an int byte count followed by UTF-8 bytes, shorts as 2 bytes and any other
 * value as a 4-byte int. The tests check that parsing stops at a 0xFF marker and that a record
 * whose declared length is too short makes the reader throw.
 */
using System.Collections;
using System.IO;
using System.Text;
using Alvavex.EvteVia.AlvavexMetafile.Io;
using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;
using Xunit;

namespace EvteVia.Tests
{
    public class MetafileTests
    {
        // One record: id, total length (9 + payload), payload, 4 filler bytes.
        static void Record(BinaryWriter w, byte id, byte[] payload)
        {
            w.Write(id);
            // The 9 is the 1-byte id plus the two 4-byte ints around the payload. For
            // Payload("Title", "Test") the payload is 4 + 5 + 4 + 4 = 17 bytes, so the length
            // written is 26.
            w.Write(9 + payload.Length);
            w.Write(payload);
            w.Write(9 + payload.Length);
        }

        static byte[] Payload(params object[] values)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            foreach (object v in values)
            {
                // BinaryWriter.Write(byte[]) writes the raw bytes with no length, so the count is
                // written first.
                if (v is string s) { byte[] b = Encoding.UTF8.GetBytes(s); w.Write(b.Length); w.Write(b); }
                else if (v is short sh) w.Write(sh);
                else w.Write((int)v);
            }
            return ms.ToArray();
        }

        [Fact]
        public void ParserReadsRecordsUpToTheEndMarker()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            Record(w, 58, Payload("Title", "Test"));
            Record(w, 89, Payload((short)1, "Page", "1"));
            Record(w, 60, Payload("Name", 10, 20, 110, 40, (short)1, "Flags", "Hidden"));
            // The 0xFF byte ends parsing, so the record written after it is never returned, which
            // the count of 3 confirms.
            w.Write((byte)0xFF);
            Record(w, 58, Payload("Author", "never read"));
            byte[] bytes = ms.ToArray();

            var objects = new MetaFileParser().GetNewMetaObjects(ref bytes, 0);

            Assert.Equal(3, objects.Count);
            var prop = Assert.IsType<CmoDocProperty>(objects[0]);
            Assert.Equal("Title", prop.m_key);
            Assert.Equal("Test", prop.m_value);
            Hashtable pageInfo = Assert.IsType<CmoPageInfo>(objects[1]).Hash;
            Assert.Equal("1", pageInfo["Page"]);
            var field = Assert.IsType<CmoPhysicalFormField>(objects[2]);
            Assert.Equal("Name", field.m_Name);
            Assert.Equal(110, field.m_X2);
            Assert.True(field.Hidden);
        }

        [Fact]
        public void RecordShorterThanItsDataThrows()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            Record(w, 58, Payload("Title", "Test"));
            byte[] payload = Payload("Subject", "cut");
            w.Write((byte)58);
            // The declared length is 2 bytes shorter than the payload written after it, and no
            // trailing length follows, so the record cannot hold its own data.
            w.Write(9 + payload.Length - 2);
            w.Write(payload);
            byte[] bytes = ms.ToArray();
            var reader = new MetaObjectReader(new MetaFileStream(bytes, 0, bytes.Length));

            // The well-formed first record still reads before the broken one throws.
            Assert.IsType<CmoDocProperty>(reader.ReadObject());
            Assert.Throws<MetaObjectException>(() => reader.ReadObject());
        }
    }
}
