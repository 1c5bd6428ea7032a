using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CoinRush.Components;
using CoinRush.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CoinRush.Tests
{
    // The game as the example starts it: the game's own start through the engine stand-in, with the
    // game's log captured. Each test starts a new game; the old one is destroyed first.
    internal sealed class Game : IDisposable
    {
        private readonly StringWriter log = new StringWriter();
        private readonly TextWriter console = Console.Out;

        public Game(Action<Game> beforeStart = null)
        {
            Console.SetOut(log);
            Host.ResetAll();
            RestoreStatics();
            Host.Seed(7);
            beforeStart?.Invoke(this);
            Start();
        }

        // The tests keep PlayerPrefs in a file of their own, never the user's.
        [ModuleInitializer]
        internal static void KeepPrefsApart()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "CoinRush.Tests-" + Environment.ProcessId, "PlayerPrefs.json"));
        }

        private void Start()
        {
            Host.Start(typeof(Coin).Assembly);
            Assert.True(Host.RunUntil(() => RunManager.Instance != null && Logged("LevelCameraManager::Resetting Cameras"), 15f));
            Host.Run(0.5f);
        }

        // The app quits and is launched again, as a new process with the kept PlayerPrefs.
        public void Restart()
        {
            Host.Quit();
            RestoreStatics();
            Start();
        }

        public string Log => log.ToString();

        public bool Logged(string text)
        {
            return log.ToString().Contains(text);
        }

        public int Count(string text)
        {
            return Log.Split(text).Length - 1;
        }

        public void Tap(string name)
        {
            Assert.True(Host.Click(name), "nothing to tap named " + name);
            Host.Frame();
        }

        public bool RunUntilLogged(string text, float seconds)
        {
            return Host.RunUntil(() => Logged(text), seconds);
        }

        public static bool Active(string name)
        {
            return Host.SceneObjects().Any(root => Find(root.transform, name));
        }

        private static bool Find(Transform t, string name)
        {
            if (!t.gameObject.activeInHierarchy)
                return false;
            return t.name == name || t.Cast<Transform>().Any(child => Find(child, name));
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }

        // Statics outlive a game in one test process: the game's and the SDK stand-ins' static fields
        // are set back to what they held before the first game, as a new process would start. The
        // time server is another machine's and stays as it is.
        private static Dictionary<FieldInfo, object> statics;

        private static void RestoreStatics()
        {
            if (statics == null)
            {
                statics = new[] { typeof(Coin).Assembly, typeof(TabTale.Plugins.PSDK.PSDKMgr).Assembly }
                    .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters && t != typeof(Stubs.TimeServer))
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly)
                    .ToDictionary(f => f, f => f.GetValue(null));
            }
            foreach (var pair in statics)
                pair.Key.SetValue(null, pair.Value);
        }
    }

    // Steps and looks shared by the tests.
    internal static class Play
    {
        public static Coin Player => Coin.Instance;

        public static RunManager Run => RunManager.Instance;

        public static LevelLayoutManager Layout => Run.GetComponent<LevelLayoutManager>();

        public static Game New(int level = 0, int coins = 0)
        {
            return new Game(g =>
            {
                GamePrefs.SetCurrentLevel(level);
                GamePrefs.Currency.Set(coins);
            });
        }

        public static bool Until(Func<bool> done, float seconds) => Host.RunUntil(done, seconds);

        // Press mid-screen, drag dx pixels right and hold.
        public static void Steer(float dx)
        {
            Host.PointerDown(new Vector2(540f, 960f));
            Host.Frame();
            Host.PointerMove(new Vector2(540f + dx, 960f));
        }

        public static Game Started(int level = 0, int coins = 0)
        {
            var game = New(level, coins);
            game.Tap("StartRunMenu");
            return game;
        }

        public static float Z => Player.transform.position.z;

        public static bool Past(float z, float seconds) => Until(() => Z > z, seconds);

        public static bool Shows(string screen, float seconds) => Until(() => Game.Active(screen), seconds);

        public static bool Heard(string clip, float seconds = 5f)
        {
            var sources = SoundManager.Instance.GetComponents<AudioSource>();
            return Until(() => sources.Any(s => s.isPlaying && s.clip.name.StartsWith(clip)), seconds);
        }

        // The named object in the scene, an active one first; prefabs are not looked at.
        public static GameObject Find(string name)
        {
            var found = Host.SceneObjects().Where(r => r.name != "Prefabs").SelectMany(r => r.GetComponentsInChildren<Transform>(true))
                .Select(t => t.gameObject).Where(g => g.name == name).ToList();
            return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
        }

        // Off the track once past z, until the named screen or button shows.
        public static void FallOff(float z, string screen)
        {
            Past(z, 20f);
            Steer(100f);
            Assert.True(Shows(screen, 10f));
            Host.PointerUp();
        }

        // The lines come in this order in the log.
        public static bool Ordered(string log, params string[] lines)
        {
            int at = 0;
            foreach (var line in lines)
            {
                at = log.IndexOf(line, at);
                if (at < 0)
                    return false;
            }
            return true;
        }

        public static string Text(string name) => Find(name).GetComponent<TMP_Text>()?.text ?? Find(name).GetComponent<Text>().text;
    }
}
