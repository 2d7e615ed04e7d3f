using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace CafeBazaar.Core.SimpleJSON
{
    /// <summary>
    /// JSON value node: a string, number, boolean or null. The value is kept as invariant-culture
    /// text, and Tag records which kind it is, for ToString and the binary form.
    /// </summary>
    public class JSONData : JSONNode
    {
        private string _data;
        private JSONBinaryTag _tag;

        // A null string makes a JSON null value.
        public JSONData(string aData)
        {
            Set(aData, aData == null ? JSONBinaryTag.Null : JSONBinaryTag.Value);
        }

        public JSONData(int aData)
        {
            Set(aData.ToString(CultureInfo.InvariantCulture), JSONBinaryTag.IntValue);
        }

        public JSONData(long aData)
        {
            Set(aData.ToString(CultureInfo.InvariantCulture), JSONBinaryTag.LongValue);
        }

        public JSONData(float aData)
        {
            Set(aData.ToString("R", CultureInfo.InvariantCulture), JSONBinaryTag.FloatValue);
        }

        public JSONData(double aData)
        {
            Set(aData.ToString("R", CultureInfo.InvariantCulture), JSONBinaryTag.DoubleValue);
        }

        public JSONData(bool aData)
        {
            Set(aData ? "true" : "false", JSONBinaryTag.BoolValue);
        }

        private void Set(string aData, JSONBinaryTag aTag)
        {
            _data = aData;
            _tag = aTag;
        }

        /// <summary>
        /// Which kind of value this is. Never Array or Class.
        /// </summary>
        public JSONBinaryTag Tag
        {
            get { return _tag; }
        }

        /// <summary>
        /// The value as text; null for a JSON null. Setting it makes this a string value (or a
        /// null value when set to null).
        /// </summary>
        public override string Value
        {
            get { return _data; }
            set { Set(value, value == null ? JSONBinaryTag.Null : JSONBinaryTag.Value); }
        }

        // The setters also change the kind of value, so ToString and Serialize follow it.
        public override int AsInt
        {
            get { return base.AsInt; }
            set { Set(value.ToString(CultureInfo.InvariantCulture), JSONBinaryTag.IntValue); }
        }

        public override long AsLong
        {
            get { return base.AsLong; }
            set { Set(value.ToString(CultureInfo.InvariantCulture), JSONBinaryTag.LongValue); }
        }

        public override float AsFloat
        {
            get { return base.AsFloat; }
            set { Set(value.ToString("R", CultureInfo.InvariantCulture), JSONBinaryTag.FloatValue); }
        }

        public override double AsDouble
        {
            get { return base.AsDouble; }
            set { Set(value.ToString("R", CultureInfo.InvariantCulture), JSONBinaryTag.DoubleValue); }
        }

        public override bool AsBool
        {
            get { return base.AsBool; }
            set { Set(value ? "true" : "false", JSONBinaryTag.BoolValue); }
        }

        #region Container members

        // A value has no children: reads give null, Remove finds nothing, and writes throw.
        public override JSONNode this[int aIndex]
        {
            get { return null; }
            set { throw new InvalidOperationException("JSONData: a value node has no children"); }
        }

        public override JSONNode this[string aKey]
        {
            get { return null; }
            set { throw new InvalidOperationException("JSONData: a value node has no children"); }
        }

        public override IEnumerable<JSONNode> Children
        {
            get { yield break; }
        }

        public override int Count
        {
            get { return 0; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            throw new InvalidOperationException("JSONData: a value node has no children");
        }

        public override JSONNode Remove(string aKey)
        {
            return null;
        }

        public override JSONNode Remove(int aIndex)
        {
            return null;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            return null;
        }

        #endregion Container members

        public override string ToString()
        {
            switch (_tag)
            {
                case JSONBinaryTag.Value:
                    return "\"" + Escape(_data) + "\"";
                case JSONBinaryTag.Null:
                    return "null";
                default:
                    return _data;
            }
        }

        public override string ToString(string aPrefix)
        {
            return ToString();
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Layout is the tag byte, then the value in BinaryWriter's form for its type. Null
            // has no payload.
            aWriter.Write((byte)_tag);
            switch (_tag)
            {
                case JSONBinaryTag.Value:
                    aWriter.Write(_data);
                    break;
                case JSONBinaryTag.IntValue:
                    aWriter.Write(AsInt);
                    break;
                case JSONBinaryTag.LongValue:
                    aWriter.Write(AsLong);
                    break;
                case JSONBinaryTag.FloatValue:
                    aWriter.Write(AsFloat);
                    break;
                case JSONBinaryTag.DoubleValue:
                    aWriter.Write(AsDouble);
                    break;
                case JSONBinaryTag.BoolValue:
                    aWriter.Write(AsBool);
                    break;
            }
        }
    }
}
