using UnityEngine;

/// <summary>
/// Singleton that is made on demand: Instance returns the registered instance, else one in the
/// scene, else a new GameObject named after the type carrying it.
/// </summary>
public abstract class SingletonCreate<T> : MonoBehaviour where T : SingletonCreate<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<T>();
            if (instance == null)
            {
                var owner = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(owner);
                instance = owner.AddComponent<T>();
            }
            return instance;
        }
    }

    /// <summary>
    /// The first instance to wake is registered. A later one is left alone rather than destroyed,
    /// because it may share its GameObject with other components (PSDKWrapper adds a NetworkCheck
    /// to its own object).
    /// </summary>
    protected virtual void Awake()
    {
        if (instance == null)
            instance = (T)this;
    }
}
