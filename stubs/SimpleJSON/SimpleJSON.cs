// Stand-in for SimpleJSON (old API: JSON, JSONNode, JSONClass, JSONArray, JSONData).
// Text is parsed by Newtonsoft.Json and written back as compact JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    public class JSONNode : IEnumerable
    {
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }

        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        public virtual string Value { get { return string.Empty; } set { } }

        public virtual int Count { get { return 0; } }

        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem) { }

        public void Add(JSONNode aItem)
        {
            Add(null, aItem);
        }

        public virtual IEnumerator GetEnumerator()
        {
            return Childs.GetEnumerator();
        }

        public virtual int AsInt
        {
            get
            {
                int i;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
                // Text that int.TryParse rejects falls back to a parsed double, so "2.7" gives 2
                // by truncation; the old SimpleJSON returns 0 for such text.
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
            set { Set(new JSONData(value)); }
        }

        public virtual float AsFloat
        {
            get { return (float)AsDouble; }
            set { Set(new JSONData(value)); }
        }

        public virtual double AsDouble
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
            set { Set(new JSONData(value)); }
        }

        public virtual bool AsBool
        {
            get
            {
                bool b;
                if (bool.TryParse(Value, out b)) return b;
                // Here "0" reads as false; the old SimpleJSON returns true for any non-empty text
                // that bool.TryParse rejects, "0" included.
                return !string.IsNullOrEmpty(Value) && Value != "0";
            }
            set { Set(new JSONData(value)); }
        }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        public virtual JSONClass AsObject { get { return this as JSONClass; } }

        // A JSONData takes the new value in place; a missing entry attaches itself to its parent.
        protected virtual void Set(JSONData aValue) { }

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal virtual void Write(StringBuilder sb)
        {
            sb.Append("null");
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return (d == null) ? null : d.Value;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a is JSONLazyCreator;
            bool bNull = b == null || b is JSONLazyCreator;
            if (aNull || bNull) return aNull && bNull;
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

        public static string Escape(string aText)
        {
            var sb = new StringBuilder();
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\\\"); break;
                    case '\"': sb.Append("\\\""); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        public static JSONNode Parse(string aJSON)
        {
            var reader = new Newtonsoft.Json.JsonTextReader(new System.IO.StringReader(aJSON));
            reader.DateParseHandling = Newtonsoft.Json.DateParseHandling.None;
            reader.FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal;
            return FromToken(JToken.ReadFrom(reader));
        }

        private static JSONNode FromToken(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JSONClass();
                    foreach (var p in ((JObject)token).Properties()) obj.Add(p.Name, FromToken(p.Value));
                    return obj;
                case JTokenType.Array:
                    var arr = new JSONArray();
                    foreach (var t in (JArray)token) arr.Add(FromToken(t));
                    return arr;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return new JSONData(Convert.ToString(((JValue)token).Value, CultureInfo.InvariantCulture), JSONData.Kind.Number);
                case JTokenType.Boolean:
                    return new JSONData((bool)token);
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return new JSONData(null, JSONData.Kind.Null);
                default:
                    return new JSONData((string)token);
            }
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count) return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value);
                else m_List[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set { m_List.Add(value); }
        }

        public override int Count { get { return m_List.Count; } }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        public override IEnumerable<JSONNode> Childs { get { return m_List; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0) sb.Append(',');
                WriteChild(sb, m_List[i]);
            }
            sb.Append(']');
        }

        internal static void WriteChild(StringBuilder sb, JSONNode n)
        {
            if (ReferenceEquals(n, null)) sb.Append("null");
            else n.Write(sb);
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> m_Dict = new List<KeyValuePair<string, JSONNode>>();

        private int IndexOf(string aKey)
        {
            return m_Dict.FindIndex(p => p.Key == aKey);
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                int i = IndexOf(aKey);
                return i >= 0 ? m_Dict[i].Value : new JSONLazyCreator(this, aKey);
            }
            set { Add(aKey, value); }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count) return null;
                return m_Dict[aIndex].Value;
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count) return;
                m_Dict[aIndex] = new KeyValuePair<string, JSONNode>(m_Dict[aIndex].Key, value);
            }
        }

        public override int Count { get { return m_Dict.Count; } }

        public IEnumerable<string> Keys { get { return m_Dict.Select(p => p.Key); } }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (aKey == null) aKey = Guid.NewGuid().ToString();
            int i = IndexOf(aKey);
            if (i >= 0) m_Dict[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
            else m_Dict.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
        }

        public override IEnumerable<JSONNode> Childs { get { return m_Dict.Select(p => p.Value); } }

        public override IEnumerator GetEnumerator()
        {
            foreach (var p in m_Dict) yield return p;
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < m_Dict.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append('"').Append(Escape(m_Dict[i].Key)).Append("\":");
                JSONArray.WriteChild(sb, m_Dict[i].Value);
            }
            sb.Append('}');
        }
    }

    public class JSONData : JSONNode
    {
        internal enum Kind { String, Number, Bool, Null }

        private string m_Data;
        private Kind m_Kind;

        public override string Value
        {
            get { return m_Data; }
            set { m_Data = value; m_Kind = Kind.String; }
        }

        public JSONData(string aData) : this(aData, Kind.String) { }

        internal JSONData(string aData, Kind aKind)
        {
            m_Data = aData;
            m_Kind = aKind;
        }

        public JSONData(float aData) : this(aData.ToString("R", CultureInfo.InvariantCulture), Kind.Number) { }

        public JSONData(double aData) : this(aData.ToString("R", CultureInfo.InvariantCulture), Kind.Number) { }

        public JSONData(bool aData) : this(aData ? "true" : "false", Kind.Bool) { }

        public JSONData(int aData) : this(aData.ToString(CultureInfo.InvariantCulture), Kind.Number) { }

        protected override void Set(JSONData aValue)
        {
            m_Data = aValue.m_Data;
            m_Kind = aValue.m_Kind;
        }

        internal override void Write(StringBuilder sb)
        {
            // Numbers and booleans are written bare here, and a null value as null; the old
            // SimpleJSON's JSONData always writes its value as a quoted, escaped string.
            if (m_Kind == Kind.Null || m_Data == null) sb.Append("null");
            else if (m_Kind == Kind.String) sb.Append('"').Append(Escape(m_Data)).Append('"');
            else sb.Append(m_Data);
        }
    }

    // What a missing key or index answers: reads as null/empty, and joins its parent once written to.
    internal class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private readonly string m_Key;

        public JSONLazyCreator(JSONNode aNode, string aKey = null)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        private T Attach<T>(T aVal) where T : JSONNode
        {
            if (m_Node != null)
            {
                m_Node.Add(m_Key, aVal);
                m_Node = null;
            }
            return aVal;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set { Attach(new JSONArray()).Add(value); }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set { Attach(new JSONClass()).Add(aKey, value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (aKey == null) Attach(new JSONArray()).Add(aItem);
            else Attach(new JSONClass()).Add(aKey, aItem);
        }

        protected override void Set(JSONData aValue)
        {
            Attach(aValue);
        }

        public override string Value { get { return null; } set { Attach(new JSONData(value)); } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append("null");
        }
    }
}
