// Stand-in for SimpleJSON: the node read where nothing is (a missing key or index). It compares equal to null and
// reads as null; writing a key into it creates an object there and adds that object to the node it was read from.
using System.IO;

namespace SimpleJSON
{
    public class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode m_Node;
        private readonly string m_Key;
        private JSONObject m_Created;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Add(aKey, value); }
        }

        public override string Value
        {
            get { return null; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (m_Created == null)
            {
                m_Created = new JSONObject();
                m_Node.Add(m_Key, m_Created);
            }
            m_Created.Add(aKey, aItem);
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Null);
        }
    }
}
