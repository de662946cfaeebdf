/*
 * Checks that values written through MessageData and MessageBundle read back unchanged. The cases
 * are a Record bean with numbers, text, nested beans and nested lists, a Daytask2 struct built by
 * field name, and a struct defined by its own message text. A further test checks that an unknown
 * field name throws MessageParserException. Each test writes with one object, takes the bytes from
 * ToDataBytes, then reads them with a fresh object from CreateMessage or CreateMessageBundle, so
 * reads must follow the write order.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class MessageProtocolTests
    {
        /// <summary>
        /// Nested bean used both as list elements and as a single field, so its id and label go
        /// through both paths.
        /// </summary>
        public class Entry
        {
            public int id;
            public string label;
        }

        /// <summary>
        /// first and marks are left unset in sent, so the values read back show what a null bean
        /// and a null list become.
        /// </summary>
        public class Record
        {
            public int score;
            public string title;
            public float speed;
            public bool passed;
            public List<Entry> entries;
            public bool locked;
            public Entry first;
            public List<List<int>> rows;
            public List<int> marks;
            public int last;
        }

        [Fact]
        public void BeanWithPrimitivesAndListRoundTripsThroughMessageData()
        {
            // -70000 is outside the 16-bit range, 300 is outside the byte range, and the text is
            // non-ASCII, so a narrowed or mangled value would fail an assertion.
            Record sent = new Record
            {
                score = -70000,
                title = "关卡 1",
                speed = 2.75f,
                passed = true,
                entries = new List<Entry> { new Entry { id = 3, label = "a" }, new Entry { id = 300, label = "星" } },
                locked = false,
                rows = new List<List<int>> { new List<int> { 1, 2 }, new List<int> { 3 } },
                last = 7,
            };
            MessageData writer = new MessageData();
            writer.AddObject(sent);

            Record got = new Record();
            // got is filled in place and not returned, so it has to be constructed before the
            // read.
            MessageData.CreateMessage(writer.ToDataBytes()).Pakcet2Object(got);

            Assert.Equal(-70000, got.score);
            Assert.Equal("关卡 1", got.title);
            Assert.Equal(2.75f, got.speed);
            Assert.True(got.passed);
            Assert.False(got.locked);
            Assert.Equal(new[] { 3, 300 }, got.entries.ConvertAll(e => e.id));
            Assert.Equal(new[] { "a", "星" }, got.entries.ConvertAll(e => e.label));
            // a null bean (its null string), a list of lists and a null list: a blank bean, the lists, an empty list
            Assert.True(got.first.id == 0 && got.first.label == "");
            // xUnit compares the nested lists element by element, so both the inner values and the
            // inner counts must match.
            Assert.Equal(sent.rows, got.rows);
            Assert.Empty(got.marks);
            Assert.Equal(7, got.last);

            // an array of lists (a 2-byte count), then the lists and a number read back by Pakcet2ObjectRef
            MessageData lists = new MessageData();
            // Packet2Array reads this hand-written 2-byte count and then that many lists; the
            // whole rows list follows as one object.
            lists.AddShort(2);
            lists.AddObject(sent.rows[0]);
            lists.AddObject(sent.rows[1]);
            lists.AddObject(sent.rows);
            lists.AddInt(9);
            MessageData reader = MessageData.CreateMessage(lists.ToDataBytes());
            // The reads go in write order: the counted array, then the list of lists, then the
            // int.
            Assert.Equal(sent.rows, reader.Packet2Array(typeof(List<int>)));
            Assert.Equal(sent.rows, reader.Pakcet2ObjectRef(new List<List<int>>()));
            // The argument passed to Pakcet2ObjectRef gives the type to read, and the value read
            // is returned.
            Assert.Equal(9, reader.Pakcet2ObjectRef(0));
        }

        [Fact]
        public void Daytask2StructRoundTripsThroughMessageBundleByName()
        {
            MessageStruct sent = MessageStruct.CreateMessageStruct("Daytask2");
            sent.PutInt("n", 12);
            MessageArray list = MessageArray.CreateMessageArray("Daytask2Item");
            int[,] pairs = { { 5, 1 }, { 10, 0 }, { 20, 0 } };
            for (int i = 0; i < pairs.GetLength(0); i++)
            {
                MessageStruct item = MessageStruct.CreateMessageStruct("Daytask2Item");
                item.PutInt("key", pairs[i, 0]);
                item.PutInt("value", pairs[i, 1]);
                list.AddMessageStruct(item);
            }
            sent.PutMessageArray("list", list);

            // Three items of two ints each give 4 + 2 + 24 = 30 bytes, so no field names or tags
            // are stored.
            byte[] bytes = MessageBundle.CreateMessageBundle(sent).ToDataBytes();
            // n (4 bytes), a 2-byte count, then key and value (4 bytes each) per entry
            Assert.Equal(4 + 2 + 3 * 8, bytes.Length);

            // The bytes carry only values, so reading needs the same struct name.
            MessageStruct got = MessageBundle.CreateMessageBundle(bytes).PacketMessageStruct("Daytask2");
            Assert.Equal(12, got.GetInt("n"));
            MessageArray gotList = got.GetMessageArray("list");
            Assert.Equal(3, gotList.Count);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(pairs[i, 0], gotList.GetMessageStruct(i).GetInt("key"));
                Assert.Equal(pairs[i, 1], gotList.GetMessageStruct(i).GetInt("value"));
            }

            // a struct given by its text, with a byte and a list of bytes before an int
            string grade = "message Grade { byte level; List<byte> stars; int n; }";
            // The definition comes from the text itself, and the same text is passed again when
            // reading.
            MessageStruct graded = new MessageStruct(MessageParser.ParseSingleContent(grade));
            graded.PutByte("level", 3);
            MessageArray stars = MessageArray.CreateMessageArray("byte");
            stars.AddByte(1);
            stars.AddByte(2);
            graded.PutMessageArray("stars", stars);
            graded.PutInt("n", 12);
            var gotGrade = (MessageStruct)MessageBundle.CreateMessageBundle(MessageBundle.CreateMessageBundle(graded).ToDataBytes()).PacketMessageStructByContent(grade);
            Assert.Equal(3, gotGrade.GetByte("level"));
            // GetByte(1) is the second element added, 2.
            Assert.Equal(2, gotGrade.GetMessageArray("stars").GetByte(1));
            Assert.Equal(12, gotGrade.GetInt("n"));
        }

        [Fact]
        public void UnknownFieldNameRaisesMessageParserException()
        {
            MessageStruct msg = MessageStruct.CreateMessageStruct("Daytask2");
            msg.PutInt("n", 1);

            // Daytask2 has no progress field, so both the write and the read throw.
            Assert.Throws<MessageParserException>(() => msg.PutInt("progress", 1));
            Assert.Throws<MessageParserException>(() => msg.GetInt("progress"));
        }
    }
}
