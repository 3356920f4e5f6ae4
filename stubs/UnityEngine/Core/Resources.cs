// Stand-in for the Unity engine: Resources, over every Resources folder under Assets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static List<string> s_Roots;
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        /// <summary>
        /// This stub finds only prefabs, WAV clips and PNG textures. Unity's Resources also loads
        /// other asset types, such as materials, text assets and other image or audio formats.
        /// </summary>
        static readonly string[] s_Extensions = { ".prefab", ".wav", ".png" };

        static List<string> Roots()
        {
            if (s_Roots == null)
            {
                s_Roots = new List<string>();
                if (Directory.Exists(Application.dataPath))
                {
                    foreach (string dir in Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories))
                    {
                        s_Roots.Add(dir);
                    }
                    s_Roots.Sort(StringComparer.Ordinal);
                }
            }
            return s_Roots;
        }

        static string Clean(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        /// <summary>The asset in that file, loaded once and shared, as Unity does.</summary>
        static Object LoadFile(string file)
        {
            Object asset;
            if (s_Loaded.TryGetValue(file, out asset))
            {
                return asset;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file))
            {
                case ".prefab":
                    asset = PrefabLoader.Load(File.ReadAllText(file), name);
                    break;
                case ".wav":
                    asset = AudioClip.FromWav(File.ReadAllBytes(file), name);
                    break;
                case ".png":
                    asset = Texture2D.FromPng(File.ReadAllBytes(file), name);
                    break;
            }
            s_Loaded[file] = asset;
            return asset;
        }

        /// <summary>Gives the asset as the asked type: a prefab's root or its component, a sprite of a texture.</summary>
        static Object As(Object asset, Type type)
        {
            if (asset == null || type == null || type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject go = asset as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            Texture2D tex = asset as Texture2D;
            if (tex != null && type == typeof(Sprite))
            {
                return tex.AsSprite();
            }
            return null;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string rel = Clean(path);
            foreach (string root in Roots())
            {
                foreach (string ext in s_Extensions)
                {
                    string file = Path.Combine(root, rel + ext);
                    if (File.Exists(file))
                    {
                        Object found = As(LoadFile(file), systemTypeInstance);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>Every asset of the type in that folder and its subfolders.</summary>
        static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> found = new List<Object>();
            string rel = Clean(path);
            foreach (string root in Roots())
            {
                string dir = rel.Length == 0 ? root : Path.Combine(root, rel);
                if (!Directory.Exists(dir))
                {
                    continue;
                }
                List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (Array.IndexOf(s_Extensions, Path.GetExtension(file)) >= 0)
                    {
                        Object asset = As(LoadFile(file), systemTypeInstance);
                        if (asset != null)
                        {
                            found.Add(asset);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] typed = new T[all.Length];
            for (int i = 0; i < all.Length; i++)
            {
                typed[i] = (T)all[i];
            }
            return typed;
        }

        internal static void Reset()
        {
            s_Roots = null;
            s_Loaded.Clear();
        }
    }
}
