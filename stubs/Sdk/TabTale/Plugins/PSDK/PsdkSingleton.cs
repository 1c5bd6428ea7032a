// Stand-in for the PSDK (TabTale.Plugins.PSDK): the singleton base of its scene objects.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Instance makes the component on its own GameObject, kept across scene loads, the first time
    /// it is asked for (and again if that object was destroyed).
    /// </summary>
    public class PsdkSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject holder = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(holder);
                    instance = holder.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
