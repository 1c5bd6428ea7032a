/*
 * Follows the game's SDK calls through the log: channel ads, PSDK start-up and interstitial
 * locations, analytics events, the no-ads toggle and an A/B test answer. Each test plays through
 * taps and clock runs, then counts log lines or uses Ordered to check that a set of lines appears
 * in the given order. Counts taken before an action serve as baselines, so lines already logged at
 * launch do not skew the result.
 */
using System.Collections.Generic;
using CoinRush.Components;
using CoinRush.Components.ABTest;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using HyperCasual;
using HyperCasual.PsdkSupport;
using TabTale.Plugins.PSDK;
using UnityEngine;
using Xunit;
using static CoinRush.Tests.Play;

namespace CoinRush.Tests
{
    // Ads, payments, analytics and A/B tests through the SDK stand-ins.
    public class SdkTests
    {
        [Fact]
        public void ChannelAdsLoadBeforeTheGameOpensShowTheGamesCallsAndReloadAfterClosing()
        {
            using (var game = new Game())
            {
                // Node 1 is loaded during launch, before any tap.
                Assert.True(game.Logged("Channel ads: node 1 loaded"));
                game.Tap("SkinsButton");
                // Opening the shop shows node 2 once.
                Assert.Equal(1, game.Count("Channel ads: show node 2"));

                // A video is watched for a skin, the condition screen and the shop are closed, and
                // 10.5 s are run.
                game.Tap("Skin10");
                game.Tap("WatchVideoButton");
                game.Tap("ConditionCloseButton");
                game.Tap("SkinsCloseButton");
                Host.Run(10.5f);

                // The video rewards through node 3 once. Node 4 is shown once but created twice,
                // the second time as a reload after it closed, and node 2 reaches three shows.
                Assert.Equal(1, game.Count("Channel ads: node 3 rewarded"));
                Assert.Equal(1, game.Count("Channel ads: show node 4"));
                Assert.Equal(3, game.Count("Channel ads: show node 2"));
                Assert.Equal(2, game.Count("Channel ads: create node 4"));
            }
        }

        [Fact]
        public void EachReturnFromTheBackgroundInPlayTellsThePsdkAndShowsTheSessionStartOnce()
        {
            using (var game = new Game())
            {
                game.Tap("StartRunMenu");
                Host.Run(1f);
                // Launch has already closed sessionStart once, so the count taken here is the
                // baseline.
                int shown = game.Count("PSDK location closed: sessionStart");
                foreach (int returns in new[] { 1, 2 })
                {
                    // Each pause followed by an unpause counts as one return from the background.
                    Host.Pause(true);
                    Host.Pause(false);
                    Host.Run(0.5f);
                    // Each return adds one sessionStart close and one "app is ready" line to the
                    // one from launch, so after two returns there are 3 of the latter.
                    Assert.Equal(shown + returns, game.Count("PSDK location closed: sessionStart"));
                    Assert.Equal(1 + returns, game.Count("PSDK: the app is ready"));
                    // Resume is tapped before the next round.
                    game.Tap("ResumeButton");
                }
            }
        }

        [Fact]
        public void EachOnlineTimeMilestoneReachesTheAnalyticsOnce()
        {
            using (var game = new Game())
            {
                // At time scale 100, 3.2 s of running reach 320 s of game time, past 5 minutes but
                // short of 10; the later 33 s take it past 60 minutes.
                Time.timeScale = 100f;
                Host.Run(3.2f);
                Assert.True(game.Count("PSDK analytics: Player_Info type=OnLineTime_5") == 1 && !game.Logged("OnLineTime_10"));
                Host.Run(33f);
                // Each milestone is logged exactly once, even though the 5-minute mark was passed
                // long before.
                Assert.All(new[] { 5, 10, 20, 30, 60 }, minutes => Assert.Equal(1, game.Count("PSDK analytics: Player_Info type=OnLineTime_" + minutes)));
                // The 60-minute mark also logs a separate activity event, once.
                Assert.Equal(1, game.Count("PSDK analytics: 玩家活跃 type=在线60分钟"));
            }
        }

        [Fact]
        public void ThePsdkStartsGetsReadyAndShowsTheSessionStart()
        {
            using (var game = new Game())
            {
                // Ordered requires these lines in this order, from the core start to the closing
                // of the session start location.
                Assert.True(Ordered(game.Log, "PSDK: PSDKWrapper InitializePSDKCore", "PSDK: the app is ready", "PSDK ready",
                    "PSDK app life cycle: config params 300, 3600, 10", "PSDK billing: init", "PSDK location closed: sessionStart"));
            }
        }

        [Fact]
        public void TheFailRetryAndPostLevelInterstitialsCloseBeforeTheRunGoesOn()
        {
            using (var game = new Game())
            {
                game.Tap("StartRunMenu");
                FallOff(15f, "LevelFailedMenu");
                game.Tap("RetryButton");
                Assert.True(Host.RunUntil(() => Game.Active("StartRunMenu"), 2f));
                game.Tap("StartRunMenu");
                Assert.True(game.RunUntilLogged("ShowLevelCompletedMenu", 40f));

                // The fail interstitial closes before the failure is handled, the retry one before
                // the interface is set up for the run, and the post-level one before the completed
                // menu.
                Assert.True(Ordered(game.Log, "PSDK location closed: fail", "Handling Run Failed after revive counter expire",
                    "PSDK location closed: retry", "LevelInterfaceManager::Initializing For Run",
                    "PSDK location closed: postLevel", "ShowLevelCompletedMenu"));
            }
        }

        [Fact]
        public void TheEndMenuShowsTheNativeCampaignUntilTheDebugToggleHidesAds()
        {
            using (var game = new Game())
            {
                game.Tap("StartRunMenu");
                FallOff(15f, "LevelFailedMenu");
                Host.Run(0.5f);
                // The end menu shows the native campaign while no-ads is not purchased.
                Assert.True(Game.Active("NativeCampaign"));
                Assert.False(PSDKWrapper.Instance.IsPurchased("noads"));
                // Banner hides are counted from here, so only the toggle's effect is measured.
                int hidden = game.Count("PSDK banners: hide");

                game.Tap("AdsButton");
                game.Tap("RetryButton");

                // The toggle hides banners once more, and retry shows no interstitial, yet the
                // start menu still returns within 2 s.
                Assert.Equal(hidden + 1, game.Count("PSDK banners: hide"));
                Assert.True(Host.RunUntil(() => Game.Active("StartRunMenu"), 2f));
                Assert.False(game.Logged("PSDK location show: retry"));
            }
        }

        [Fact]
        public void TheRunShopAndPopupEventsReachThePsdkAnalyticsWithTheirValues()
        {
            // Level 1 and 300 coins are preset, so the events carry missionID 2 and the shop visit
            // starts from 300 coins.
            using (var game = new Game(_ => { GamePrefs.SetCurrentLevel(1); GamePrefs.Currency.Set(300); }))
            {
                game.Tap("SkinsButton");
                game.Tap("SkinsCloseButton");
                game.Tap("StartRunMenu");
                // The fall must bring up the revive-with-coins button within 60 s.
                FallOff(60f, "ReviveWithCoinsButton");
                // The balance is taken before the revive so it can match the transaction's
                // precoinAmount; the revive spends 100 coins.
                int held = GameCurrencyManager.Instance.CurrentAmount;
                game.Tap("ReviveWithCoinsButton");
                Assert.True(Host.RunUntil(() => Game.Active("StartRunMenu"), 2f));
                game.Tap("StartRunMenu");
                // The revived run must finish. The next level then runs as mission 3, and its
                // rating popup, opened from settings, is logged with no location.
                Assert.True(game.RunUntilLogged("ShowLevelCompletedMenu", 40f));
                game.Tap("NextLevelButton");
                Assert.True(game.RunUntilLogged("Last Segment ::StartContinueRun", 10f));
                game.Tap("PauseButton");
                game.Tap("SettingsButton");
                game.Tap("RateUsButton");
                game.Tap("RateLaterButton");

                // The whole path must appear in order: shop visit, start, fail, revive, completion
                // as a revive start, highest completed level 2, and the popup.
                Assert.True(Ordered(game.Log,
                    "visitShop missionID=2, visitResult=nothing, paymentType=nothing, precoinAmount=300, amountSpent=0",
                    "missionStarted isTutorial=False, missionID=2, missionName=2, missionStartedType=new",
                    "missionFailed isTutorial=False, missionID=2, missionName=2, missionStartedType=new",
                    "gameTransaction missionID=2, itemSpent=coin, amountSpent=100, itemAcquire=revive, amountAcquire=1, precoinAmount=" + held,
                    "missionCompleted isTutorial=False, missionID=2, missionName=2, missionStartedType=revive",
                    "PSDK analytics: stat highest_completed_level=2",
                    "popUp missionID=3, popUpLocation=, popupResult=later, popUpName=rateUs"));
            }
        }

        [Fact]
        public void AGroupAnsweredByThePsdkPicksTheLevelListFromTheNextLaunch()
        {
            // A fresh ABTestData that carries the config's test key.
            var test = ScriptableObject.CreateInstance<ABTestData>();
            test.test_key = LevelOptimizationConfig.AbTest.testKey;
            string state, group;
            // The engagement answer sets gldVersion to the config's active value.
            var answer = new Dictionary<string, object>
            {
                { "parameters", new Dictionary<string, object> { { "gldVersion", LevelOptimizationConfig.AbTest.active } } }
            };
            using (new Game(_ => PsdkAnalyticsStandIn.EngagementResponse = answer))
            {
                // The test must turn active within 1 s of launch, yet this launch keeps the plain
                // level list.
                Assert.True(Host.RunUntil(() => LevelOptimizationConfig.Instance.IsABTestActive(), 1f));
                Assert.Equal("LevelList", RunManager.Get<LevelFunnelManager>().LevelList.name);
                // State and group are copied out so that the second launch can start with them.
                state = test.State;
                group = test.Group;
            }

            // Restored before start-up, they make the second launch choose the optimized list.
            using (new Game(_ => { test.State = state; test.Group = group; }))
            {
                Assert.Equal("LevelListOptimized", RunManager.Get<LevelFunnelManager>().LevelList.name);
            }
        }
    }
}
