// Stand-in for SimpleJSON (not SimpleJSON itself): a JSON tree read with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode : IEnumerable<JSONNode>
    {
        public virtual JSONNode this[string key] { get { return JSONMissing.Node; } set { } }
        public virtual JSONNode this[int index] { get { return JSONMissing.Node; } set { } }
        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual IEnumerable<string> Keys { get { return Array.Empty<string>(); } }

        public virtual double AsDouble
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
        }

        public int AsInt { get { return (int)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }

        public virtual bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) ? b : AsDouble != 0.0;
            }
        }

        public JSONArray AsArray { get { return this as JSONArray; } }
        public JSONObject AsObject { get { return this as JSONObject; } }

        public virtual void Add(string key, JSONNode item) { }

        public void Add(JSONNode item)
        {
            Add(null, item);
        }

        public virtual IEnumerator<JSONNode> GetEnumerator()
        {
            return Enumerable.Empty<JSONNode>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal abstract void Write(StringBuilder sb);

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        internal static void Quote(StringBuilder sb, string s)
        {
            sb.Append(JsonSerializer.Serialize(s, Plain));
        }

        public static JSONNode Parse(string json)
        {
            JsonDocumentOptions o = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(json, o))
            {
                return From(doc.RootElement);
            }
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONObject obj = new JSONObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        obj.Add(p.Name, From(p.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        arr.Add(From(item));
                    }
                    return arr;
                case JsonValueKind.String: return new JSONString(e.GetString());
                case JsonValueKind.Number: return new JSONNumber(e.GetDouble());
                case JsonValueKind.True: return new JSONBool(true);
                case JsonValueKind.False: return new JSONBool(false);
                default: return new JSONNull();
            }
        }

        static bool IsNull(object o)
        {
            return o is null || o is JSONNull || o is JSONMissing;
        }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return b is string s && a.Value == s;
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

        public static implicit operator string(JSONNode d)
        {
            return IsNull(d) ? null : d.Value;
        }

        public static implicit operator JSONNode(string s)
        {
            return s == null ? new JSONNull() : new JSONString(s);
        }

        public static implicit operator JSONNode(int n) { return new JSONNumber(n); }
        public static implicit operator JSONNode(float n) { return new JSONNumber(n); }
        public static implicit operator JSONNode(double n) { return new JSONNumber(n); }
        public static implicit operator JSONNode(bool b) { return new JSONBool(b); }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : JSONMissing.Node; }
            set
            {
                if (index >= 0 && index < items.Count)
                {
                    items[index] = value ?? new JSONNull();
                }
                else
                {
                    Add(value);
                }
            }
        }

        public override int Count { get { return items.Count; } }

        public override void Add(string key, JSONNode item)
        {
            items.Add(item ?? new JSONNull());
        }

        public override IEnumerator<JSONNode> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                items[i].Write(sb);
            }
            sb.Append(']');
        }
    }

    public class JSONObject : JSONNode
    {
        readonly OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get { JSONNode n; return key != null && items.TryGetValue(key, out n) ? n : JSONMissing.Node; }
            set { Add(key, value); }
        }

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items.GetAt(index).Value : JSONMissing.Node; }
            set
            {
                if (index >= 0 && index < items.Count)
                {
                    items.SetAt(index, value ?? new JSONNull());
                }
            }
        }

        public override int Count { get { return items.Count; } }
        public override IEnumerable<string> Keys { get { return items.Keys; } }

        public override void Add(string key, JSONNode item)
        {
            items[key ?? Guid.NewGuid().ToString()] = item ?? new JSONNull();
        }

        public override IEnumerator<JSONNode> GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (KeyValuePair<string, JSONNode> p in items)
            {
                if (!first) sb.Append(',');
                first = false;
                Quote(sb, p.Key);
                sb.Append(':');
                p.Value.Write(sb);
            }
            sb.Append('}');
        }
    }

    public class JSONString : JSONNode
    {
        string data;

        public JSONString(string s)
        {
            data = s ?? "";
        }

        public override string Value { get { return data; } set { data = value ?? ""; } }

        internal override void Write(StringBuilder sb)
        {
            Quote(sb, data);
        }
    }

    public class JSONNumber : JSONNode
    {
        double data;

        public JSONNumber(double n)
        {
            data = n;
        }

        public override string Value
        {
            get { return data.ToString("R", CultureInfo.InvariantCulture); }
            set { double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out data); }
        }

        public override double AsDouble { get { return data; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append(Value);
        }
    }

    public class JSONBool : JSONNode
    {
        bool data;

        public JSONBool(bool b)
        {
            data = b;
        }

        public override string Value { get { return data ? "true" : "false"; } set { bool.TryParse(value, out data); } }
        public override bool AsBool { get { return data; } }
        public override double AsDouble { get { return data ? 1.0 : 0.0; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append(Value);
        }
    }

    public class JSONNull : JSONNode
    {
        public override string Value { get { return "null"; } }

        internal override void Write(StringBuilder sb)
        {
            sb.Append("null");
        }
    }

    // What a missing key or index gives: equal to null, empty value, read-only.
    sealed class JSONMissing : JSONNode
    {
        internal static readonly JSONMissing Node = new JSONMissing();

        internal override void Write(StringBuilder sb)
        {
            sb.Append("null");
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json)
        {
            return JSONNode.Parse(json);
        }
    }
}
