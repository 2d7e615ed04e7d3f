/*
 * Tests a JSON node library on three behaviours: parsing escapes, numbers, booleans, null and
 * nested arrays and getting the same values back after re-parsing its text output; reading a
 * missing key; and tag-prefixed binary serialization with a round trip.
 */
using System.IO;
using CafeBazaar.Core.SimpleJSON;
using Xunit;

namespace Tests
{
    public class SimpleJsonTests
    {
        private const string Text =
            "{\"s\": \"a\\\"b\\\\c\\nd\\u0041\", \"n\": 42, \"t\": true, \"z\": null, \"arr\": [1, [\"x\", 2.5]]}";

        private static void AssertValues(JSONNode n)
        {
            Assert.Equal("a\"b\\c\ndA", n["s"].Value);
            Assert.Equal(42, n["n"].AsInt);
            Assert.True(n["t"].AsBool);
            Assert.Equal(JSONBinaryTag.Null, ((JSONData)n["z"]).Tag);
            Assert.Equal(1, n["arr"][0].AsInt);
            Assert.Equal("x", n["arr"][1][0].Value);
            Assert.Equal(2.5, n["arr"][1][1].AsDouble);
        }

        [Fact]
        public void Parse_ReadsValues_AndToStringParsesBack()
        {
            JSONNode n = JSON.Parse(Text);
            AssertValues(n);
            Assert.Equal(5, n.Count);
            AssertValues(JSON.Parse(n.ToString()));
            AssertValues(JSON.Parse(n.ToString("")));
        }

        [Fact]
        public void MissingKey_IsLazyCreatorEqualToNull_AndAttachesOnWrite()
        {
            JSONNode n = JSON.Parse("{\"a\": 1}");
            JSONNode missing = n["b"];
            // The returned node compares equal to null, yet it is a real JSONLazyCreator, and
            // Count stays 1, so reading alone attaches nothing.
            Assert.True(missing == null);
            Assert.IsType<JSONLazyCreator>(missing);
            Assert.Equal(1, n.Count);

            // Assigning through the placeholder adds "b" to the parent, which raises Count to 2.
            n["b"]["c"] = "v";
            Assert.Equal("v", n["b"]["c"].Value);
            Assert.Equal(2, n.Count);
        }

        [Fact]
        public void Serialize_WritesTaggedBinary_AndRoundTrips()
        {
            JSONNode n = JSON.Parse("{\"k\": [7]}");
            var ms = new MemoryStream();
            n.Serialize(new BinaryWriter(ms));
            var r = new BinaryReader(new MemoryStream(ms.ToArray()));

            // For an object the expected layout is a tag byte, an Int32 count, then each key as a
            // BinaryWriter string followed by its tagged value.
            Assert.Equal((byte)JSONBinaryTag.Class, r.ReadByte());
            Assert.Equal(1, r.ReadInt32());
            Assert.Equal("k", r.ReadString());
            Assert.Equal((byte)JSONBinaryTag.Array, r.ReadByte());
            Assert.Equal(1, r.ReadInt32());
            Assert.Equal((byte)JSONBinaryTag.IntValue, r.ReadByte());
            Assert.Equal(7, r.ReadInt32());

            JSONNode back = JSONNode.Deserialize(new BinaryReader(new MemoryStream(ms.ToArray())));
            Assert.Equal(n.ToString(), back.ToString());
        }
    }
}
