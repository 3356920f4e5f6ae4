// Stand-in for the Unity engine: CommandBuffer (recorded commands a camera runs at its events) and CameraEvent.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    /// <summary>Where in a camera's rendering its command buffers run (Unity's values).</summary>
    public enum CameraEvent
    {
        BeforeSkybox = 14,
        AfterSkybox = 15
    }

    public class CommandBuffer
    {
        /// <summary>The recorded global matrix arrays, in order: each a name and a copy of the array.</summary>
        internal readonly List<KeyValuePair<string, Matrix4x4[]>> m_MatrixArrays = new List<KeyValuePair<string, Matrix4x4[]>>();

        /// <summary>Records the call; it sets the shader global when a camera runs the buffer.</summary>
        public void SetGlobalMatrixArray(string propertyName, Matrix4x4[] values)
        {
            m_MatrixArrays.Add(new KeyValuePair<string, Matrix4x4[]>(propertyName, (Matrix4x4[])values.Clone()));
        }

        internal void Execute()
        {
            foreach (KeyValuePair<string, Matrix4x4[]> c in m_MatrixArrays)
            {
                Shader.SetGlobalMatrixArray(c.Key, c.Value);
            }
        }
    }
}
