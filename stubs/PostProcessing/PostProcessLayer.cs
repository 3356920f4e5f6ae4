// Stand-in for Unity's post-processing stack (PostProcessLayer, PostProcessResources): a plain
// component that keeps its settings; no image effects are drawn.
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    public sealed class PostProcessResources : ScriptableObject
    {
    }

    public sealed class PostProcessLayer : MonoBehaviour
    {
        public Transform volumeTrigger;
        public LayerMask volumeLayer;
        private PostProcessResources m_Resources;
        private bool m_IsInitialized;

        public bool isInitialized
        {
            get { return m_IsInitialized; }
        }

        public void Init(PostProcessResources resources)
        {
            m_Resources = resources;
            m_IsInitialized = true;
        }
    }
}
