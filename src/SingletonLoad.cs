using UnityEngine;

/// <summary>
/// Singleton that can be loaded: Instance returns the registered instance, else one in the scene,
/// else a copy of the Resources prefab named after the type, else null. The registered instance
/// is kept across scene loads and gets Init once; later copies destroy themselves.
/// </summary>
public abstract class SingletonLoad<T> : MonoBehaviour where T : SingletonLoad<T>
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
                T prefab = Resources.Load<T>(typeof(T).Name);
                // The copy registers itself in its Awake.
                if (prefab != null)
                    Instantiate(prefab);
            }
            return instance;
        }
    }

    public virtual void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = (T)this;
        DontDestroyOnLoad(gameObject);
        Init();
    }

    public abstract void Init();
}
