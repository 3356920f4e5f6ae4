// Stand-in for the Unity engine: Selectable, Button and Slider, the UI controls.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : EventSystems.UIBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        /// <summary>Whether a click can reach it: enabled, interactable, on an active object.</summary>
        internal bool IsClickable()
        {
            return m_Interactable && isActiveAndEnabled;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        // Saved with the object: the persistent listeners from the prefab survive Instantiate,
        // remapped to the clone's components.
        [SerializeField]
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>The EventSystem's click: the listeners run when the button can take it.</summary>
        internal bool Press()
        {
            if (!IsClickable())
            {
                return false;
            }
            m_OnClick.Invoke();
            return true;
        }
    }

    public class Slider : Selectable
    {
        [SerializeField]
        float m_MinValue;

        [SerializeField]
        float m_MaxValue = 1f;

        [SerializeField]
        float m_Value;

        // Kept between minValue and maxValue, as Unity does.
        public float value
        {
            get { return m_Value; }
            set { m_Value = ClampValue(value); }
        }

        float ClampValue(float v)
        {
            return Mathf.Clamp(v, m_MinValue, m_MaxValue);
        }
    }
}
