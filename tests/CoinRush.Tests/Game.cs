using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CoinRush.Components;
using UnityEngine;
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
}
