// Stand-in for OnePF.JSON, the JSON helper of the OpenIAB plugin. Parsing is handed on to System.Text.Json;
// objects become JSON, arrays object[], strings string, numbers double, true/false bool.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace OnePF
{
    public class JSON
    {
        public Dictionary<string, object> fields = new Dictionary<string, object>();

        public JSON() { }

        public JSON(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(text)) Read(doc.RootElement);
            }
            catch (JsonException)
            {
                fields.Clear(); // not JSON (an error page, say): no fields, so every key gives its default
            }
        }

        JSON(JsonElement element) { Read(element); }

        void Read(JsonElement element)
        {
            if (element.ValueKind != JsonValueKind.Object) return;
            foreach (JsonProperty p in element.EnumerateObject()) fields[p.Name] = Value(p.Value);
        }

        static object Value(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return new JSON(e);
                case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToArray();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        object Get(string key)
        {
            object v;
            fields.TryGetValue(key, out v);
            return v;
        }

        public string ToString(string key) { return (string)As(Get(key), typeof(string)); }
        public int ToInt(string key) { return (int)As(Get(key), typeof(int)); }
        public float ToFloat(string key) { return (float)As(Get(key), typeof(float)); }
        public bool ToBoolean(string key) { return (bool)As(Get(key), typeof(bool)); }
        public JSON ToJSON(string key) { return (JSON)As(Get(key), typeof(JSON)); }

        public T[] ToArray<T>(string key)
        {
            object[] items = Get(key) as object[] ?? new object[0];
            return items.Select(i => (T)As(i, typeof(T))).ToArray();
        }

        public override string ToString() { return JsonSerializer.Serialize(Plain(this)); }

        // Numbers given as numbers or as strings both convert; a missing value gives the type's default.
        static object As(object v, Type type)
        {
            if (type == typeof(JSON)) return v as JSON ?? new JSON(v as string);
            if (type == typeof(string)) return v == null ? "" : v as string ?? JsonSerializer.Serialize(Plain(v));
            double n = 0;
            if (v is double) n = (double)v;
            else if (v is bool) n = (bool)v ? 1 : 0;
            else if (v is string) double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out n);
            bool b;
            if (type == typeof(bool)) return bool.TryParse(v as string, out b) ? b : n != 0;
            return Convert.ChangeType(type == typeof(int) || type == typeof(long) ? Math.Truncate(n) : n, type, CultureInfo.InvariantCulture);
        }

        static object Plain(object v)
        {
            JSON json = v as JSON;
            if (json != null) return json.fields.ToDictionary(p => p.Key, p => Plain(p.Value));
            object[] items = v as object[];
            return items != null ? items.Select(Plain).ToArray() : v;
        }
    }
}
