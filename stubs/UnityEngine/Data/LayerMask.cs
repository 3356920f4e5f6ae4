// Stand-in for the Unity engine: LayerMask and the layer names (built-in ones plus the project's settings file).
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;

        static readonly object s_Lock = new object();
        static string[] s_Names;

        /// <summary>
        /// Read-only in this stub; Unity's LayerMask.value also has a setter.
        /// </summary>
        public int value
        {
            get { return m_Mask; }
        }

        /// <summary>
        /// Only int to LayerMask converts here; Unity also converts a LayerMask back to int
        /// implicitly.
        /// </summary>
        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>
        /// Unity's built-in layers, then the project's own from ProjectSettings/TagManager.json
        /// beside the program: {"layers":{"8":"Name",...}}.
        /// </summary>
        static string[] Names()
        {
            lock (s_Lock)
            {
                if (s_Names != null)
                {
                    return s_Names;
                }
                string[] names = new string[32];
                names[0] = "Default";
                names[1] = "TransparentFX";
                names[2] = "Ignore Raycast";
                names[4] = "Water";
                names[5] = "UI";
                // The project's layer names come from this JSON file beside the program, whereas
                // Unity takes them from the project's Tags and Layers settings.
                string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.json");
                if (File.Exists(file))
                {
                    try
                    {
                        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                        {
                            JsonElement layers;
                            if (doc.RootElement.TryGetProperty("layers", out layers))
                            {
                                foreach (JsonProperty p in layers.EnumerateObject())
                                {
                                    int layer;
                                    if (int.TryParse(p.Name, out layer) && layer >= 0 && layer < 32)
                                    {
                                        names[layer] = p.Value.GetString();
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("Cannot read the layer names in " + file + ": " + e.Message);
                    }
                }
                s_Names = names;
                return s_Names;
            }
        }

        /// <summary>The layer of that name, or -1.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            return Array.IndexOf(Names(), layerName);
        }

        /// <summary>The mask of the named layers; unknown names add nothing.</summary>
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException("layerNames");
            }
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
