// Stand-in for SimpleJSON: the node for a JSON string, number, true, false or null, held as its text.
using System.IO;

namespace SimpleJSON
{
    public class JSONValue : JSONNode
    {
        private readonly string m_Data;
        private readonly bool m_IsString;

        public JSONValue(string aData, bool aIsString)
        {
            m_Data = aData;
            m_IsString = aIsString;
        }

        internal bool IsNull
        {
            get { return m_Data == null; }
        }

        public override string Value
        {
            get { return m_Data; }
        }

        public override string ToString()
        {
            if (m_Data == null)
                return "null";
            return m_IsString ? Quote(m_Data) : m_Data;
        }

        // Tag byte, then the text (a null has no text).
        public override void Serialize(BinaryWriter aWriter)
        {
            if (m_Data == null)
            {
                aWriter.Write((byte)JSONBinaryTag.Null);
                return;
            }
            aWriter.Write((byte)JSONBinaryTag.Value);
            aWriter.Write(m_Data);
        }
    }
}
