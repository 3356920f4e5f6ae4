// Stand-in for the Unity engine: Shader, with its global keywords and global arrays (no shader code runs).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly HashSet<string> s_Keywords = new HashSet<string>();
        static readonly Dictionary<string, Matrix4x4[]> s_MatrixArrays = new Dictionary<string, Matrix4x4[]>();

        internal Shader(string name)
        {
            this.name = name;
        }

        public static void EnableKeyword(string keyword)
        {
            s_Keywords.Add(keyword);
        }

        public static void DisableKeyword(string keyword)
        {
            s_Keywords.Remove(keyword);
        }

        public static bool IsKeywordEnabled(string keyword)
        {
            return s_Keywords.Contains(keyword);
        }

        /// <summary>The values are copied, as Unity uploads them.</summary>
        public static void SetGlobalMatrixArray(string name, Matrix4x4[] values)
        {
            s_MatrixArrays[name] = (Matrix4x4[])values.Clone();
        }

        public static void SetGlobalVectorArray(string name, Vector4[] values)
        {
        }

        /// <summary>A copy of the array last set under that name, or null if none was set.</summary>
        public static Matrix4x4[] GetGlobalMatrixArray(string name)
        {
            Matrix4x4[] values;
            return s_MatrixArrays.TryGetValue(name, out values) ? (Matrix4x4[])values.Clone() : null;
        }

        /// <summary>
        /// Host.Reset calls this: it drops the rendering state, the keywords and globals, the active
        /// render texture and the screen's colour.
        /// </summary>
        internal static void Reset()
        {
            s_Keywords.Clear();
            s_MatrixArrays.Clear();
            RenderTexture.s_Active = null;
            Camera.s_ScreenColor = Color.black;
        }
    }
}
