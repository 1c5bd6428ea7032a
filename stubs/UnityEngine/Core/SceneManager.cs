// Stand-in for the Unity engine: SceneManager. Scenes are build actions registered by the game's start;
// loading one destroys what is not DontDestroyOnLoad and runs the build like scene deserialisation.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        private static readonly List<KeyValuePair<AsyncOperation, int>> loading = new List<KeyValuePair<AsyncOperation, int>>();
        private static int pendingLoad = -1;

        internal static bool inFrame;

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
        }

        // Inside a frame the load completes at the end of the frame, as in Unity; outside, at once.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!Known(sceneBuildIndex))
            {
                return;
            }
            if (inFrame)
            {
                pendingLoad = sceneBuildIndex;
            }
            else
            {
                LoadNow(sceneBuildIndex);
            }
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!Known(sceneBuildIndex))
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            loading.Add(new KeyValuePair<AsyncOperation, int>(op, sceneBuildIndex));
            return op;
        }

        private static bool Known(int index)
        {
            if (scenes.ContainsKey(index))
            {
                return true;
            }
            Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        internal static void Clear(bool forgetScenes)
        {
            loading.Clear();
            pendingLoad = -1;
            inFrame = false;
            if (forgetScenes)
            {
                scenes.Clear();
            }
        }

        // End of a frame: async loads move towards 0.9, then complete once activation is allowed.
        internal static void EndFrame()
        {
            foreach (KeyValuePair<AsyncOperation, int> entry in loading.ToArray())
            {
                AsyncOperation op = entry.Key;
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation && !op.activating)
                {
                    // The frame that allows activation is still drawn; the scene switches on the next one.
                    op.activating = true;
                }
                else if (op.allowSceneActivation)
                {
                    loading.Remove(entry);
                    LoadNow(entry.Value);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pendingLoad >= 0)
            {
                int index = pendingLoad;
                pendingLoad = -1;
                LoadNow(index);
            }
        }

        private static void LoadNow(int index)
        {
            Engine.DestroySceneObjects();
            Engine.building++;
            try
            {
                scenes[index].Value();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Engine.building--;
            }
            Engine.ActivateAll();
        }
    }
}
