// Stand-in for the Unity engine: Collider, BoxCollider, SphereCollider (shapes in the object's space) and Collider2D.
using System;

namespace UnityEngine
{
    /// <summary>A 3D collider; like Unity's, it is a Component with an enabled switch of its own.</summary>
    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
        }

        /// <summary>The collider's solid in world space, as the transform places it now.</summary>
        internal virtual WorldShape GetWorldShape()
        {
            return WorldShape.Sphere(transform.position, 0f);
        }
    }

    /// <summary>An oriented box: center and size in the object's space, scaled and rotated by the transform.</summary>
    public class BoxCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        Vector3 m_Size = Vector3.one;

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override WorldShape GetWorldShape()
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            Vector3 half = new Vector3(Math.Abs(m_Size.x * s.x), Math.Abs(m_Size.y * s.y), Math.Abs(m_Size.z * s.z)) * 0.5f;
            return WorldShape.Box(t.TransformPoint(m_Center), r * Vector3.right, r * Vector3.up, r * Vector3.forward, half);
        }
    }

    /// <summary>A sphere: center in the object's space, radius scaled by the largest axis of the lossy scale.</summary>
    public class SphereCollider : Collider
    {
        Vector3 m_Center = Vector3.zero;
        float m_Radius = 0.5f;

        internal override WorldShape GetWorldShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return WorldShape.Sphere(t.TransformPoint(m_Center), Math.Abs(m_Radius) * scale);
        }
    }

    /// <summary>A 2D collider: only its enabled switch is read here (no 2D physics).</summary>
    public class Collider2D : Behaviour
    {
    }
}
