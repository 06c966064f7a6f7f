// Stand-in for UnityEngine.PlayerPrefs (Unity engine), written for this project.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
namespace UnityEngine
{
    // Kept in memory; the host may load it from and save it to a JSON file.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { values[key] = value; }
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { values[key] = value; }

        // Host only: one JSON object; integers are ints, numbers with a fraction floats. A missing
        // file leaves no keys.
        public static void Load(string path)
        {
            values.Clear();
            if (!File.Exists(path)) return;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path));
            foreach (JsonProperty p in doc.RootElement.EnumerateObject())
            {
                JsonElement e = p.Value;
                if (e.ValueKind == JsonValueKind.String) values[p.Name] = e.GetString();
                else if (e.ValueKind == JsonValueKind.Number)
                {
                    string raw = e.GetRawText();
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt32(out int i)) values[p.Name] = i;
                    else values[p.Name] = e.GetSingle();
                }
            }
        }

        /// <summary>
        /// Unity's PlayerPrefs.Save takes no path and writes to the platform's own store. This one
        /// writes every key, sorted by ordinal name, to the given JSON file. Whole floats get ".0"
        /// added (3 becomes 3.0), so Load reads them back as floats and not ints.
        /// </summary>
        public static void Save(string path)
        {
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (var pair in values.OrderBy(p => p.Key, System.StringComparer.Ordinal))
                {
                    w.WritePropertyName(pair.Key);
                    if (pair.Value is int i) w.WriteNumberValue(i);
                    else if (pair.Value is float f)
                    {
                        string text = f.ToString("R", CultureInfo.InvariantCulture);
                        w.WriteRawValue(text.IndexOfAny(new[] { '.', 'E' }) < 0 ? text + ".0" : text);
                    }
                    else w.WriteStringValue((string)pair.Value);
                }
                w.WriteEndObject();
            }
            File.WriteAllText(path, Encoding.UTF8.GetString(stream.ToArray()));
        }
    }
}
