// Stand-in for the Unity engine: TextMesh, text shown in the 3D scene (Host.ScreenText reads it).
namespace UnityEngine
{
    public class TextMesh : Component
    {
        string m_Text = "";
        float m_CharacterSize = 1f;
        int m_FontSize;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public float characterSize
        {
            get { return m_CharacterSize; }
            set { m_CharacterSize = value; }
        }

        /// <summary>0 uses the font's own size.</summary>
        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }
    }
}
