// Stand-in for the Unity engine: Renderer and its kinds (mesh, skinned mesh, line, trail, particles) and Mesh; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        // The shared materials; a renderer starts with one default material.
        Material[] m_Materials = { new Material("Default-Material") };
        // The copies that reading material/materials made for this renderer; a clone makes its own.
        [NonSerialized]
        List<Material> m_Instances = new List<Material>();

        /// <summary>Whether it draws; unlike a Behaviour it sends no messages when switched.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// The first material, as this renderer's own copy: the first read copies the shared
        /// material and uses the copy from then on, as Unity does.
        /// </summary>
        public Material material
        {
            get { return m_Materials.Length == 0 ? null : Own(0); }
            set { SetFirst(value); }
        }

        /// <summary>Every material as this renderer's own copy (a new array each read).</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    Own(i);
                }
                return (Material[])m_Materials.Clone();
            }
        }

        Material Own(int index)
        {
            Material shared = m_Materials[index];
            if (IsNull(shared))
            {
                return null;
            }
            if (!m_Instances.Contains(shared))
            {
                Material copy = new Material(shared);
                copy.name = shared.name + " (Instance)";
                m_Materials[index] = copy;
                m_Instances.Add(copy);
                return copy;
            }
            return shared;
        }

        void SetFirst(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[1];
            }
            m_Materials[0] = value;
        }

        /// <summary>The world-space box around a unit cube centred on the object, scaled and rotated with it.</summary>
        public Bounds bounds
        {
            get
            {
                Matrix4x4 m = transform.localToWorldMatrix;
                Bounds b = new Bounds(m.MultiplyPoint3x4(new Vector3(-0.5f, -0.5f, -0.5f)), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    b.Encapsulate(m.MultiplyPoint3x4(corner));
                }
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public void SetBlendShapeWeight(int index, float value)
        {
        }
    }

    public class LineRenderer : Renderer
    {
        // A new line has two points, as in Unity.
        Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
        Color m_StartColor = Color.white;
        Color m_EndColor = Color.white;

        /// <summary>Resizing keeps the existing points; new ones are at the origin.</summary>
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        /// <summary>The old name for setting positionCount.</summary>
        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.GetPosition index out of bounds!");
                return Vector3.zero;
            }
            return m_Positions[index];
        }

        /// <summary>The old call for the start and end widths.</summary>
        public void SetWidth(float start, float end)
        {
        }

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public Color endColor
        {
            get { return m_EndColor; }
            set { m_EndColor = value; }
        }
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    /// <summary>A mesh asset; only its bounds are kept.</summary>
    public sealed class Mesh : Object
    {
        Bounds m_Bounds;

        public Bounds bounds
        {
            get { return m_Bounds; }
        }
    }
}
