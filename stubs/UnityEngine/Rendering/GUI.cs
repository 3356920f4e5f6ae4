// Stand-in for the Unity engine: the immediate-mode GUI (GUI.Label records what OnGUI shows), GUIStyle and FontStyle.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        GUIStyleState m_Normal = new GUIStyleState();

        public GUIStyleState normal
        {
            get { return m_Normal; }
        }

        public FontStyle fontStyle = FontStyle.Normal;
    }

    public static class GUI
    {
        /// <summary>The labels of the latest OnGUI pass, in the order they were drawn.</summary>
        internal static readonly List<string> s_Labels = new List<string>();

        public static Color color = Color.white;

        public static void Label(Rect position, string text)
        {
            s_Labels.Add(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            s_Labels.Add(text);
        }

        /// <summary>The frame calls this right before OnGUI, so the labels are that frame's.</summary>
        internal static void BeginFrame()
        {
            s_Labels.Clear();
        }

        internal static void Reset()
        {
            s_Labels.Clear();
            color = Color.white;
        }
    }
}
