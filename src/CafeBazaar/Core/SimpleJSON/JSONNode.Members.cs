using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace CafeBazaar.Core.SimpleJSON
{
    public abstract partial class JSONNode
    {
        #region Values

        /// <summary>
        /// Text of a value node. Containers have no value: they read as "" and ignore writes.
        /// </summary>
        public virtual string Value
        {
            get { return ""; }
            set { }
        }

        // The numeric getters parse Value with the invariant culture and read 0 when it does not
        // parse. The setters store the number as text through Value.
        public virtual int AsInt
        {
            get
            {
                int v;
                return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual long AsLong
        {
            get
            {
                long v;
                return long.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0L;
            }
            set { Value = value.ToString(CultureInfo.InvariantCulture); }
        }

        public virtual float AsFloat
        {
            get
            {
                float v;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
            }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }

        public virtual bool AsBool
        {
            get
            {
                bool v;
                return bool.TryParse(Value, out v) && v;
            }
            set { Value = value ? "true" : "false"; }
        }

        /// <summary>
        /// This node as an array, or null when it is not one.
        /// </summary>
        public virtual JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        /// <summary>
        /// This node as an object, or null when it is not one.
        /// </summary>
        public virtual JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        /// <summary>
        /// Adds an item without a key. Arrays append it; objects store it under a fresh GUID key.
        /// </summary>
        public virtual void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        #endregion Values

        #region Operators

        // A null string becomes a JSON null value, so the result can always be written out.
        public static implicit operator JSONNode(string aValue)
        {
            return new JSONData(aValue);
        }

        public static implicit operator string(JSONNode aNode)
        {
            return (aNode == null) ? null : aNode.Value;
        }

        /// <summary>
        /// Reference equality, except that a JSONLazyCreator (a missing key) equals null.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a is null)
                return b is JSONLazyCreator;
            if (b is null)
                return a is JSONLazyCreator;
            return false;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion Operators

        #region Serialization

        /// <summary>
        /// Escapes text for use inside a JSON string literal (without the surrounding quotes).
        /// </summary>
        internal static string Escape(string aText)
        {
            var sb = new StringBuilder(aText.Length);
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\':
                        sb.Append("\\\\");
                        break;
                    case '\"':
                        sb.Append("\\\"");
                        break;
                    case '\n':
                        sb.Append("\\n");
                        break;
                    case '\r':
                        sb.Append("\\r");
                        break;
                    case '\t':
                        sb.Append("\\t");
                        break;
                    case '\b':
                        sb.Append("\\b");
                        break;
                    case '\f':
                        sb.Append("\\f");
                        break;
                    default:
                        // Other control characters are not allowed raw in JSON strings.
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the binary form: a JSONBinaryTag byte, then the payload. A node with nothing to
        /// write (a JSONLazyCreator) is written as Null.
        /// </summary>
        public virtual void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Null);
        }

        /// <summary>
        /// Reads a node written by Serialize.
        /// </summary>
        public static JSONNode Deserialize(BinaryReader aReader)
        {
            var tag = (JSONBinaryTag)aReader.ReadByte();
            switch (tag)
            {
                case JSONBinaryTag.Array:
                    {
                        int count = aReader.ReadInt32();
                        var tmp = new JSONArray();
                        for (int i = 0; i < count; i++)
                            tmp.Add(Deserialize(aReader));
                        return tmp;
                    }
                case JSONBinaryTag.Class:
                    {
                        int count = aReader.ReadInt32();
                        var tmp = new JSONClass();
                        for (int i = 0; i < count; i++)
                        {
                            string key = aReader.ReadString();
                            tmp.Add(key, Deserialize(aReader));
                        }
                        return tmp;
                    }
                case JSONBinaryTag.Value:
                    return new JSONData(aReader.ReadString());
                case JSONBinaryTag.IntValue:
                    return new JSONData(aReader.ReadInt32());
                case JSONBinaryTag.DoubleValue:
                    return new JSONData(aReader.ReadDouble());
                case JSONBinaryTag.BoolValue:
                    return new JSONData(aReader.ReadBoolean());
                case JSONBinaryTag.FloatValue:
                    return new JSONData(aReader.ReadSingle());
                case JSONBinaryTag.LongValue:
                    return new JSONData(aReader.ReadInt64());
                case JSONBinaryTag.Null:
                    return new JSONData((string)null);
                default:
                    throw new Exception("JSON Deserialize: Unknown tag " + (int)tag);
            }
        }

        #endregion Serialization

        #region Parsing helpers

        /// <summary>
        /// Parses a token and adds it to ctx under tokenName. Parse calls this at ',' and at
        /// closing brackets.
        /// </summary>
        private static void ParseElement(JSONNode ctx, string token, string tokenName, bool quoted)
        {
            ctx.Add(tokenName, ParseElement(token, quoted));
        }

        /// <summary>
        /// A quoted token is a string. Unquoted, true/false are booleans, null is a null value,
        /// numbers are int, long or double by size, and any other text is kept as a string.
        /// </summary>
        private static JSONNode ParseElement(string token, bool quoted)
        {
            if (quoted)
                return new JSONData(token);
            if (token == "true" || token == "false")
                return new JSONData(token == "true");
            if (token == "null")
                return new JSONData((string)null);
            int i;
            if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                return new JSONData(i);
            long l;
            if (long.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
                return new JSONData(l);
            double d;
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return new JSONData(d);
            return new JSONData(token);
        }

        #endregion Parsing helpers
    }
}
