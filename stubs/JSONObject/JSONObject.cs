// Stand-in for JSONObject (the JSON builder bundled with Soomla): builds objects and arrays and writes them.
// Strings are written as given, unescaped: the game escapes them itself (JSONExtensions.AddFieldEscaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL, BAKED }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public double n;
    public bool b;

    public JSONObject() { }

    public JSONObject(Type t)
    {
        type = t;
        if (t == Type.OBJECT || t == Type.ARRAY)
        {
            list = new List<JSONObject>();
            if (t == Type.OBJECT) keys = new List<string>();
        }
    }

    private static JSONObject From(object value)
    {
        var o = new JSONObject();
        switch (value)
        {
            case null: break;
            case JSONObject j: return j;
            case string s: o.type = Type.STRING; o.str = s; break;
            case bool v: o.type = Type.BOOL; o.b = v; break;
            case float f: o.type = Type.NUMBER; o.n = double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture); break;
            case int or long or short or byte or uint or ulong or double or decimal:
                o.type = Type.NUMBER; o.n = Convert.ToDouble(value, CultureInfo.InvariantCulture); break;
            case SimpleJSON.JSONNode node: o.type = Type.BAKED; o.str = node.ToString(); break;
            default: o.type = Type.STRING; o.str = value.ToString(); break;
        }
        return o;
    }

    public void Add(object value)
    {
        if (type != Type.ARRAY)
        {
            type = Type.ARRAY;
            if (list == null) list = new List<JSONObject>();
        }
        list.Add(From(value));
    }

    public void AddField(string name, object value)
    {
        // An array or other non-object is emptied here before it becomes an object; the library's
        // JSONObject keeps an array's items and gives them their indexes as keys.
        if (type != Type.OBJECT)
        {
            type = Type.OBJECT;
            keys = new List<string>();
            list = new List<JSONObject>();
        }
        keys.Add(name);
        list.Add(From(value));
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Write(sb);
        return sb.ToString();
    }

    private void Write(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING: sb.Append('"').Append(str).Append('"'); break;
            case Type.NUMBER: sb.Append(n.ToString("R", CultureInfo.InvariantCulture)); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            case Type.BAKED: sb.Append(str); break;
            case Type.OBJECT:
                sb.Append('{');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    sb.Append('"').Append(keys[i]).Append("\":");
                    list[i].Write(sb);
                }
                sb.Append('}');
                break;
            case Type.ARRAY:
                sb.Append('[');
                for (int i = 0; i < list.Count; i++)
                {
                    if (i > 0) sb.Append(',');
                    list[i].Write(sb);
                }
                sb.Append(']');
                break;
            default: sb.Append("null"); break;
        }
    }
}
