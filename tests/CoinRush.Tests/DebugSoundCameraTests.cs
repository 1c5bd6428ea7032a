/*
 * Drives the whole game through a Game session and the Host clock to check the debug menu, the
 * sound sources, haptics and the camera rigs. Each test opens its own Game in a using block so
 * that disposing it ends the session. Inside it, the test taps named buttons, advances simulated
 * time with Host.Run or Host.RunUntil, and asserts on scene objects, saved prefs and the game's
 * log. StartRun is the shared entry point: it taps the start menu and waits for the log line
 * naming Straight as the last segment. Steps after it can therefore count on a built layout and a
 * rolling coin.
 */
using System.Linq;
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Components.UIComponents.DebugUI;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.UIComponents;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CoinRush.Tests.Play;

namespace CoinRush.Tests
{
    public class DebugSoundCameraTests
    {
        [Fact]
        public void TheDebugMenuShowsTheReadoutsAndHidesDuringARun()
        {
            using (var game = new Game())
            {
                // These readouts are checked at the start menu, before any run.
                Assert.Equal("LevelList", Text("DebugLevelList"));
                Assert.Equal("1/4", Text("DebugSegmentCount"));
                // The pattern allows any frame rate and frame time, but fixes the layout: whole
                // frames per second on the first line and milliseconds in brackets on the second.
                Assert.Matches(@"^[0-9]+fps\n\[[0-9.]+ms\]$", Text("DebugFps"));
                // Tapping the view button and then the fade toggle hides the debug view and its
                // button text. The toggle's label then offers to show it again.
                game.Tap("DebugViewButton");
                game.Tap("FadeToggleButton");
                Assert.False(Game.Active("DebugView"));
                Assert.False(Game.Active("DebugViewButtonText"));
                Assert.Equal("Show\nDebug Toggle", Text("FadeToggleButtonText"));

                StartRun(game);
                Assert.False(Game.Active("DebugMenu"));
                Assert.Equal("Straight", Text("DebugSegment"));
                // Steering hard for three simulated seconds and then releasing is expected to end
                // the run. The debug menu must come back within ten seconds, with the camera
                // following nothing.
                Steer(540f);
                Host.Run(3f);
                Host.PointerUp();
                Assert.True(Host.RunUntil(() => Game.Active("DebugMenu"), 10f));
                Assert.Null(CameraController.Instance.cinemachineVirtualCamera.Follow);
            }
        }

        [Fact]
        public void TypingALevelRebuildsTheLayoutWithThatLevelsGenerator()
        {
            using (var game = new Game())
            {
                // The rebuild is exercised with the run start type already set to Retry.
                RunManager.Instance.StartType = RunStartType.Retry;
                Find("LevelInput").GetComponent<InputField>().text = "4";
                game.Tap("SetLevelButton");

                // The typed level is one-based and the stored one zero-based. Typing 4 saves 3,
                // shows "Current Level: 4" and fetches the generator for level 3.
                Assert.Equal(3, GamePrefs.GetCurrentLevel());
                Assert.Equal("Current Level: 4", Text("CurrentLevel"));
                Assert.True(game.Logged("Getting Generator::Level::3"));
                // The rebuilt layout holds between 7 and 9 segments.
                Assert.InRange(Layout.LayoutTemplate.Count, 7, 9);
                // Coins go to the new layout's spawn areas only.
                int areas = Object.FindObjectsOfType<SpawnArea>().Length;
                // Each spawn area logs one "Total Rows:" line when it spawns. The count of new
                // lines in the half second after the start must therefore equal the spawn areas
                // found before it.
                int spawned = game.Count("Total Rows:");
                game.Tap("StartRunMenu");
                Host.Run(0.5f);
                Assert.Equal(areas, game.Count("Total Rows:") - spawned);
            }
        }

        [Fact]
        public void ANonNumericLevelIsLoggedAndALevelBelowOneIsLevelOne()
        {
            using (var game = new Game())
            {
                GamePrefs.SetCurrentLevel(2);
                Find("LevelInput").GetComponent<InputField>().text = "abc";
                game.Tap("SetLevelButton");
                // Text that is not a number is logged as a FormatException. No refresh is logged
                // and the saved level stays at 2.
                Assert.True(game.Logged("FormatException"));
                Assert.False(game.Logged("DebugLevelRefresh"));
                Assert.Equal(2, GamePrefs.GetCurrentLevel());

                Find("LevelInput").GetComponent<InputField>().text = "-3";
                game.Tap("SetLevelButton");
                // "-3" is saved as 0, which is the zero-based form of level one.
                Assert.Equal(0, GamePrefs.GetCurrentLevel());
            }
        }

        [Fact]
        public void TestSegmentsMakeTheLayoutAndASchemeOverridesUntilTappedAgain()
        {
            using (var game = new Game())
            {
                // Tapped test segments are queued, and each button shows its count in brackets.
                // Creating the layout builds exactly those segments, in tap order, followed by
                // End.
                game.Tap("TestGate");
                game.Tap("TestRamp");
                Assert.Equal("TestRamp [1]", Find("TestRamp").GetComponentInChildren<Text>().text);
                game.Tap("CreateLayoutButton");
                Assert.Equal(new[] { "TestGate", "TestRamp", "End" }, Layout.LayoutTemplate.Select(s => s.name));

                // Selecting a scheme applies its fog colour. Tapping the same scheme again clears
                // the selection, and the fog returns to the layout's own scheme.
                game.Tap("Dusk");
                Assert.Equal("Dusk", ColorSchemeSelection.Scheme.name);
                Assert.Equal(ColorSchemeSelection.Scheme.FogColor, RenderSettings.fogColor);
                game.Tap("Dusk");
                Assert.Null(ColorSchemeSelection.Scheme);
                Assert.Equal(Layout.ColorScheme.FogColor, RenderSettings.fogColor);
            }
        }

        [Fact]
        public void TheDebugButtonsCycleTheRigAndFlipTheirSettings()
        {
            using (var game = new Game())
            {
                // The toggle moves to the second rig, which is saved as camera index 1. Adding
                // coins from an empty balance gives exactly 1000.
                game.Tap("CameraToggleButton");
                Assert.Equal("CameraRig2", Text("CameraToggleButtonText"));
                Assert.Equal(1, GamePrefs.GetLevelCamera());
                game.Tap("AddCoinsButton");
                Assert.Equal(1000, GameCurrencyManager.Instance.CurrentAmount);
                game.Tap("AdsButton");
                Assert.True(PSDKWrapper.DebugDisableAds);
                game.Tap("GodModeButton");
                Assert.True(RunManager.Instance.godModeActive);
                game.Tap("SkinUnlockButton");
                Assert.True(SkinUnlockToggle.IsOn);
                game.Tap("SkinUnlockButton");

                // With camera setup on, starting a run opens the camera setup panel. Choosing
                // setup 2 leaves only the second of the three camera nodes active.
                game.Tap("CameraSetupButton");
                game.Tap("StartRunMenu");
                Assert.True(Host.RunUntil(() => Game.Active("DebugCameraSetup"), 10f));
                game.Tap("CameraSetup2");
                Assert.Equal(new[] { false, true, false }, RunManager.Instance.GetComponent<LevelDebugManager>().CameraNodes.Select(n => n.activeSelf));
                // The debug menu is shown by hand so its button can be tapped. The second tap
                // switches the setup buttons off.
                Find("DebugMenu").SetActive(true);
                game.Tap("CameraSetupButton");
                Assert.False(ActivateCameraSetupButtons.Active);
            }
        }

        [Fact]
        public void RunSoundsPlayOnTheirSources()
        {
            using (var game = new Game())
            {
                // Right after the start, the landing clip sits on the additional source while the
                // rolling clip loops on the main sfx source.
                var sound = SoundManager.Instance;
                StartRun(game);
                Assert.Equal("StartLand", sound.additionalSfxSource.clip.name);
                Assert.True(sound.sfxSource.loop && sound.sfxSource.isPlaying && sound.sfxSource.clip.name == "CoinRoll");

                // A 60-pixel drag to the right plays the first turn clip and halves the roll
                // pitch.
                Host.PointerDown(new Vector2(540f, 1500f));
                Host.Frame();
                Host.PointerMove(new Vector2(600f, 1500f));
                Host.Run(0.2f);
                Assert.Equal("CoinTurn1", sound.additionalSfxSource.clip.name);
                Assert.Equal(0.5f, sound.sfxSource.pitch);
                // Dragging back through the left to the middle and releasing brings the pitch back
                // to 1 within half a second.
                Host.PointerMove(new Vector2(480f, 1500f));
                Host.Run(0.2f);
                Host.PointerMove(new Vector2(540f, 1500f));
                Host.Frame();
                Host.PointerUp();
                Host.Run(0.5f);
                Assert.Equal(1f, sound.sfxSource.pitch);

                // At the finish, confetti plays on the overlapping source, and no log line
                // contains "missing".
                Assert.True(game.RunUntilLogged("ShowLevelCompletedMenu", 40f));
                Assert.Equal("Confetti", sound.overlappingSfxSource.clip.name);
                Assert.False(game.Logged("missing"));
            }
        }

        [Theory]
        [InlineData(1)]
        [InlineData(0)]
        public void ACoinPickupAndAnObstacleHitVibrateOnlyWithHapticsOn(int haptics)
        {
            // The haptics pref is set in the setup callback, before the game starts. The two cases
            // cover on and off.
            using (var game = new Game(g => PlayerPrefs.SetInt("is_haptics_enabled", haptics)))
            {
                StartRun(game);
                // The coin is brought past the obstacle point and steered into it. The failure and
                // medium-impact haptics must be logged exactly when haptics are on.
                Past(31.5f, 5f);
                Steer(50f);
                Assert.True(game.RunUntilLogged("RunManager::Handling Run Failed", 5f));
                Assert.Equal(haptics == 1, game.Logged("Haptic: Failure"));
                Assert.Equal(haptics == 1, game.Logged("Haptic: MediumImpact"));
            }
        }

        [Fact]
        public void TheSavedRigIsTunedFollowsTheCoinAndShakesOnAHit()
        {
            // Saved camera index 1 selects CameraRig2 at launch and disables the first rig. The
            // lens field of view comes from the data holder.
            using (var game = new Game(g => GamePrefs.SetLevelCamera(1)))
            {
                var rig = CameraController.Instance;
                Assert.Equal("CameraRig2", rig.name);
                Assert.False(Find("CameraRig").activeSelf);
                Assert.Equal(DataHolder.Data.CameraFOV, rig.cinemachineVirtualCamera.m_Lens.FieldOfView);

                StartRun(game);
                Assert.Same(Coin.Instance.FollowTarget, rig.cinemachineVirtualCamera.Follow);
                Past(31.5f, 5f);
                Steer(50f);
                // The hit raises the rig's noise gain one frame after the failure haptic. The gain
                // falls back to exactly zero within two seconds.
                Assert.True(game.RunUntilLogged("Haptic: Failure", 5f));
                Host.Frame();
                Assert.True(rig.noise.m_AmplitudeGain > 0f);
                Host.Run(2f);
                Assert.Equal(0f, rig.noise.m_AmplitudeGain);
            }
        }

        [Fact]
        public void FollowAndTunnelCamerasHandOverFromTheFinishToTheNextLevel()
        {
            using (var game = new Game())
            {
                var cameras = RunManager.Instance.GetComponent<LevelCamaraManager>();
                StartRun(game);
                // The follow camera runs during the level and switches off at the finish.
                Assert.True(cameras.playerFollowCam.gameObject.activeSelf);
                Assert.True(game.RunUntilLogged("ShowLevelCompletedMenu", 40f));
                Assert.False(cameras.playerFollowCam.gameObject.activeSelf);

                // Going to the next level activates the tunnel-entry camera first. After 1.1
                // seconds the tunnel camera replaces it, and when the tunnel camera turns off
                // within 15 seconds the follow camera returns.
                game.Tap("NextLevelButton");
                Assert.True(cameras.enterTunnelCam.gameObject.activeSelf);
                Host.Run(1.1f);
                Assert.True(cameras.tunnelCam.gameObject.activeSelf);
                Assert.False(cameras.enterTunnelCam.gameObject.activeSelf);
                Assert.True(Host.RunUntil(() => !cameras.tunnelCam.gameObject.activeSelf, 15f));
                Assert.True(cameras.playerFollowCam.gameObject.activeSelf);
            }
        }

        /// <summary>
        /// Taps start and waits up to ten seconds for the last-segment log line. Its assertion
        /// fails the test if the layout was not built in time.
        /// </summary>
        private static void StartRun(Game game)
        {
            game.Tap("StartRunMenu");
            Assert.True(game.RunUntilLogged("++++Last Segment ::Straight", 10f));
        }
    }
}
