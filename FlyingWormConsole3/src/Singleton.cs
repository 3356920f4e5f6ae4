/*
 * Lazily resolves one instance of a MonoBehaviour subclass T on first access to Instance. It first
 * looks for an existing scene object, otherwise creates a new GameObject named after T, then runs
 * OnInstance once per resolution. The managers in this project, such as BGSoundManager and
 * BGUIManager, are reached through it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Singleton<T> : MonoBehaviour where T : Singleton<T> {

    private static T _Instance;
    public static T Instance
    {
        get
        {
            // Unity's null check is also true for destroyed objects, so a destroyed instance is
            // looked up or recreated on the next access.
            if (Singleton<T>._Instance == null)
            {
                Singleton<T>._Instance = (T)FindObjectOfType(typeof(T));
                if (Singleton<T>._Instance == null)
                {
                    Singleton<T>._Instance = new GameObject(typeof(T).Name).AddComponent<T>(); 
                }
                Singleton<T>._Instance.OnInstance();
            }
            return Singleton<T>._Instance;
        }
    }

    /// <summary>
    /// Hook for subclasses, called once right after the instance is found or created.
    /// </summary>
    public virtual void OnInstance()
    { }
}
