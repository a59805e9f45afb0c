// Stand-in for the MiniJSON add-on (Json.Serialize / Json.Deserialize), written from its callers in
// src/. Parsing and writing are handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Dictionary&lt;string,object&gt;, List&lt;object&gt;, string, long, double, bool or
        /// null; null for null or unreadable input.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value);
                    return d;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement x in e.EnumerateArray()) l.Add(Read(x));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long n) ? n : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            MemoryStream ms = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null) { w.WriteNullValue(); return; }
            if (v is string s) { w.WriteStringValue(s); return; }
            if (v is IDictionary d)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry e in d) { w.WritePropertyName(e.Key.ToString()); Write(w, e.Value); }
                w.WriteEndObject();
                return;
            }
            if (v is IEnumerable list)
            {
                w.WriteStartArray();
                foreach (object x in list) Write(w, x);
                w.WriteEndArray();
                return;
            }
            switch (Type.GetTypeCode(v.GetType()))
            {
                case TypeCode.Boolean: w.WriteBooleanValue((bool)v); break;
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64:
                    w.WriteNumberValue(Convert.ToInt64(v)); break;
                case TypeCode.UInt64: w.WriteNumberValue((ulong)v); break;
                case TypeCode.Single: w.WriteNumberValue((float)v); break;
                case TypeCode.Double: w.WriteNumberValue((double)v); break;
                case TypeCode.Decimal: w.WriteNumberValue((decimal)v); break;
                default: w.WriteStringValue(v.ToString()); break;
            }
        }
    }
}
