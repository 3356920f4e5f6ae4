// Stand-in for the Unity engine: Animator, its named parameters (no animation is played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Parameters are run-time state; an instantiated copy starts from none set.
        [NonSerialized]
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            m_Floats[name] = value;
        }

        /// <summary>0 for a parameter never set.</summary>
        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }
    }
}
