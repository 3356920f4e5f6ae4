// Stand-in for the Unity engine: EventSystem (takes the host's clicks on UI Buttons) and the input modules.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Enabled EventSystems, the first one is current (as in Unity, where a second one only warns).
        static readonly List<EventSystem> s_Enabled = new List<EventSystem>();

        // Host.Click: the name of the object whose Button the user clicks in the next frame, and
        // whether a Button took it.
        internal static string s_PendingClick;
        internal static int s_PendingIndex = 1;
        internal static bool s_ClickHandled;

        public static EventSystem current
        {
            get
            {
                s_Enabled.RemoveAll(e => Object.IsNull(e));
                return s_Enabled.Count > 0 ? s_Enabled[0] : null;
            }
        }

        protected virtual void OnEnable()
        {
            s_Enabled.Remove(this);
            s_Enabled.Add(this);
        }

        protected virtual void OnDisable()
        {
            s_Enabled.Remove(this);
        }

        /// <summary>
        /// The click the host made reaches the n-th (1 the first) enabled, interactable Button on
        /// an active object of that name.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this || s_PendingClick == null)
            {
                return;
            }
            string name = s_PendingClick;
            s_PendingClick = null;
            int n = s_PendingIndex;
            foreach (Button button in new List<Button>(Engine.Live<Button>()))
            {
                if (button.gameObject.name == name && button.IsClickable() && --n == 0)
                {
                    s_ClickHandled = true;
                    button.Press();
                    return;
                }
            }
        }
    }

    /// <summary>The input module the scene pairs with its EventSystem; the clicks come through the EventSystem here.</summary>
    public class StandaloneInputModule : UIBehaviour
    {
    }
}
