// Stand-in for SimpleJSON: the node for a JSON object ({...}), keys kept in the order they were added.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    public class JSONObject : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> m_Items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string aKey]
        {
            get
            {
                int i = IndexOf(aKey);
                return i < 0 ? new JSONLazyCreator(this, aKey) : m_Items[i].Value;
            }
            set { Add(aKey, value); }
        }

        public override int Count
        {
            get { return m_Items.Count; }
        }

        // A key already present is replaced in place; a later duplicate key in the text wins.
        public override void Add(string aKey, JSONNode aItem)
        {
            // A null key is stored as the empty key, so keyless adds replace one another.
            // SimpleJSON's object gives each keyless add its own fresh key.
            aKey = aKey ?? "";
            int i = IndexOf(aKey);
            if (i < 0)
                m_Items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
            else
                m_Items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (KeyValuePair<string, JSONNode> p in m_Items)
                    yield return p.Value;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{ ");
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append(Quote(m_Items[i].Key)).Append(" : ").Append(m_Items[i].Value.ToString());
            }
            sb.Append(" }");
            return sb.ToString();
        }

        public override string ToString(string aPrefix)
        {
            StringBuilder sb = new StringBuilder("{ ");
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (i > 0)
                    sb.Append(", ");
                sb.Append("\n").Append(aPrefix).Append("   ");
                sb.Append(Quote(m_Items[i].Key)).Append(" : ").Append(m_Items[i].Value.ToString(aPrefix + "   "));
            }
            sb.Append("\n").Append(aPrefix).Append("}");
            return sb.ToString();
        }

        // Tag byte, Int32 count, then each key followed by its node.
        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Object);
            aWriter.Write(m_Items.Count);
            foreach (KeyValuePair<string, JSONNode> p in m_Items)
            {
                aWriter.Write(p.Key);
                p.Value.Serialize(aWriter);
            }
        }

        private int IndexOf(string aKey)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                if (m_Items[i].Key == aKey)
                    return i;
            }
            return -1;
        }
    }
}
