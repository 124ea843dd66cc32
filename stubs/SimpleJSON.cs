// Stand-in for the SimpleJSON library: a small JSON tree (objects, arrays, string values)
// with lazy path creation on write; parsing is handed on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON {
	public abstract class JSONNode : IEnumerable {
		/// <summary>
		/// Here even a plain string value answers any key or index with a lazy child, where
		/// SimpleJSON's base node gives null. A write through such a child joins nothing, because
		/// this base class's setters are empty.
		/// </summary>
		public virtual JSONNode this[string key] { get { return new JSONLazy(this, key, 0); } set { } }
		public virtual JSONNode this[int index] { get { return new JSONLazy(this, null, index); } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		/// <summary>
		/// Here a node that is not an array gives a new empty array attached to nothing, so items
		/// added to it are lost. SimpleJSON's base node gives null instead.
		/// </summary>
		public virtual JSONArray AsArray { get { return new JSONArray(); } }

		public int AsInt {
			get {
				int i;
				double d;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
				if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)d;
				return 0;
			}
			set { Value = value.ToString(CultureInfo.InvariantCulture); }
		}

		public virtual IEnumerator GetEnumerator() {
			yield break;
		}

		internal abstract void Write(StringBuilder sb);

		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		public static implicit operator string(JSONNode node) {
			return node == null ? null : node.Value;
		}

		public static implicit operator JSONNode(string s) {
			return new JSONData(s);
		}
	}

	public class JSONData : JSONNode {
		string data;

		public JSONData(string value) {
			data = value;
		}

		public override string Value { get { return data; } set { data = value; } }

		internal override void Write(StringBuilder sb) {
			sb.Append(JsonSerializer.Serialize(data));
		}
	}

	public class JSONClass : JSONNode {
		List<string> keys = new List<string>();
		Dictionary<string, JSONNode> map = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key] {
			get {
				JSONNode n;
				return map.TryGetValue(key, out n) ? n : base[key];
			}
			set {
				if (!map.ContainsKey(key)) keys.Add(key);
				map[key] = value ?? new JSONData(null);
			}
		}

		public override int Count { get { return keys.Count; } }

		internal override void Write(StringBuilder sb) {
			sb.Append('{');
			for (int i = 0; i < keys.Count; i++) {
				if (i > 0) sb.Append(',');
				sb.Append(JsonSerializer.Serialize(keys[i])).Append(':');
				map[keys[i]].Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode {
		List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int index] {
			get { return index >= 0 && index < list.Count ? list[index] : base[index]; }
			set {
				if (value == null) value = new JSONData(null);
				if (index >= 0 && index < list.Count) list[index] = value;
				else list.Add(value);
			}
		}

		public override int Count { get { return list.Count; } }
		public override JSONArray AsArray { get { return this; } }

		public override IEnumerator GetEnumerator() {
			return list.GetEnumerator();
		}

		internal override void Write(StringBuilder sb) {
			sb.Append('[');
			for (int i = 0; i < list.Count; i++) {
				if (i > 0) sb.Append(',');
				list[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	// A missing child: joins the tree (under parent[key] or parent[index]) on the first write.
	class JSONLazy : JSONNode {
		JSONNode parent, real;
		string key;
		int index;

		public JSONLazy(JSONNode parent, string key, int index) {
			this.parent = parent;
			this.key = key;
			this.index = index;
		}

		JSONNode Make(JSONNode n) {
			if (real == null) {
				real = n;
				if (key != null) parent[key] = n;
				else parent[index] = n;
			}
			return real;
		}

		public override JSONNode this[string k] {
			get { return real != null ? real[k] : base[k]; }
			set { Make(new JSONClass())[k] = value; }
		}

		public override JSONNode this[int i] {
			get { return real != null ? real[i] : base[i]; }
			set { Make(new JSONArray())[i] = value; }
		}

		public override string Value {
			get { return real != null ? real.Value : ""; }
			set {
				if (real != null) real.Value = value;
				else Make(new JSONData(value));
			}
		}

		public override int Count { get { return real != null ? real.Count : 0; } }
		public override JSONArray AsArray { get { return real != null ? real.AsArray : base.AsArray; } }

		public override IEnumerator GetEnumerator() {
			return real != null ? real.GetEnumerator() : base.GetEnumerator();
		}

		internal override void Write(StringBuilder sb) {
			if (real != null) real.Write(sb);
		}
	}

	public static class JSON {
		public static JSONNode Parse(string text) {
			using (JsonDocument doc = JsonDocument.Parse(text)) {
				return Make(doc.RootElement);
			}
		}

		static JSONNode Make(JsonElement e) {
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				JSONClass c = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject()) c[p.Name] = Make(p.Value);
				return c;
			case JsonValueKind.Array:
				JSONArray a = new JSONArray();
				foreach (JsonElement x in e.EnumerateArray()) a[a.Count] = Make(x);
				return a;
			case JsonValueKind.String:
				return new JSONData(e.GetString());
			case JsonValueKind.Null:
				return new JSONData("");
			default:
				return new JSONData(e.GetRawText());
			}
		}
	}
}
