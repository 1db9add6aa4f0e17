// Stand-in for the JSONObject plug-in (a JSON reader and writer used by the game for the
// server's answers and the requests it sends). Written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public long i;
	public bool b;

	private JSONObject() {
	}

	public JSONObject(Type t) {
		type = t;
		if (t == Type.OBJECT || t == Type.ARRAY) {
			list = new List<JSONObject>();
			if (t == Type.OBJECT) {
				keys = new List<string>();
			}
		}
	}

	private JSONObject(bool value) {
		type = Type.BOOL;
		b = value;
	}

	private JSONObject(float value) {
		type = Type.NUMBER;
		n = value;
		i = (long)value;
	}

	private JSONObject(long value) {
		type = Type.NUMBER;
		n = value;
		i = value;
	}

	// 解析JSON字串; 解析失敗時為NULL
	public JSONObject(string text) {
		if (string.IsNullOrEmpty(text)) {
			return;
		}
		int pos = 0;
		try {
			JSONObject parsed = Parse(text, ref pos);
			SkipSpace(text, ref pos);
			if (pos == text.Length) {
				Copy(parsed);
			}
		} catch (FormatException) {
		} catch (ArgumentOutOfRangeException) {
		} catch (IndexOutOfRangeException) {
		}
	}

	private static JSONObject CreateStringObject(string value) {
		JSONObject obj = new JSONObject();
		obj.type = Type.STRING;
		obj.str = value;
		return obj;
	}

	public int Count {
		get { return list == null ? 0 : list.Count; }
	}

	public void Add(JSONObject obj) {
		// A null argument is added here as a null-typed element, while the plug-in ignores a null
		// and adds nothing.
		if (obj == null) {
			obj = new JSONObject();
		}
		if (type != Type.ARRAY && type != Type.OBJECT) {
			type = Type.ARRAY;
		}
		if (list == null) {
			list = new List<JSONObject>();
		}
		// An object stays an object here, with the new element keyed by its index as text, while
		// the plug-in turns the object into an array.
		if (type == Type.OBJECT) {
			if (keys == null) {
				keys = new List<string>();
			}
			keys.Add(list.Count.ToString());
		}
		list.Add(obj);
	}

	public void AddField(string name, string value) {
		AddField(name, CreateStringObject(value));
	}

	public void AddField(string name, int value) {
		AddField(name, new JSONObject((long)value));
	}

	public void AddField(string name, long value) {
		AddField(name, new JSONObject(value));
	}

	public void AddField(string name, float value) {
		AddField(name, new JSONObject(value));
	}

	public void AddField(string name, bool value) {
		AddField(name, new JSONObject(value));
	}

	public void AddField(string name, JSONObject obj) {
		// A null value is stored under the name as a null-typed element, while the plug-in adds
		// nothing for a null.
		if (obj == null) {
			obj = new JSONObject();
		}
		// Turning an array into an object drops its elements here, while the plug-in keeps them,
		// keyed by their indexes.
		if (type != Type.OBJECT) {
			// 陣列或空值改成物件
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		if (list == null) {
			list = new List<JSONObject>();
		}
		if (keys == null) {
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(obj);
	}

	public void RemoveField(string name) {
		if (keys == null) {
			return;
		}
		int index = keys.IndexOf(name);
		if (index >= 0) {
			keys.RemoveAt(index);
			list.RemoveAt(index);
		}
	}

	public JSONObject GetField(string name) {
		if (type != Type.OBJECT || keys == null) {
			return null;
		}
		int index = keys.IndexOf(name);
		return index >= 0 ? list[index] : null;
	}

	public override string ToString() {
		StringBuilder sb = new StringBuilder();
		Write(sb);
		return sb.ToString();
	}

	private void Write(StringBuilder sb) {
		switch (type) {
		case Type.STRING:
			WriteString(sb, str);
			break;
		case Type.NUMBER:
			if (n == (float)i && Math.Abs(n) < 1e15f) {
				sb.Append(i.ToString(CultureInfo.InvariantCulture));
			} else if (float.IsNaN(n) || float.IsInfinity(n)) {
				sb.Append("null");
			} else {
				sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
			}
			break;
		case Type.BOOL:
			sb.Append(b ? "true" : "false");
			break;
		case Type.OBJECT:
			sb.Append('{');
			for (int k = 0; k < Count; k++) {
				if (k > 0) {
					sb.Append(',');
				}
				WriteString(sb, keys[k]);
				sb.Append(':');
				list[k].Write(sb);
			}
			sb.Append('}');
			break;
		case Type.ARRAY:
			sb.Append('[');
			for (int k = 0; k < Count; k++) {
				if (k > 0) {
					sb.Append(',');
				}
				list[k].Write(sb);
			}
			sb.Append(']');
			break;
		default:
			sb.Append("null");
			break;
		}
	}

	// written as it is held (a parsed string keeps its escapes), as the plug-in did
	private static void WriteString(StringBuilder sb, string s) {
		sb.Append('"').Append(s).Append('"');
	}

	private void Copy(JSONObject other) {
		type = other.type;
		list = other.list;
		keys = other.keys;
		str = other.str;
		n = other.n;
		i = other.i;
		b = other.b;
	}

	private static void SkipSpace(string s, ref int pos) {
		while (pos < s.Length && char.IsWhiteSpace(s[pos])) {
			pos++;
		}
	}

	private static JSONObject Parse(string s, ref int pos) {
		SkipSpace(s, ref pos);
		if (pos >= s.Length) {
			throw new FormatException("unexpected end");
		}
		char c = s[pos];
		if (c == '{') {
			JSONObject obj = new JSONObject(Type.OBJECT);
			pos++;
			SkipSpace(s, ref pos);
			if (s[pos] == '}') {
				pos++;
				return obj;
			}
			while (true) {
				SkipSpace(s, ref pos);
				if (s[pos] != '"') {
					throw new FormatException("key expected");
				}
				string key = ParseString(s, ref pos);
				SkipSpace(s, ref pos);
				if (s[pos] != ':') {
					throw new FormatException(": expected");
				}
				pos++;
				obj.keys.Add(key);
				obj.list.Add(Parse(s, ref pos));
				SkipSpace(s, ref pos);
				if (s[pos] == ',') {
					pos++;
				} else if (s[pos] == '}') {
					pos++;
					return obj;
				} else {
					throw new FormatException(", or } expected");
				}
			}
		}
		if (c == '[') {
			JSONObject arr = new JSONObject(Type.ARRAY);
			pos++;
			SkipSpace(s, ref pos);
			if (s[pos] == ']') {
				pos++;
				return arr;
			}
			while (true) {
				arr.list.Add(Parse(s, ref pos));
				SkipSpace(s, ref pos);
				if (s[pos] == ',') {
					pos++;
				} else if (s[pos] == ']') {
					pos++;
					return arr;
				} else {
					throw new FormatException(", or ] expected");
				}
			}
		}
		if (c == '"') {
			return CreateStringObject(ParseString(s, ref pos));
		}
		if (string.CompareOrdinal(s, pos, "true", 0, 4) == 0) {
			pos += 4;
			return new JSONObject(true);
		}
		if (string.CompareOrdinal(s, pos, "false", 0, 5) == 0) {
			pos += 5;
			return new JSONObject(false);
		}
		if (string.CompareOrdinal(s, pos, "null", 0, 4) == 0) {
			pos += 4;
			return new JSONObject();
		}
		int start = pos;
		while (pos < s.Length && "+-0123456789.eE".IndexOf(s[pos]) >= 0) {
			pos++;
		}
		if (pos == start) {
			throw new FormatException("value expected");
		}
		string num = s.Substring(start, pos - start);
		JSONObject number = new JSONObject(Type.NUMBER);
		long whole;
		if (long.TryParse(num, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole)) {
			number.i = whole;
			number.n = whole;
		} else {
			double d = double.Parse(num, NumberStyles.Float, CultureInfo.InvariantCulture);
			number.n = (float)d;
			number.i = (long)d;
		}
		return number;
	}

	// a string is kept as written, escapes and all, as the plug-in did: the game undoes \/ and \\n itself
	private static string ParseString(string s, ref int pos) {
		int start = ++pos;
		while (s[pos] != '"') {
			pos += s[pos] == '\\' ? 2 : 1;
		}
		return s.Substring(start, pos++ - start);
	}
}
