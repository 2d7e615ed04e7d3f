using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CafeBazaar.Core.SimpleJSON
{
    /// <summary>
    /// JSON array node, backed by a list. Keys are ignored: adding under any key appends.
    /// </summary>
    public class JSONArray : JSONNode, IEnumerable
    {
        private readonly List<JSONNode> _list = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                // An out-of-range index reads as a lazy creator, which equals null and appends
                // itself when assigned into.
                if (aIndex < 0 || aIndex >= _list.Count)
                    return new JSONLazyCreator(this, null);
                return _list[aIndex];
            }
            set
            {
                // An out-of-range write appends.
                if (aIndex < 0 || aIndex >= _list.Count)
                    _list.Add(value);
                else
                    _list[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, null); }
            set { _list.Add(value); }
        }

        public override int Count
        {
            get { return _list.Count; }
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (JSONNode N in _list)
                    yield return N;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode N in _list)
                yield return N;
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            _list.Add(aItem);
        }

        // An array has no keys, so nothing is removed by key.
        public override JSONNode Remove(string aKey)
        {
            return null;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= _list.Count)
                return null;
            JSONNode tmp = _list[aIndex];
            _list.RemoveAt(aIndex);
            return tmp;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            return _list.Remove(aNode) ? aNode : null;
        }

        public override string ToString()
        {
            var sb = new StringBuilder("[");
            foreach (JSONNode N in _list)
            {
                // The builder starts as "[", so the separator is added only after the first item.
                if (sb.Length > 1)
                    sb.Append(", ");
                sb.Append(N.ToString());
            }
            sb.Append("]");
            return sb.ToString();
        }

        public override string ToString(string aPrefix)
        {
            var sb = new StringBuilder("[ ");
            foreach (JSONNode N in _list)
            {
                // The builder starts as "[ " (length 2), so the comma appears only before the
                // second and later items.
                if (sb.Length > 3)
                    sb.Append(", ");
                sb.Append("\n");
                sb.Append(aPrefix);
                sb.Append("   ");
                sb.Append(N.ToString(aPrefix + "   "));
            }
            sb.Append("\n" + aPrefix + "]");
            return sb.ToString();
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            // Layout is the Array tag byte, then an Int32 item count, then each item's own
            // serialization.
            aWriter.Write((byte)JSONBinaryTag.Array);
            aWriter.Write(_list.Count);
            foreach (JSONNode N in _list)
                N.Serialize(aWriter);
        }
    }
}
