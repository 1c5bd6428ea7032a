// Stand-in for the Unity engine: the host entry that plays the engine's part (start, frames, input, clicks).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Plays the engine's part for a test or host program. Start resets the engine and loads scene
    /// 0, Frame runs one frame's messages in Unity's order, and the pointer, key, pause and click
    /// calls feed input and UI events in.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 0.02f;

        public static bool QuitRequested { get; set; }

        public static bool InternetReachable { get; set; } = true;

        // Resets the engine (PlayerPrefs stay), runs the game's [RuntimeInitializeOnLoadMethod]s, loads scene 0.
        public static void Start(params Assembly[] game)
        {
            Reset();
            IEnumerable<MethodInfo> methods = game
                .SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                .OrderBy(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType == RuntimeInitializeLoadType.AfterSceneLoad ? 1 : 0);
            foreach (MethodInfo m in methods.ToList())
            {
                Messages.Call(null, m);
            }
            SceneManager.LoadScene(0);
        }

        // The app ends as on a phone: PlayerPrefs are written, and the next Start reads them as a new launch.
        public static void Quit()
        {
            PlayerPrefs.Save();
            PlayerPrefs.Forget();
        }

        // Everything back to nothing, PlayerPrefs and registered scenes included (for tests).
        public static void ResetAll()
        {
            Reset();
            SceneManager.Clear(true);
            PlayerPrefs.DeleteAll();
            InternetReachable = true;
        }

        private static void Reset()
        {
            Engine.DestroyAll();
            Engine.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Physics.Clear();
            SceneManager.Clear(false);
            Input.Clear();
            Time.Reset();
            global::LeanTween.Clear();
            QuitRequested = false;
        }

        public static void Frame()
        {
            SceneManager.inFrame = true;
            try
            {
                Time.Advance();
                Engine.RunPendingStarts();
                if (Time.timeScale > 0f)
                {
                    // Exactly one fixed step runs per frame, unlike Unity, which runs as many as
                    // the elapsed time calls for, possibly none.
                    Time.inFixedStep = true;
                    Engine.SendToAll(m => m.FixedUpdate);
                    Physics.Step(Time.fixedDeltaTime);
                    Time.inFixedStep = false;
                    Engine.RunPendingStarts();
                }
                Engine.SendToAll(m => m.Update);
                Coroutines.ResumeFrame();
                Invokes.Run();
                Engine.SendToAll(m => m.LateUpdate);
                global::LeanTween.Tick(Time.deltaTime);
                Coroutines.ResumeEndOfFrame();
                Engine.ProcessDestroys();
                SceneManager.EndFrame();
                Input.EndFrame();
            }
            finally
            {
                Time.inFixedStep = false;
                SceneManager.inFrame = false;
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                if (done())
                {
                    return true;
                }
                Frame();
            }
            return done();
        }

        public static void Seed(int seed)
        {
            Random.InitState(seed);
        }

        public static void PointerDown(Vector2 screenPos)
        {
            Input.mousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
            Input.mouseDown = true;
            Input.mouseHeld = true;
        }

        public static void PointerMove(Vector2 screenPos)
        {
            Input.mousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
        }

        public static void PointerUp()
        {
            Input.mouseHeld = false;
            Input.mouseUp = true;
        }

        public static void KeyDown(KeyCode key)
        {
            Input.keysDown.Add(key);
        }

        // Sends OnApplicationPause(paused) to every active and enabled behaviour.
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
            {
                if (!mb.destroyed && mb.onEnabled)
                {
                    Messages.Call(mb, mb.messages.OnApplicationPause, paused);
                }
            }
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            return Engine.objects.Where(g => !g.destroyed && g.tr.parentTransform == null).ToList();
        }

        // The EventSystem's part: the first active, unblocked object of that name gets the pointer press.
        public static bool Click(string objectName)
        {
            GameObject target = null;
            foreach (GameObject root in SceneObjects())
            {
                // The target is found by name, not by a raycast at the pointer, and Button and
                // Toggle react to this single call, where Unity needs a press and a release on the
                // same object.
                target = Engine.Subtree(root).FirstOrDefault(g => g.name == objectName && g.activeInHierarchy && !Blocked(g));
                if (target != null)
                {
                    break;
                }
            }
            if (target == null)
            {
                return false;
            }
            bool clicked = false;
            foreach (IPointerDownHandler handler in target.GetComponents<IPointerDownHandler>())
            {
                if (!(handler is Behaviour b) || b.enabled)
                {
                    handler.OnPointerDown(new PointerEventData(EventSystem.current));
                    clicked = true;
                }
            }
            Button button = target.GetComponent<Button>();
            if (button != null && button.interactable && button.enabled)
            {
                // As the event system does, an exception in a listener is logged, not thrown.
                try
                {
                    button.onClick.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                clicked = true;
            }
            Toggle toggle = target.GetComponent<Toggle>();
            if (toggle != null && toggle.interactable && toggle.enabled)
            {
                toggle.isOn = !toggle.isOn;
                clicked = true;
            }
            return clicked;
        }

        private static bool Blocked(GameObject g)
        {
            for (Transform t = g.tr; t != null; t = t.parentTransform)
            {
                CanvasGroup group = t.go.GetComponent<CanvasGroup>();
                // Only interactable is checked; blocksRaycasts and ignoreParentGroups, which Unity
                // also applies, are not consulted here.
                if (group != null && !group.interactable)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
