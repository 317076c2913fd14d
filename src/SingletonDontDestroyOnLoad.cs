using UnityEngine;

/// <summary>
/// Generic Singleton that doesn't get destroyed when a new scene is loaded.
/// </summary>
/// <typeparam name="T">The type to apply it on.</typeparam>
public class SingletonDontDestroyOnLoad<T> : MonoBehaviour where T : SingletonDontDestroyOnLoad<T>
{
    /// <summary>
    /// Stays null until the first instance runs Awake.
    /// </summary>
    static T instance;
    public static T Instance
    {
        get { return instance; }
        // no instantiate on get because it would lead to multiple instances
    }

    protected virtual void Awake()
    {
        // The first instance wins and persists. A later duplicate destroys its whole GameObject,
        // along with every other component on it.
        if (!instance)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }     
    }
}
