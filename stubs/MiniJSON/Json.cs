// Replacement for MiniJSON: JSON text to and from Dictionary<string,object>, List<object>, long
// (whole numbers), double (fractions), string, bool and null, on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        static readonly JsonDocumentOptions ReadOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
        static readonly JsonWriterOptions WriteOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // Gives null for null, empty or malformed text, as MiniJSON does.
        public static object Deserialize(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                using (var document = JsonDocument.Parse(json, ReadOptions)) return ToObject(document.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var table = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) table[p.Name] = ToObject(p.Value);
                    return table;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number:
                    long whole;
                    if (e.GetRawText().IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out whole)) return whole;
                    return e.GetDouble();
                default: return null;
            }
        }

        // Compact JSON. Floats and doubles keep a fraction part ("2.0") so that they read back as double.
        public static string Serialize(object obj)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, WriteOptions)) Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value)
        {
            switch (value)
            {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case char c: w.WriteStringValue(c.ToString()); break;
                case IDictionary table:
                    w.WriteStartObject();
                    foreach (DictionaryEntry entry in table)
                    {
                        w.WritePropertyName(entry.Key.ToString());
                        Write(w, entry.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IList list:
                    w.WriteStartArray();
                    foreach (var item in list) Write(w, item);
                    w.WriteEndArray();
                    break;
                case float f: WriteFraction(w, f.ToString("R", CultureInfo.InvariantCulture)); break;
                case double d: WriteFraction(w, d.ToString("R", CultureInfo.InvariantCulture)); break;
                case decimal m: WriteFraction(w, ((double)m).ToString("R", CultureInfo.InvariantCulture)); break;
                case ulong u: w.WriteNumberValue(u); break;
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _:
                    w.WriteNumberValue(Convert.ToInt64(value)); break;
                default: w.WriteStringValue(value.ToString()); break;
            }
        }

        /// <summary>
        /// MiniJSON writes a whole float such as 2f as 2, which then reads back as a long; here the
        /// ".0" is added, so 2f is written as 2.0 and reads back as a double.
        /// </summary>
        static void WriteFraction(Utf8JsonWriter w, string number)
        {
            w.WriteRawValue(number.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? number + ".0" : number);
        }
    }
}
