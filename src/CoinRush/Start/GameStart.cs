using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CoinRush.Start
{
    /// <summary>
    /// The game's start: registers its two scenes by build index, as the build settings list them.
    /// Index 0 is the loading screen, which loads index 1, the game.
    /// </summary>
    public static class GameStart
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void RegisterScenes()
        {
            SceneManager.RegisterScene(0, "Loading", LoadingScene.Build);
            SceneManager.RegisterScene(1, "Game", GameScene.Build);
        }

        /// <summary>
        /// A new object with the given components, under parent (a root object when parent is null).
        /// </summary>
        internal static GameObject Child(Transform parent, string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }
    }
}
