/*
 * Plays runs into failure and checks each way out of it: death, revive by video or coins, retry,
 * skip, restart, pause and god mode. Most tests call Started, which leaves a run in progress. The
 * pause and god-mode revive tests call New instead and tap the start menu themselves. Past, Steer
 * and FallOff put the coin at a chosen spot, into an obstacle, or off the track. Shows, Until and
 * RunUntilLogged then wait in simulated time for the outcome. Bank and StartPosition are read-only
 * shorthands that each test reads fresh from the running game.
 */
using System.Linq;
using Cinemachine;
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using CoinRush.Enums;
using UnityEngine;
using Xunit;
using static CoinRush.Tests.Play;

namespace CoinRush.Tests
{
    // A run failed, revived, retried, skipped or paused.
    public class FailReviveTests
    {
        private static GameCurrencyManager Bank => GameCurrencyManager.Instance;

        /// <summary>
        /// The coin's starting point from the common segments. Each rebuilt level must put the coin
        /// back here.
        /// </summary>
        private static Vector3 StartPosition => Layout.CommonSegments.CoinStartPosition;

        [Fact]
        public void HittingAnObstacleKnocksTheCoinBackAndKillsIt()
        {
            using var game = Started();
            Past(31.5f, 5f);
            Steer(50f);
            // Within three seconds the coin must be dead and thrown backwards, with its x velocity
            // below -20.
            Assert.True(Until(() => !Player.alive, 3f) && Player.Body.velocity.x < -20f);
            // The hit sound plays, the rolling loop stops, and the failure haptic is logged.
            Assert.True(Heard("HitObstacle", 0f) && !SoundManager.Instance.sfxSource.isPlaying && game.Logged("Haptic: Failure"));
            Host.Frame();
            // One frame later the camera shakes, and the failure is handled within a second.
            Assert.True(CameraController.Instance.noise.m_AmplitudeGain > 0f && game.RunUntilLogged("Handling Run Failed", 1f));
            var face = Player.GetComponent<CoinFace>();
            Assert.Same(face.StressedMaterial, face.ChangeTarget.sharedMaterial);
        }

        // The obstacle stops the coin, and the retried level, its menu left up a while, leads to a
        // playable next level.
        [Fact]
        public void AfterAnObstacleDeathTheRetriedLevelLeadsToAPlayableNextLevel()
        {
            using var game = Started();
            Past(55f, 10f);
            Steer(20f);
            // The failure log names the right-hand gate obstacle in segment 4. The shown
            // percentage must lie strictly between 0 and 100.
            Assert.True(Shows("LevelFailedMenu", 10f) && game.Logged("segmentName=Gate, lastSegmentName=SideBlocks, segmentNumber=4, obstacleName=GateRight"));
            Assert.InRange(int.Parse(Text("Percentage").TrimEnd('%')), 1, 99);
            // The pointer held down by Steer is released before Retry is tapped.
            Host.PointerUp();
            game.Tap("RetryButton");
            Assert.True(Shows("StartRunMenu", 2f));
            // Both segment events are counted after the retry. Equal counts mean the run saw each
            // segment the coin entered, once.
            int coinEntered = 0, runEntered = 0;
            Player.EnteringSegment += (s, a) => coinEntered++;
            Run.EnteringSegment += (s, a) => runEntered++;
            game.Tap("StartRunMenu");
            Assert.True(Shows("LevelCompletedMenu", 30f) && coinEntered > 0 && runEntered == coinEntered);
            Host.Run(20f);
            game.Tap("NextLevelButton");
            // The next level must complete mission 2 without ever logging it as failed.
            Assert.True(game.RunUntilLogged("missionCompleted isTutorial=False, missionID=2", 60f) && !game.Logged("missionFailed isTutorial=False, missionID=2"));
        }

        [Fact]
        public void AFallStopsTheCamerasAndShowsTheFailedMenuWithThePercentage()
        {
            using var game = Started();
            FallOff(25f, "LevelFailedMenu");
            Assert.True(game.Logged("Handling Falling") && game.Logged("missionFailed") && game.Logged("PSDK location reported: fail"));
            // After a fall, no virtual camera follows anything.
            Assert.All(Object.FindObjectsOfType<CinemachineVirtualCamera>(), c => Assert.Null(c.Follow));
            // The label is the progress times 100, truncated. For example, 0.374 shows as "37%".
            Assert.Equal((int)(Run.currentLevelProgress * 100f) + "%", Text("Percentage"));
        }

        [Fact]
        public void AVideoReviveRebuildsTheLevelFromWhereTheCoinDiedOnce()
        {
            using var game = Started(1);
            FallOff(32f, "LevelReviveHud");
            Host.Run(0.5f);
            // Half a second into the revive HUD, the countdown reads 5.
            Assert.Equal("5", Text("Counter"));
            game.Tap("ReviveButton");
            // The rewarded ad must close before the revive success line is logged.
            Assert.True(Shows("StartRunMenu", 2f) && Ordered(game.Log, "PSDK rewarded ad: closed, rewarded", "复活成功"));
            // The rebuilt layout opens with a Revive segment, followed by four more segments.
            Assert.Equal(new[] { "Revive", "Straight", "SideBlocks", "SideBlocks", "Straight" }, Layout.Layout.Select(s => s.name));
            Assert.Equal(StartPosition, Player.transform.position);
            game.Tap("StartRunMenu");
            // A second fall goes straight to the failed menu instead of the revive HUD.
            FallOff(15f, "LevelFailedMenu");
            Assert.True(Run.currentLevelProgress > 0.2f);
        }

        [Fact]
        public void ReviveWithCoinsNeedsItsCostWhichAVideoGives()
        {
            using var game = Started(1);
            FallOff(32f, "LevelReviveHud");
            int before = Bank.CurrentAmount;
            // Without enough coins the tap does nothing: the HUD stays, the start type stays New,
            // and the balance is unchanged.
            game.Tap("ReviveWithCoinsButton");
            Assert.True(Game.Active("LevelReviveHud") && Run.StartType == RunStartType.New && Bank.CurrentAmount == before);
            Host.Run(2f);
            game.Tap("VideoCoinsButton");
            // The video pays exactly REVIVE_COST within half a second.
            Assert.True(Until(() => Bank.CurrentAmount == before + Constants.REVIVE_COST, 0.5f));
            Host.Run(0.1f);
            Assert.Equal("5", Text("Counter"));
            game.Tap("ReviveWithCoinsButton");
            // The second tap spends exactly the cost, bringing the balance back to its earlier
            // value, and sets the start type to Revive.
            Assert.True(Bank.CurrentAmount == before && Run.StartType == RunStartType.Revive);
        }

        [Theory]
        [InlineData("ReviveRetryButton")]
        [InlineData("back")]
        [InlineData("")]
        public void RetryBackOrTheCountdownEndTheReviveOfferInTheFailedMenu(string way)
        {
            using var game = Started(1);
            FallOff(32f, "LevelReviveHud");
            Host.Run(2.5f);
            // An empty way taps nothing, so the countdown itself must end the offer. That case
            // gets 5 seconds instead of 1.
            if (way == "back")
            {
                Host.KeyDown(KeyCode.Escape);
            }
            else if (way != "")
            {
                game.Tap(way);
            }
            Assert.True(Shows("LevelFailedMenu", way == "" ? 5f : 1f));
        }

        // Below the revive threshold.
        [Fact]
        public void RetryRebuildsTheSameLayoutWithTheCoinAtTheStart()
        {
            using var game = Started(3);
            var names = Layout.Layout.Select(s => s.name).ToList();
            var scheme = Layout.ColorScheme;
            FallOff(8f, "LevelFailedMenu");
            game.Tap("RetryButton");
            Assert.True(Shows("StartRunMenu", 2f) && game.Logged("PSDK location reported: retry"));
            // Retry keeps the same segment names and the same colour scheme instance.
            Assert.Equal(names, Layout.Layout.Select(s => s.name));
            Assert.Same(scheme, Layout.ColorScheme);
            Assert.Equal(StartPosition, Player.transform.position);
        }

        [Fact]
        public void SkipNeedsItsCostAndStartsTheNextLevelFromTheStart()
        {
            using var game = Started();
            // Level one is completed first, so the skip happens on the second level. FallOff with
            // 0 fails straight after the start.
            Assert.True(Shows("LevelCompletedMenu", 30f));
            game.Tap("NextLevelButton");
            Assert.True(game.RunUntilLogged("Last Segment ::StartContinueRun", 10f));
            FallOff(0f, "LevelFailedMenu");
            int before = Bank.CurrentAmount;
            game.Tap("SkipButton");
            // Without funds the skip does nothing, and the saved zero-based level stays at 1.
            Assert.True(Game.Active("LevelFailedMenu") && GamePrefs.GetCurrentLevel() == 1);
            // With SKIP_COST added, the skip spends exactly that amount and saves level 2.
            Bank.Add(Constants.SKIP_COST);
            game.Tap("SkipButton");
            Assert.True(Shows("StartRunMenu", 1f) && Bank.CurrentAmount == before);
            Assert.Equal(2, GamePrefs.GetCurrentLevel());
            Assert.Equal(StartPosition, Player.transform.position);
            game.Tap("StartRunMenu");
            FallOff(5f, "LevelFailedMenu");
            // The skip is offered again on the next failure.
            Assert.True(Game.Active("SkipButton"));
        }

        [Theory]
        [InlineData("RestartButton")]
        [InlineData("MainMenuButton")]
        public void RestartAndMainMenuGoBackToTheStartMenu(string button)
        {
            using var game = Started();
            Host.Run(2f);
            Steer(20f);
            Host.Run(0.3f);
            Host.PointerUp();
            game.Tap("PauseButton");
            game.Tap(button);
            Assert.True(Shows("StartRunMenu", 2f) && Player.transform.position == StartPosition);
            game.Tap("StartRunMenu");
            // After the restart, the rolling sound resumes within 0.2 seconds at normal time
            // scale.
            Assert.True(Heard("CoinRoll", 0.2f) && Time.timeScale == 1f);
            Host.Run(1f);
            // A new press at x 540 leaves targetRatio at 0, so the steering from before the pause
            // did not carry into the new run.
            Host.PointerDown(new Vector2(540f, 960f));
            Host.Run(0.5f);
            Assert.Equal(0f, Player.targetRatio);
        }

        [Fact]
        public void PauseAndTheBackgroundStopTheRunButNotAtTheStartOrFinish()
        {
            using var game = New();
            // Going to the background at the start menu does not pause.
            Host.Pause(true);
            Assert.False(Run.IsGamePaused());
            game.Tap("StartRunMenu");
            Host.Run(1f);
            game.Tap("PauseButton");
            // Pausing freezes the time scale and stops the rolling loop. Resuming restores both.
            Assert.True(Time.timeScale == 0f && Game.Active("PauseHud") && !SoundManager.Instance.sfxSource.isPlaying);
            game.Tap("ResumeButton");
            Assert.True(Time.timeScale == 1f && Game.Active("LevelHud") && Heard("CoinRoll", 0f));
            // Going to the background mid-run pauses the game and shows the pause HUD.
            Host.Pause(true);
            Assert.True(Run.IsGamePaused() && Game.Active("PauseHud"));
            game.Tap("ResumeButton");
            // Once the run is completed, neither the pause button nor the background pauses it.
            Assert.True(game.RunUntilLogged("Handling Run Completed", 10f));
            game.Tap("PauseButton");
            Host.Pause(true);
            Assert.False(Run.IsGamePaused() || Game.Active("PauseHud"));
        }

        [Fact]
        public void InGodModeObstaclesAreIgnoredAndAFallRevives()
        {
            using var game = Started();
            Run.ToggleGodMode();
            Past(31.5f, 5f);
            Steer(50f);
            // In god mode the coin is still alive at 37 after being steered into the obstacle. A
            // later fall leads to a Revive start instead of a failure.
            Assert.True(Past(37f, 2f) && Player.alive);
            Assert.True(Shows("StartRunMenu", 5f) && Run.StartType == RunStartType.Revive && !game.Logged("Handling Run Failed"));
        }

        // A god-mode revive leaves one layout and one finish, as a revive from the revive screen does.
        [Fact]
        public void AGodModeReviveLeavesOneLayoutAndOneFinish()
        {
            using var game = New();
            game.Tap("GodModeButton");
            game.Tap("StartRunMenu");
            // With god mode switched on from the debug button, the fall revives to the start menu.
            FallOff(15f, "StartRunMenu");
            game.Tap("StartRunMenu");
            Assert.True(Shows("LevelCompletedMenu", 30f));
            Host.Run(10f);
            // After ten more seconds, exactly one completion is logged and the saved level is 1.
            Assert.True(GamePrefs.GetCurrentLevel() == 1 && game.Count("Handling Run Completed") == 1);
        }
    }
}
