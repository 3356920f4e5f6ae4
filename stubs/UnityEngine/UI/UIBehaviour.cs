// Stand-in for the Unity engine: UIBehaviour and Graphic, the bases of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    /// <summary>A UI element that is drawn; its tint is saved with it.</summary>
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        [SerializeField]
        Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
