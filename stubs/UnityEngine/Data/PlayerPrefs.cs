// Stand-in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Each key holds one int. The file (PlayerPrefs.json) is read on first use and written on
    /// every change, so the values outlast a run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        /// <summary>
        /// Only int values are kept; Unity's PlayerPrefs also stores floats and strings.
        /// </summary>
        static Dictionary<string, int> s_Values;

        static string FilePath
        {
            // Unity keeps PlayerPrefs in platform storage, such as the Windows registry or Android
            // SharedPreferences, not a file under persistentDataPath.
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, int> Values()
        {
            if (s_Values == null)
            {
                s_Values = new Dictionary<string, int>();
                string file = FilePath;
                if (File.Exists(file))
                {
                    try
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                        {
                            Read(doc.RootElement);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message);
                    }
                }
            }
            return s_Values;
        }

        static void Read(JsonElement root)
        {
            JsonElement section;
            if (!root.TryGetProperty("int", out section) || section.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (JsonProperty p in section.EnumerateObject())
            {
                s_Values[p.Name] = p.Value.GetInt32();
            }
        }

        static void Write()
        {
            string file = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    w.WriteStartObject("int");
                    foreach (KeyValuePair<string, int> kv in s_Values)
                    {
                        w.WriteNumber(kv.Key, kv.Value);
                    }
                    w.WriteEndObject();
                    w.WriteEndObject();
                }
                File.WriteAllBytes(file, stream.ToArray());
            }
        }

        public static int GetInt(string key)
        {
            lock (s_Lock)
            {
                int v;
                return key != null && Values().TryGetValue(key, out v) ? v : 0;
            }
        }

        public static void SetInt(string key, int value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            lock (s_Lock)
            {
                Values()[key] = value;
                // Written to disk on every change; Unity keeps changes in memory until
                // PlayerPrefs.Save or quit.
                Write();
            }
        }

        public static void DeleteAll()
        {
            lock (s_Lock)
            {
                Values().Clear();
                Write();
            }
        }
    }
}
