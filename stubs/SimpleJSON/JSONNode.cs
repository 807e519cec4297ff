// Stand-in for SimpleJSON (JSON, JSONNode and its array, object, value and missing-key nodes, with the ChildrenDict the game added): a small JSON parser and tree, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    public abstract class JSONNode
    {
        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        public virtual string Value
        {
            get { return string.Empty; }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual Dictionary<string, JSONNode> ChildrenDict
        {
            get { return new Dictionary<string, JSONNode>(); }
        }

        /// <summary>
        /// Text such as "3.7" gives 3 here through the double parse, where SimpleJSON's AsInt only
        /// tries an int parse and so gives 0.
        /// </summary>
        public virtual int AsInt
        {
            get
            {
                int i;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                {
                    return i;
                }
                double d;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return (int)d;
                }
                return 0;
            }
        }

        public virtual float AsFloat
        {
            get
            {
                float f;
                if (float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                {
                    return f;
                }
                return 0f;
            }
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        // A missing key's node compares equal to null, as SimpleJSON's lazy nodes do.
        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = (object)a == null || a is JSONLazyCreator;
            bool bNull = b == null || b is JSONLazyCreator;
            if (aNull && bNull)
            {
                return true;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal static string Escape(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONParser(aJSON).ParseRoot();
        }
    }

    public class JSONArray : JSONNode
    {
        private List<JSONNode> m_list = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_list.Count)
                {
                    return new JSONLazyCreator();
                }
                return m_list[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_list.Count)
                {
                    m_list.Add(value);
                }
                else
                {
                    m_list[aIndex] = value;
                }
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(); }
            set { m_list.Add(value); }
        }

        public override int Count
        {
            get { return m_list.Count; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < m_list.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(m_list[i].ToString());
            }
            return sb.Append("]").ToString();
        }
    }

    public class JSONClass : JSONNode
    {
        private Dictionary<string, JSONNode> m_dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                if (aKey != null && m_dict.TryGetValue(aKey, out node))
                {
                    return node;
                }
                return new JSONLazyCreator();
            }
            set { m_dict[aKey] = value; }
        }

        /// <summary>
        /// There is no setter here, so writing a JSONClass child by index falls to the base setter
        /// and is dropped. SimpleJSON's JSONClass replaces the value under the key at that
        /// position.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_dict.Count)
                {
                    return new JSONLazyCreator();
                }
                int i = 0;
                foreach (JSONNode node in m_dict.Values)
                {
                    if (i++ == aIndex)
                    {
                        return node;
                    }
                }
                return new JSONLazyCreator();
            }
        }

        public override int Count
        {
            get { return m_dict.Count; }
        }

        public override Dictionary<string, JSONNode> ChildrenDict
        {
            get { return m_dict; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> pair in m_dict)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                first = false;
                sb.Append('"').Append(Escape(pair.Key)).Append("\":").Append(pair.Value.ToString());
            }
            return sb.Append("}").ToString();
        }
    }

    // A value (string, number, true/false/null), kept as its text.
    public class JSONData : JSONNode
    {
        private string m_data;

        public JSONData(string aData)
        {
            m_data = aData;
        }

        public override string Value
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public override string ToString()
        {
            return "\"" + Escape(m_data) + "\"";
        }
    }

    // What a missing key or index gives: empty, zero, and equal to null.
    internal class JSONLazyCreator : JSONNode
    {
        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(); }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(); }
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }

    internal class JSONParser
    {
        private string m_text;
        private int m_pos;

        public JSONParser(string text)
        {
            m_text = text ?? string.Empty;
        }

        public JSONNode ParseRoot()
        {
            SkipSpace();
            if (m_pos >= m_text.Length)
            {
                return null;
            }
            return ParseValue();
        }

        private void SkipSpace()
        {
            while (m_pos < m_text.Length && char.IsWhiteSpace(m_text[m_pos]))
            {
                m_pos++;
            }
        }

        private char Next()
        {
            SkipSpace();
            if (m_pos >= m_text.Length)
            {
                throw new FormatException("JSON: unexpected end");
            }
            return m_text[m_pos];
        }

        private void Expect(char c)
        {
            if (Next() != c)
            {
                throw new FormatException("JSON: expected '" + c + "' at " + m_pos);
            }
            m_pos++;
        }

        private JSONNode ParseValue()
        {
            char c = Next();
            if (c == '{')
            {
                m_pos++;
                JSONClass obj = new JSONClass();
                if (Next() == '}')
                {
                    m_pos++;
                    return obj;
                }
                while (true)
                {
                    // An unquoted key throws here, where SimpleJSON's own parser takes the bare
                    // text before the colon as the key.
                    if (Next() != '"')
                    {
                        throw new FormatException("JSON: expected a key at " + m_pos);
                    }
                    string key = ParseString();
                    Expect(':');
                    obj[key] = ParseValue();
                    char sep = Next();
                    m_pos++;
                    if (sep == '}')
                    {
                        return obj;
                    }
                    if (sep != ',')
                    {
                        throw new FormatException("JSON: expected ',' or '}' at " + m_pos);
                    }
                }
            }
            if (c == '[')
            {
                m_pos++;
                JSONArray array = new JSONArray();
                if (Next() == ']')
                {
                    m_pos++;
                    return array;
                }
                while (true)
                {
                    array[-1] = ParseValue();
                    char sep = Next();
                    m_pos++;
                    if (sep == ']')
                    {
                        return array;
                    }
                    if (sep != ',')
                    {
                        throw new FormatException("JSON: expected ',' or ']' at " + m_pos);
                    }
                }
            }
            if (c == '"')
            {
                return new JSONData(ParseString());
            }
            int start = m_pos;
            while (m_pos < m_text.Length && ",}] \t\r\n".IndexOf(m_text[m_pos]) < 0)
            {
                m_pos++;
            }
            if (m_pos == start)
            {
                throw new FormatException("JSON: unexpected '" + c + "' at " + m_pos);
            }
            return new JSONData(m_text.Substring(start, m_pos - start));
        }

        private string ParseString()
        {
            m_pos++;
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                if (m_pos >= m_text.Length)
                {
                    throw new FormatException("JSON: unterminated string");
                }
                char c = m_text[m_pos++];
                if (c == '"')
                {
                    return sb.ToString();
                }
                if (c != '\\')
                {
                    sb.Append(c);
                    continue;
                }
                char e = m_text[m_pos++];
                switch (e)
                {
                    case 'n': sb.Append('\n'); break;
                    case 'r': sb.Append('\r'); break;
                    case 't': sb.Append('\t'); break;
                    case 'b': sb.Append('\b'); break;
                    case 'f': sb.Append('\f'); break;
                    case 'u':
                        sb.Append((char)int.Parse(m_text.Substring(m_pos, 4), NumberStyles.HexNumber));
                        m_pos += 4;
                        break;
                    default: sb.Append(e); break;
                }
            }
        }
    }
}
