// Stand-in for the Unity engine: the UnityEngine.SceneManagement namespace, which the scripts import without calling into it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
