// Stand-in for SimpleJSON (not SimpleJSON itself): a JSON tree read with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode : IEnumerable<JSONNode>
    {
        public virtual JSONNode this[string key] { get { return JSONMissing.Node; } }
        public virtual JSONNode this[int index] { get { return JSONMissing.Node; } }
        public virtual string Value { get { return ""; } }
        public virtual int Count { get { return 0; } }

        // The number AsInt and AsFloat convert: the value read as a number, else 0.
        internal virtual double Number
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
        }

        public int AsInt { get { return (int)Number; } }
        public float AsFloat { get { return (float)Number; } }

        public JSONArray AsArray { get { return this as JSONArray; } }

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
            // Only a string is compared, through Value, whatever kind of node this is, so a number
            // node reading "5" equals "5" and never equals the number 5; SimpleJSON instead lets a
            // number node match numbers and a string node match strings.
            return b is string s && a.Value == s;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public static implicit operator string(JSONNode d)
        {
            return IsNull(d) ? null : d.Value;
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : JSONMissing.Node; }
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
    }

    public class JSONObject : JSONNode
    {
        readonly OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            // A key that is absent gives the one shared JSONMissing node, which equals null and
            // cannot be written to; SimpleJSON gives a lazy creator that also equals null but adds
            // the key when assigned to.
            get { JSONNode n; return key != null && items.TryGetValue(key, out n) ? n : JSONMissing.Node; }
        }

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items.GetAt(index).Value : JSONMissing.Node; }
        }

        public override int Count { get { return items.Count; } }

        public override void Add(string key, JSONNode item)
        {
            items[key ?? Guid.NewGuid().ToString()] = item ?? new JSONNull();
        }

        public override IEnumerator<JSONNode> GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }
    }

    public class JSONString : JSONNode
    {
        string data;

        public JSONString(string s)
        {
            data = s ?? "";
        }

        public override string Value { get { return data; } }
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
        }

        internal override double Number { get { return data; } }
    }

    public class JSONBool : JSONNode
    {
        bool data;

        public JSONBool(bool b)
        {
            data = b;
        }

        public override string Value { get { return data ? "true" : "false"; } }
        internal override double Number { get { return data ? 1.0 : 0.0; } }
    }

    public class JSONNull : JSONNode
    {
        public override string Value { get { return "null"; } }
    }

    // What a missing key or index gives: equal to null, empty value, read-only.
    sealed class JSONMissing : JSONNode
    {
        internal static readonly JSONMissing Node = new JSONMissing();
    }
}
