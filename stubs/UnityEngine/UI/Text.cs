// Stand-in for the Unity engine: UI Text (its string, size and colour; no glyphs are drawn).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField]
        string m_Text = "";

        [SerializeField]
        int m_FontSize = 14;

        // A null string is kept as "", as Unity does.
        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
        }
    }
}
