/*
 * Lazily resolves one instance of a MonoBehaviour subclass T on first access to Instance. It first
 * looks for an existing scene object, otherwise creates a new GameObject named after T, then runs
 * OnInstance once per resolution. It behaves the same as Singleton<T>.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MoSingleton<T> : MonoBehaviour where T : MoSingleton<T> {

    private static T _Instance;
    public static T Instance
    {
        get
        {
            // Unity's null check is also true for destroyed objects, so a destroyed instance is
            // looked up or recreated on the next access.
            if (MoSingleton<T>._Instance == null)
            {
                MoSingleton<T>._Instance = (T)FindObjectOfType(typeof(T));
                if (MoSingleton<T>._Instance == null)
                {
                    MoSingleton<T>._Instance = new GameObject(typeof(T).Name).AddComponent<T>(); 
                }
                MoSingleton<T>._Instance.OnInstance();
            }
            return MoSingleton<T>._Instance;
        }
    }

    /// <summary>
    /// Hook for subclasses, called once right after the instance is found or created.
    /// </summary>
    public virtual void OnInstance()
    { }
}
