/*
 * Stores a JSON object as a string-keyed dictionary of child nodes and implements JSONNode's
 * common interface over it. It supports lookup and replacement by key or by position, removal by
 * key, position or value, compact and indented text output, and a binary form. Positional access
 * walks the dictionary with ElementAt, so positions follow the dictionary's enumeration order and
 * each access is a linear scan. The text writers and Serialize call the same virtual methods on
 * every child, so a whole tree is emitted from its root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections;

namespace CafeBazaar.Core.SimpleJSON
{
    public class JSONClass : JSONNode, IEnumerable
    {
        private readonly Dictionary<string, JSONNode> _nodeDict = new Dictionary<string, JSONNode>();
        public override JSONNode this[string aKey]
        {
            get
            {
                // A missing key yields a new JSONLazyCreator holding this object and the key
                // rather than null; this getter itself does not add the key.
                if (!_nodeDict.ContainsKey(aKey))
                    return new JSONLazyCreator(this, aKey);
                return _nodeDict[aKey];
            }
            set
            {
                // The setter both replaces and inserts, so assigning to a key that is not there
                // grows the object.
                if (_nodeDict.ContainsKey(aKey))
                    _nodeDict[aKey] = value;
                else
                   _nodeDict.Add(aKey, value);
            }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                // Out-of-range positions give null on read and are silently ignored on write;
                // neither case throws.
                if(aIndex < 0 || aIndex >= _nodeDict.Count) return null;
                return _nodeDict.ElementAt(aIndex).Value;
            }
            set
            {
                if(aIndex < 0 || aIndex >= _nodeDict.Count)
                    return;
                string key  = _nodeDict.ElementAt(aIndex).Key;
                _nodeDict[key] = value;
            }
        }

        public override int Count
        {
            get { return _nodeDict.Count; }
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach(var N in _nodeDict)
                    yield return N.Value;
            }
        }

        /// <summary>
        /// Enumerating the object itself yields KeyValuePair entries, whereas Children yields only
        /// the values.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (var N in _nodeDict)
            {
                yield return N;
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            // An empty or null key is stored under a fresh GUID string, so unnamed items are kept
            // side by side instead of overwriting one another. A repeated named key replaces its
            // value.
            if (!string.IsNullOrEmpty(aKey))
            {
                if (_nodeDict.ContainsKey(aKey))
                    _nodeDict[aKey] = aItem;
                else
                    _nodeDict.Add(aKey, aItem);
            }
            else
                _nodeDict.Add(Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove(string aKey)
        {
            if (!_nodeDict.ContainsKey(aKey))
                return null;
            JSONNode tmp = _nodeDict[aKey];
            _nodeDict.Remove(aKey);
            return tmp;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= _nodeDict.Count)
                return null;
            var item = _nodeDict.ElementAt(aIndex);
            _nodeDict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            try
            {
                // First throws when no value compares equal with ==, and the catch turns that into
                // a null result; only the first match is removed.
                var item = _nodeDict.Where(k => k.Value == aNode).First();
                _nodeDict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder("{");
            foreach (var N in _nodeDict)
            {
                // The buffer starts as one brace, so it is longer than two only after the first
                // entry. This puts a separator before every later entry, for example {"a":1,
                // "b":2}.
                if (sb.Length > 2)
                    sb.Append(", ");
                sb.Append("\"");
                sb.Append(Escape(N.Key));
                sb.Append("\":");
                sb.Append(N.Value.ToString());
            }
            sb.Append("}");
            return sb.ToString();
        }

        public override string ToString(string aPrefix)
        {
            var sb = new StringBuilder("{ ");
            foreach (var N in _nodeDict)
            {
                // The same rule applies with the two-character opening "{ ". Each entry goes on
                // its own line, indented by the prefix plus three spaces, and children receive
                // that deeper prefix.
                if (sb.Length > 3)
                    sb.Append(", ");
                sb.Append("\n");
                sb.Append(aPrefix);
                sb.Append("   ");
                sb.Append("\"");
                sb.Append(Escape(N.Key));
                sb.Append("\" : ");
                sb.Append(N.Value.ToString(aPrefix + "   "));
            }
            sb.Append("\n" + aPrefix + "}");
            return sb.ToString();
        }

        public override void Serialize(System.IO.BinaryWriter aWriter)
        {

            // The layout is a Class tag byte, then the entry count as a 32-bit integer, then each
            // key as a length-prefixed BinaryWriter string followed by its child's own serialized
            // form.
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(_nodeDict.Count);
            foreach (string K in _nodeDict.Keys)
            {
                aWriter.Write(K);
                _nodeDict[K].Serialize(aWriter);
            }
        }
    }
}
