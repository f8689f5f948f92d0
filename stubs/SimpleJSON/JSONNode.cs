// Stand-in for SimpleJSON: the base node, with Parse building a tree of objects, arrays and values from JSON text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        // The game supplies the array node (SimpleJSON.JSONArray in its own source); Parse finds it once.
        private static Type s_ArrayType;

        /// <summary>
        /// Reads from the base node give a lazy creator, which compares equal to null. SimpleJSON's
        /// base node gives null itself.
        /// </summary>
        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set { }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set { }
        }

        /// <summary>
        /// This property has no setter, unlike SimpleJSON's Value, so a node's text cannot be
        /// rewritten in place.
        /// </summary>
        public virtual string Value
        {
            get { return ""; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        /// <summary>
        /// The base node prints as an empty string here. SimpleJSON's base node prints as JSONNode.
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public abstract void Serialize(BinaryWriter aWriter);

        // A missing node (lazy creator) and a JSON null compare equal to null; anything else only to itself.
        public static bool operator ==(JSONNode a, object b)
        {
            if (b is null)
                return a is null || a is JSONLazyCreator || (a is JSONValue v && v.IsNull);
            if (a is null)
                return b is JSONLazyCreator || (b is JSONValue w && w.IsNull);
            return ReferenceEquals(a, b);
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

        // A missing node or a JSON null reads as null, a value as its text.
        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static JSONNode Parse(string aJSON)
        {
            // System.Text.Json does the parsing, so malformed or empty text throws JsonException.
            // SimpleJSON's own parser returns null for empty text.
            using (JsonDocument doc = JsonDocument.Parse(aJSON))
                return Build(doc.RootElement);
        }

        private static JSONNode Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONObject obj = new JSONObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                        obj.Add(p.Name, Build(p.Value));
                    return obj;
                case JsonValueKind.Array:
                    JSONNode arr = NewArray();
                    foreach (JsonElement item in e.EnumerateArray())
                        arr.Add(null, Build(item));
                    return arr;
                case JsonValueKind.String:
                    return new JSONValue(e.GetString(), true);
                case JsonValueKind.Null:
                    return new JSONValue(null, false);
                default:
                    // Numbers, true and false keep their text as written.
                    return new JSONValue(e.GetRawText(), false);
            }
        }

        private static JSONNode NewArray()
        {
            if (s_ArrayType == null)
            {
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = asm.GetType("SimpleJSON.JSONArray", false);
                    if (t != null && typeof(JSONNode).IsAssignableFrom(t))
                    {
                        s_ArrayType = t;
                        break;
                    }
                }
                if (s_ArrayType == null)
                    throw new InvalidOperationException("SimpleJSON.JSONArray is not loaded");
            }
            return (JSONNode)Activator.CreateInstance(s_ArrayType);
        }

        internal static string Quote(string aText)
        {
            StringBuilder sb = new StringBuilder(aText.Length + 2);
            sb.Append('"');
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
            return sb.ToString();
        }
    }
}
