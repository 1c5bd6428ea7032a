/*
 * Opens a game session per test and checks the main-menu panels, achievement reporting and
 * leaderboard scores through taps, saved prefs and the log. Returning starts the time server and
 * writes the prefs before the game starts, so the sign-in check runs against the prepared state.
 * Each test reads Coins from a balance that starts at zero. Because of that, each payout shows up
 * as an exact amount.
 */
using System;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using HyperCasual.PsdkSupport;
using UnityEngine;
using Xunit;

namespace CoinRush.Tests
{
    // The main-menu panels (lucky wheel, seven-day sign-in, level-goal chest), achievements
    // and the leaderboard.
    public class MenuPanelsTests
    {
        private static int Coins => GameCurrencyManager.Instance.CurrentAmount;

        // A returning player (privacy agreed) with the stand-in time server running for the check.
        private static Game Returning(int signIns = 0, bool signedToday = false)
        {
            // The time server is started before the session so that the sign-in check can reach
            // it. The prefs callback sets the sign-in count and, when asked, today's date as the
            // last sign-in.
            Stubs.TimeServer.Start();
            return new Game(g =>
            {
                PlayerPrefs.SetString("Privacy", "ture");
                PlayerPrefs.SetInt("SignNum", signIns);
                if (signedToday)
                    PlayerPrefs.SetString("SignDatas", DateTime.Today.ToString());
            });
        }

        [Fact]
        public void TheWheelOpensSpinsToSectorThreeAndPaysItsCoins()
        {
            using (var game = new Game())
            {
                game.Tap("LuckyWheelButton");
                Assert.True(game.Logged("播放插屏视频"));
                // Every roll but 0 falls in sector 3 (180 degrees).
                UnityEngine.Object.FindObjectOfType<LuckyWheelManager>().RateControls = new[] { 0, 0, 0, 100, 100 };

                game.Tap("Turn_Wheel_Btn");
                // The spin logs node 3 as rewarded. After five seconds it has paid 500 coins and
                // left the circle at 180 degrees, to two decimal places.
                Assert.True(game.Logged("Channel ads: node 3 rewarded"));
                Host.Run(5f);

                var wheel = UnityEngine.Object.FindObjectOfType<LuckyWheelManager>();
                Assert.Equal(500, Coins);
                Assert.Equal(180f, wheel.Circle.transform.eulerAngles.z, 2);
                Assert.Equal("500", wheel.CurrentCoinsText.text);
                game.Tap("LuckyWheelCloseButton");
                // Closing logs its own ad line and hides the panel.
                Assert.True(game.Logged("播放原生插屏视频"));
                Assert.False(Game.Active("LuckyWheelPanel"));
            }
        }

        [Fact]
        public void AgreeingToPrivacyRunsTheCheckThatOpensTheSevendayPanel()
        {
            Stubs.TimeServer.Start();
            using (var game = new Game())
            {
                // A fresh player first sees the agree button. Agreeing saves the Privacy key and
                // hides the panel, and the check that follows shows the sign-in button.
                Assert.True(Host.RunUntil(() => Game.Active("AgreePrivacyButton"), 5f));
                game.Tap("AgreePrivacyButton");

                Assert.True(PlayerPrefs.HasKey("Privacy"));
                Assert.False(Game.Active("PrivacyPanel"));
                Assert.True(Host.RunUntil(() => Game.Active("SignIn_Btn"), 5f));
            }
        }

        [Fact]
        public void SignedTodayTheCheckLeavesThePanelHidden()
        {
            using (var game = Returning(1, true))
            {
                // When today's sign-in is already saved, the check logs a true flag. One frame
                // later the panel is hidden, but its entry button stays visible.
                Assert.True(game.RunUntilLogged("是否已经签到:True", 5f));
                Host.Frame();
                Assert.False(Game.Active("SevendayPanel"));
                Assert.True(Game.Active("SevendayButton"));
            }
        }

        [Fact]
        public void AfterSevenSignInsTheCheckHidesTheEntryButton()
        {
            using (var game = Returning(7))
            {
                // With seven sign-ins saved, the check hides the entry button, and the panel does
                // not open.
                Assert.True(Host.RunUntil(() => !Game.Active("SevendayButton"), 5f));
                Assert.False(Game.Active("SevendayPanel"));
            }
        }

        [Fact]
        public void SigningInPaysTheDaySavesItAndRedrawsTheSlots()
        {
            using (var game = Returning(2))
            {
                Assert.True(Host.RunUntil(() => Game.Active("SignIn_Btn"), 5f));
                game.Tap("SignIn_Btn");

                // After two earlier sign-ins, signing in pays 30 coins and raises the count to 3.
                // It also saves today's date and hides the sign-in button.
                Assert.True(game.Logged("Channel ads: node 3 rewarded"));
                Assert.Equal(30, Coins);
                Assert.Equal(3, PlayerPrefs.GetInt("SignNum"));
                Assert.Equal(DateTime.Today, DateTime.Parse(PlayerPrefs.GetString("SignDatas")));
                Assert.False(Game.Active("SignIn_Btn"));
                var days = UnityEngine.Object.FindObjectOfType<SevendayManager>().sevenDayItems;
                // Slots are zero-based. The third day, at index 2, is marked finished; index 3 is
                // not.
                Assert.True(days[2].transform.Find("Finish_image").gameObject.activeSelf);
                Assert.False(days[3].transform.Find("Finish_image").gameObject.activeSelf);

                // Closing hides the panel, and the entry button opens it again.
                game.Tap("SevendayCloseButton");
                Assert.False(Game.Active("SevendayPanel"));
                game.Tap("SevendayButton");
                Assert.True(Game.Active("SevendayPanel"));
            }
        }

        [Fact]
        public void AFullGoalBarClaimsTheChestAndShowsTheNextGoal()
        {
            using (var game = new Game(g => GamePrefs.SetCurrentLevel(1)))
            {
                game.Tap("MissionButton");
                var mission = UnityEngine.Object.FindObjectOfType<MissionManager>();
                // With level 1 saved, the goal bar is full.
                Assert.Equal(1f, mission.level_Process_Slider.value);
                Assert.Equal("当前完成关卡: 1", mission.level_finish_TextMeshProUGUI.text);

                // Claiming pays 50 coins and advances the saved goal index to 1. The next goal
                // then mentions level 3, and the claim button is hidden.
                game.Tap("MissionVideoButton");

                Assert.Equal(50, Coins);
                Assert.Equal(1, PlayerPrefs.GetInt(MissionManager.LevelNumPrefs));
                Assert.Contains("关卡 3 ", mission.des_TextMeshProUGUI.text);
                Assert.False(Game.Active("MissionVideoButton"));
                game.Tap("MissionCloseButton");
                Assert.False(Game.Active("MissionPanel"));
            }
        }

        [Fact]
        public void AfterTheLastChestThePanelShowsTheLastGoalWithNoChestToClaim()
        {
            // With level 50 and goal index 6 saved, claiming pays 500 coins.
            using (var game = new Game(g => { GamePrefs.SetCurrentLevel(50); PlayerPrefs.SetInt(MissionManager.LevelNumPrefs, 6); }))
            {
                game.Tap("MissionButton");
                game.Tap("MissionVideoButton");
                Assert.Equal(500, Coins);
                Assert.False(Game.Active("MissionVideoButton"));

                // After reopening, the panel shows the level 50 goal, and tapping the chest pays
                // nothing more.
                game.Tap("MissionCloseButton");
                game.Tap("MissionButton");
                game.Tap("GiftBox");
                Assert.Contains("关卡 50 ", UnityEngine.Object.FindObjectOfType<MissionManager>().des_TextMeshProUGUI.text);
                Assert.Equal(500, Coins);
            }
        }

        [Fact]
        public void AChestTapBeforeTheGoalOnlyLogs()
        {
            using (var game = new Game())
            {
                game.Tap("MissionButton");
                // On a fresh start the claim button is hidden.
                Assert.False(Game.Active("MissionVideoButton"));

                // Tapping the chest before the goal is reached logs its line but pays no coins and
                // saves no goal index.
                game.Tap("GiftBox");

                Assert.True(game.Logged("未到达开宝箱条件"));
                Assert.Equal(0, Coins);
                Assert.False(PlayerPrefs.HasKey(MissionManager.LevelNumPrefs));
            }
        }

        [Fact]
        public void CoinsAndAFallAreReportedCachedAndShownByTheAchievementsButton()
        {
            using (var game = new Game())
            {
                game.Tap("StartRunMenu");
                Assert.True(game.RunUntilLogged("碰触到金币了", 10f));
                Host.PointerDown(new Vector2(540f, 1500f));
                Host.Frame();
                // Dragging the pointer to x 0 after touching a coin sends the coin off the track,
                // so the run fails and offers Retry.
                Host.PointerMove(new Vector2(0f, 1500f));
                Assert.True(Host.RunUntil(() => Game.Active("RetryButton"), 15f));
                Host.PointerUp();
                game.Tap("RetryButton");
                Assert.True(Host.RunUntil(() => Game.Active("AchievementsButton"), 5f));

                game.Tap("AchievementsButton");

                // The achievements button reports the current values. The coin achievement must be
                // at least 1, and the other two exactly 1 and 5.
                Assert.Matches("PSDK social: achievements .*YOUR_ACHIEVEMENT_ID_8=[1-9]", game.Log);
                Assert.Matches("PSDK social: achievements .*YOUR_ACHIEVEMENT_ID_10=1\\b", game.Log);
                Assert.Matches("PSDK social: achievements .*YOUR_ACHIEVEMENT_ID_9=5\\b", game.Log);
                // The cached results are stored as fractions, 0.05 and 0.01.
                Assert.Equal(0.05f, PlayerPrefs.GetFloat("ACHIEVEMENT_RESULT_COIN_TOSS"));
                Assert.Equal(0.01f, PlayerPrefs.GetFloat("ACHIEVEMENT_RESULT_FLIP_THE_COIN"));
            }
        }

        [Fact]
        public void AnAchievementIsCachedOnlyOnceTheSocialServiceTakesIt()
        {
            using (var game = new Game())
            {
                // While the internet is unreachable, the report is not cached.
                Host.InternetReachable = false;
                AchievementsManager.ReportFinishedLevel(4);
                Assert.False(PlayerPrefs.HasKey("ACHIEVEMENT_RESULT_COIN_VOYAGE"));

                Host.InternetReachable = true;
                // Once the internet is reachable, two reports send the achievement at 100 just
                // once and cache it as 1.
                AchievementsManager.ReportFinishedLevel(4);
                AchievementsManager.ReportFinishedLevel(4);

                Assert.Equal(1, game.Count("PSDK social: achievement YOUR_ACHIEVEMENT_ID_1 at 100"));
                Assert.Equal(1f, PlayerPrefs.GetFloat("ACHIEVEMENT_RESULT_COIN_VOYAGE"));
            }
        }

        [Fact]
        public void ACompletedLevelSendsItsScoreToTheLeaderboard()
        {
            using (var game = new Game())
            {
                game.Tap("StartRunMenu");
                // Completing level one sends a score of 1 and saves it as the last reported score.
                Assert.True(game.RunUntilLogged("PSDK social: score 1 on leaderboard YOUR_LEADERBOARD_ID", 40f));
                Assert.Equal(1, PlayerPrefs.GetInt("LastReportedLeaderboardScore"));
            }
        }

        [Fact]
        public void OnlyAScoreAboveTheLastSentIsSent()
        {
            using (var game = new Game(g => PlayerPrefs.SetInt("LastReportedLeaderboardScore", 5)))
            {
                // A score equal to the last reported one, 5, is not sent. A score of 6 is sent and
                // saved in its place.
                PSDKWrapper.Instance.RequestUpdateLeaderboard(5);
                Assert.False(game.Logged("PSDK social: score"));

                PSDKWrapper.Instance.RequestUpdateLeaderboard(6);
                Assert.True(game.Logged("PSDK social: score 6"));
                Assert.Equal(6, PlayerPrefs.GetInt("LastReportedLeaderboardScore"));
            }
        }
    }
}
