/*
 * Implements IInitializable with an Initialize that only logs, while Exists reports whether the
 * static Instance is set.
 */
using UnityEngine;
using static UnityEngine.SceneManagement.SceneManager;

namespace CoinRush.Components.LevelComponents
{
    public class BackButtonManager : MonoBehaviour, IInitializable
    {
        public static BackButtonManager Instance { get; private set; }

        public static bool Exists => Instance != null;

        public void Initialize()
        {
            Debug.Log("BackButtonManager::Initializing");
        }
    }
}
