// Stand-in for the Unity engine: Camera, with its projection, screen mapping and per-frame rendering (no pixels).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
        Depth = 3
    }

    public class Camera : Behaviour
    {
        float m_FieldOfView = 60f;
        float m_Aspect;
        bool m_AspectSet;
        float m_NearClipPlane = 0.3f;
        float m_FarClipPlane = 1000f;
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        float m_Depth;
        CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        int m_CullingMask = -1;
        // Unity's default clear colour for a new camera.
        Color m_BackgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0.019607844f);
        RenderTexture m_TargetTexture;
        bool m_AllowHDR = true;

        // Command buffers are attached from code at run time; Instantiate does not copy them.
        [NonSerialized]
        Dictionary<CameraEvent, List<CommandBuffer>> m_CommandBuffers = new Dictionary<CameraEvent, List<CommandBuffer>>();
        /// <summary>How many times this camera rendered (each frame and each Render call).</summary>
        [NonSerialized]
        internal int m_RenderCount;

        /// <summary>The clear colour of the last camera that rendered to the screen (ReadPixels with no active texture).</summary>
        internal static Color s_ScreenColor = Color.black;

        public float fieldOfView
        {
            get { return m_FieldOfView; }
            set { m_FieldOfView = value; }
        }

        /// <summary>Width over height: the target texture's or the screen's until a script sets it.</summary>
        public float aspect
        {
            get
            {
                if (m_AspectSet)
                {
                    return m_Aspect;
                }
                if (!IsNull(m_TargetTexture) && m_TargetTexture.height > 0)
                {
                    return (float)m_TargetTexture.width / m_TargetTexture.height;
                }
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
            set
            {
                m_Aspect = value;
                m_AspectSet = true;
            }
        }

        public float nearClipPlane
        {
            get { return m_NearClipPlane; }
            set { m_NearClipPlane = value; }
        }

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        /// <summary>The viewport in normalized coordinates (0..1) of the screen or the target texture.</summary>
        public Rect rect
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        public float depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }

        public CameraClearFlags clearFlags
        {
            get { return m_ClearFlags; }
            set { m_ClearFlags = value; }
        }

        public int cullingMask
        {
            get { return m_CullingMask; }
            set { m_CullingMask = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_TargetTexture; }
            set { m_TargetTexture = value; }
        }

        public bool allowHDR
        {
            get { return m_AllowHDR; }
            set { m_AllowHDR = value; }
        }

        /// <summary>OpenGL-style perspective from the field of view, aspect and clip planes.</summary>
        public Matrix4x4 projectionMatrix
        {
            get { return Matrix4x4.Perspective(m_FieldOfView, aspect, m_NearClipPlane, m_FarClipPlane); }
        }

        /// <summary>World to camera space; camera space looks down -z (OpenGL convention), as in Unity.</summary>
        Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; }
        }

        // The size of what the viewport covers: the target texture if any, else the screen.
        int TargetWidth
        {
            get { return IsNull(m_TargetTexture) ? Screen.width : m_TargetTexture.width; }
        }

        int TargetHeight
        {
            get { return IsNull(m_TargetTexture) ? Screen.height : m_TargetTexture.height; }
        }

        /// <summary>The viewport in pixels; the normalized rect is clipped to 0..1 first.</summary>
        Rect PixelRect
        {
            get
            {
                float xMin = Mathf.Clamp01(m_Rect.xMin), yMin = Mathf.Clamp01(m_Rect.yMin);
                float xMax = Mathf.Clamp01(m_Rect.xMax), yMax = Mathf.Clamp01(m_Rect.yMax);
                int w = TargetWidth, h = TargetHeight;
                return new Rect(xMin * w, yMin * h, Mathf.Max(0f, xMax - xMin) * w, Mathf.Max(0f, yMax - yMin) * h);
            }
        }

        /// <summary>
        /// Pixel coordinates in this camera's viewport (origin bottom left); z is the distance in
        /// front of the camera along its view axis, in world units.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
            Rect pr = PixelRect;
            float x = pr.x + (clip.x / clip.w + 1f) * 0.5f * pr.width;
            float y = pr.y + (clip.y / clip.w + 1f) * 0.5f * pr.height;
            return new Vector3(x, y, -view.z);
        }

        public void AddCommandBuffer(CameraEvent evt, CommandBuffer buffer)
        {
            List<CommandBuffer> list;
            if (!m_CommandBuffers.TryGetValue(evt, out list))
            {
                list = new List<CommandBuffer>();
                m_CommandBuffers[evt] = list;
            }
            list.Add(buffer);
        }

        public void RemoveCommandBuffers(CameraEvent evt)
        {
            m_CommandBuffers.Remove(evt);
        }

        CommandBuffer[] GetCommandBuffers(CameraEvent evt)
        {
            List<CommandBuffer> list;
            return m_CommandBuffers.TryGetValue(evt, out list) ? list.ToArray() : new CommandBuffer[0];
        }

        /// <summary>Renders this camera now, whether or not it is enabled (the screenshot's call).</summary>
        public void Render()
        {
            RenderOnce();
        }

        /// <summary>
        /// One render: OnPreRender on the scripts on this object, then the drawing (the command
        /// buffers run at their events and the target is cleared to the camera's colour), then
        /// OnPostRender.
        /// </summary>
        void RenderOnce()
        {
            SendToScripts("OnPreRender");
            foreach (CameraEvent evt in new[] { CameraEvent.BeforeSkybox, CameraEvent.AfterSkybox })
            {
                foreach (CommandBuffer cb in GetCommandBuffers(evt))
                {
                    cb.Execute();
                }
            }
            m_RenderCount++;
            // Depth-only keeps what the target already shows.
            bool clearsColor = m_ClearFlags == CameraClearFlags.SolidColor || m_ClearFlags == CameraClearFlags.Skybox;
            if (!IsNull(m_TargetTexture))
            {
                if (!m_TargetTexture.IsCreated())
                {
                    m_TargetTexture.Create();
                }
                m_TargetTexture.m_RenderCount++;
                if (clearsColor)
                {
                    m_TargetTexture.m_FillColor = m_BackgroundColor;
                }
            }
            else if (clearsColor)
            {
                s_ScreenColor = m_BackgroundColor;
            }
            SendToScripts("OnPostRender");
        }

        void SendToScripts(string message)
        {
            if (IsNull(this))
            {
                return;
            }
            foreach (Component c in gameObject.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (!IsNull(mb) && mb.enabled && mb.m_Awoken)
                {
                    Messages.Send(mb, message, null);
                }
            }
        }

        /// <summary>Each frame: every enabled camera on an active object renders, lowest depth first (stable).</summary>
        internal static void RenderAll()
        {
            List<Camera> cameras = Engine.Live<Camera>().Where(c => c.enabled).OrderBy(c => c.m_Depth).ToList();
            foreach (Camera c in cameras)
            {
                if (!IsNull(c) && c.enabled && c.gameObject.IsLive)
                {
                    c.RenderOnce();
                }
            }
        }
    }
}
