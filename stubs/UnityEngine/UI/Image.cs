// Stand-in for the Unity engine: UI Image (its sprite and colour; no pixels are drawn).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField]
        Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>The sprite's texture, or Unity's white texture without a sprite.</summary>
        public Texture mainTexture
        {
            get { return m_Sprite == null ? Texture2D.whiteTexture : m_Sprite.texture; }
        }
    }
}
