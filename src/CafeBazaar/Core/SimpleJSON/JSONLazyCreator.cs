using System.Collections.Generic;

namespace CafeBazaar.Core.SimpleJSON
{
    /// <summary>
    /// Stands in for a missing child. It equals null and reads as empty, and the first write into
    /// it adds a real node to the parent under the key (or appends it when the key is null).
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode _node;
        private readonly string _key;
        private JSONNode _created;

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            _node = aNode;
            _key = aKey;
        }

        // The first write adds aVal to the parent. Later writes go into that same node, so a
        // creator kept in a variable can be written more than once.
        private JSONNode Attach(JSONNode aVal)
        {
            if (_created is null)
            {
                _node.Add(_key, aVal);
                _created = aVal;
            }
            return _created;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this, null); }
            set { Attach(new JSONArray())[aIndex] = value; }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Attach(new JSONClass())[aKey] = value; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            Attach(new JSONClass()).Add(aKey, aItem);
        }

        public override void Add(JSONNode aItem)
        {
            Attach(new JSONArray()).Add(aItem);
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

        public override IEnumerable<JSONNode> Children
        {
            get { yield break; }
        }

        public override int Count
        {
            get { return 0; }
        }

        // Reads give the defaults of JSONNode ("" and 0/false); writes attach a value node.
        public override string Value
        {
            get { return ""; }
            set { Attach(new JSONData(value)).Value = value; }
        }

        public override int AsInt
        {
            get { return 0; }
            set { Attach(new JSONData(value)).AsInt = value; }
        }

        public override long AsLong
        {
            get { return 0L; }
            set { Attach(new JSONData(value)).AsLong = value; }
        }

        public override float AsFloat
        {
            get { return 0f; }
            set { Attach(new JSONData(value)).AsFloat = value; }
        }

        public override double AsDouble
        {
            get { return 0.0; }
            set { Attach(new JSONData(value)).AsDouble = value; }
        }

        public override bool AsBool
        {
            get { return false; }
            set { Attach(new JSONData(value)).AsBool = value; }
        }

        public override string ToString()
        {
            return "null";
        }

        public override string ToString(string aPrefix)
        {
            return "null";
        }
    }
}
