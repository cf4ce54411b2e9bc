// Replacement for the JSONObject library: parses and prints JSON through System.Text.Json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }
    public Type type = Type.NULL;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    public string str;
    public float n;
    public bool b;
    public float f { get { return n; } }
    public bool IsNumber { get { return type == Type.NUMBER; } }

    public JSONObject() { type = Type.OBJECT; }
    public JSONObject(JSONObject[] objs) { type = Type.ARRAY; list.AddRange(objs); }
    /// <summary>
    /// maxDepth, storeExcessLevels and strict have no effect in this stub, unlike in the library.
    /// </summary>
    public JSONObject(string str, int maxDepth = -2, bool storeExcessLevels = false, bool strict = false)
    {
        using (var doc = JsonDocument.Parse(str)) Read(doc.RootElement);
    }
    JSONObject(JsonElement e) { Read(e); }

    void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (var p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value)); }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (var item in e.EnumerateArray()) list.Add(new JSONObject(item));
                break;
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number: type = Type.NUMBER; n = e.GetSingle(); break;
            case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
        }
    }

    public JSONObject this[string key]
    {
        get { int i = keys.IndexOf(key); return i < 0 ? null : list[i]; }
    }

    public void AddField(string name, string val)
    {
        type = Type.OBJECT;
        keys.Add(name);
        list.Add(new JSONObject { type = Type.STRING, str = val });
    }

    void Write(Utf8JsonWriter w)
    {
        switch (type)
        {
            case Type.OBJECT:
                w.WriteStartObject();
                for (int i = 0; i < keys.Count; i++) { w.WritePropertyName(keys[i]); list[i].Write(w); }
                w.WriteEndObject();
                break;
            case Type.ARRAY:
                w.WriteStartArray();
                foreach (var item in list) item.Write(w);
                w.WriteEndArray();
                break;
            case Type.STRING: w.WriteStringValue(str); break;
            case Type.NUMBER: w.WriteNumberValue(n); break;
            case Type.BOOL: w.WriteBooleanValue(b); break;
            default: w.WriteNullValue(); break;
        }
    }

    public override string ToString()
    {
        var stream = new MemoryStream();
        using (var w = new Utf8JsonWriter(stream)) Write(w);
        return Encoding.UTF8.GetString(stream.ToArray());
    }
}
