// Stand-in for the JSONObject parser plug-in: a JSON value tree parsed and printed through
// System.Text.Json; numbers print with the digits they were given.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public string str;
	public double n;
	public bool b;
	public List<JSONObject> list;	// the values of an array or object
	public List<string> keys;		// the names of an object's values

	string mDigits;	// a number as written

	public JSONObject(Type t) { Become(t); }

	/// <summary>Parses json; text that is not JSON gives a NULL object.</summary>
	public JSONObject(string json)
	{
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) { Read(doc.RootElement); }
		} catch (System.Exception) {
			Become(Type.NULL);
		}
	}

	JSONObject(JsonElement e) { Read(e); }

	void Become(Type t)
	{
		type = t;
		list = t == Type.OBJECT || t == Type.ARRAY ? new List<JSONObject>() : null;
		keys = t == Type.OBJECT ? new List<string>() : null;
	}

	void Read(JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Become(Type.OBJECT);
			foreach (JsonProperty p in e.EnumerateObject()) { AddField(p.Name, new JSONObject(p.Value)); }
			break;
		case JsonValueKind.Array:
			Become(Type.ARRAY);
			foreach (JsonElement v in e.EnumerateArray()) { Add(new JSONObject(v)); }
			break;
		case JsonValueKind.String:
			Become(Type.STRING);
			str = e.GetString();
			break;
		case JsonValueKind.Number:
			SetNumber(e.GetRawText());
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			Become(Type.BOOL);
			b = e.GetBoolean();
			break;
		}
	}

	void SetNumber(string digits)
	{
		Become(Type.NUMBER);
		mDigits = digits;
		n = double.Parse(digits, CultureInfo.InvariantCulture);
	}

	static JSONObject Number(string digits)
	{
		JSONObject o = new JSONObject(Type.NUMBER);
		o.SetNumber(digits);
		return o;
	}

	/// <summary>The value named name in an object, or null.</summary>
	public JSONObject GetField(string name)
	{
		int i = keys != null ? keys.IndexOf(name) : -1;
		return i >= 0 ? list[i] : null;
	}

	public void AddField(string name, JSONObject obj)
	{
		// On an object whose type is not OBJECT, keys and list are null here, so this throws,
		// unlike the JSONObject plug-in, which first turns such a value into an OBJECT.
		keys.Add(name);
		list.Add(obj);
	}

	public void AddField(string name, string val)
	{
		JSONObject o = new JSONObject(Type.STRING);
		o.str = val;
		AddField(name, o);
	}

	public void AddField(string name, int val) { AddField(name, Number(val.ToString(CultureInfo.InvariantCulture))); }
	public void AddField(string name, long val) { AddField(name, Number(val.ToString(CultureInfo.InvariantCulture))); }
	public void AddField(string name, float val) { AddField(name, Number(val.ToString("R", CultureInfo.InvariantCulture))); }

	/// <summary>
	/// On a value that is neither ARRAY nor OBJECT, list is null and this throws, where the plug-in
	/// first turns the value into an ARRAY.
	/// </summary>
	public void Add(JSONObject obj) { list.Add(obj); }

	/// <summary>Compact JSON text.</summary>
	public string print()
	{
		MemoryStream s = new MemoryStream();
		using (Utf8JsonWriter w = new Utf8JsonWriter(s)) { Write(w); }
		return Encoding.UTF8.GetString(s.ToArray());
	}

	void Write(Utf8JsonWriter w)
	{
		switch (type) {
		case Type.OBJECT:
			w.WriteStartObject();
			for (int i = 0; i < list.Count; i++) {
				w.WritePropertyName(keys[i]);
				list[i].Write(w);
			}
			w.WriteEndObject();
			break;
		case Type.ARRAY:
			w.WriteStartArray();
			foreach (JSONObject o in list) { o.Write(w); }
			w.WriteEndArray();
			break;
		case Type.STRING: w.WriteStringValue(str); break;
		case Type.NUMBER: w.WriteRawValue(mDigits); break;
		case Type.BOOL: w.WriteBooleanValue(b); break;
		default: w.WriteNullValue(); break;
		}
	}
}
