// Stand-in for the Unity engine: Skybox, the camera component that holds a skybox material.
namespace UnityEngine
{
    public class Skybox : Behaviour
    {
        Material m_CustomSkybox;

        public Material material
        {
            get { return m_CustomSkybox; }
            set { m_CustomSkybox = value; }
        }
    }
}
