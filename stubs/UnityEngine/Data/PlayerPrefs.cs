// Stand-in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Each key holds one int, float or string. The file (PlayerPrefs.json) is read on first use
    /// and written on every change, so the values outlast a run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values()
        {
            if (s_Values == null)
            {
                s_Values = new Dictionary<string, object>();
                string file = FilePath;
                if (File.Exists(file))
                {
                    try
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                        {
                            Read(doc.RootElement, "int");
                            Read(doc.RootElement, "float");
                            Read(doc.RootElement, "string");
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

        static void Read(JsonElement root, string kind)
        {
            JsonElement section;
            if (!root.TryGetProperty(kind, out section) || section.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (JsonProperty p in section.EnumerateObject())
            {
                switch (kind)
                {
                    case "int": s_Values[p.Name] = p.Value.GetInt32(); break;
                    case "float": s_Values[p.Name] = p.Value.GetSingle(); break;
                    default: s_Values[p.Name] = p.Value.GetString(); break;
                }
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
                    foreach (string kind in new[] { "int", "float", "string" })
                    {
                        w.WriteStartObject(kind);
                        foreach (KeyValuePair<string, object> kv in s_Values)
                        {
                            if (kv.Value is int && kind == "int")
                            {
                                w.WriteNumber(kv.Key, (int)kv.Value);
                            }
                            else if (kv.Value is float && kind == "float")
                            {
                                w.WriteNumber(kv.Key, (float)kv.Value);
                            }
                            else if (kv.Value is string && kind == "string")
                            {
                                w.WriteString(kv.Key, (string)kv.Value);
                            }
                        }
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllBytes(file, stream.ToArray());
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return key != null && Values().TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
            }
        }

        static void Set(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            lock (s_Lock)
            {
                Values()[key] = value;
                Write();
            }
        }

        public static int GetInt(string key)
        {
            return Get(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static float GetFloat(string key)
        {
            return Get(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key)
        {
            return Get(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static bool HasKey(string key)
        {
            lock (s_Lock)
            {
                return key != null && Values().ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_Lock)
            {
                if (key != null && Values().Remove(key))
                {
                    Write();
                }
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

        /// <summary>Every change is already on disk.</summary>
        public static void Save()
        {
            lock (s_Lock)
            {
                Values();
                Write();
            }
        }

        /// <summary>Forgets the values in memory; the next use reads the file again.</summary>
        internal static void Reset()
        {
            lock (s_Lock)
            {
                s_Values = null;
            }
        }
    }
}
