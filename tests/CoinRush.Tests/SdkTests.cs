using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CoinRush.Components;
using CoinRush.Components.ABTest;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using HyperCasual;
using HyperCasual.PsdkSupport;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CoinRush.Tests
{
    // Ads, payments, analytics and A/B tests through the SDK stand-ins (issue 12).
    public class SdkTests
    {
        [Fact]
        public void ChannelAdsLoadBeforeTheGameOpensShowTheGamesCallsAndReloadAfterClosing()
        {
            using (var game = new Game())
            {
                Assert.True(game.Logged("Channel ads: node 1 loaded"));
                game.Tap("SkinsButton");
                Assert.Equal(1, game.Count("Channel ads: show node 2"));

                game.Tap("Skin10");
                game.Tap("WatchVideoButton");
                game.Tap("ConditionCloseButton");
                game.Tap("SkinsCloseButton");
                Host.Run(10.5f);

                Assert.Equal(1, game.Count("Channel ads: node 3 rewarded"));
                Assert.Equal(1, game.Count("Channel ads: show node 4"));
                Assert.Equal(3, game.Count("Channel ads: show node 2"));
                Assert.Equal(2, game.Count("Channel ads: create node 4"));
            }
        }

        [Fact]
        public void AChannelPurchaseIsAnsweredUnpaidAndGrantsNothing()
        {
            using (var game = new Game())
            {
                CalralorSDKManager.instance.Pay("item", "Item", "An item", "1");
                CalralorSDKManager.instance.CheckPay();

                Assert.True(game.Logged("购买商品失败"));
                Assert.True(game.Logged("Channel client: check missed orders, none"));
                Assert.Equal(0, GameCurrencyManager.Instance.CurrentAmount);
            }
        }

        [Fact]
        public void EachReturnFromTheBackgroundInPlayShowsTheSessionStartOnce()
        {
            using (var game = new Game())
            {
                game.Tap("StartRunMenu");
                Host.Run(1f);
                int shown = game.Count("PSDK location closed: sessionStart");
                foreach (int returns in new[] { 1, 2 })
                {
                    Host.Pause(true);
                    Host.Pause(false);
                    Host.Run(0.5f);
                    Assert.Equal(shown + returns, game.Count("PSDK location closed: sessionStart"));
                    game.Tap("ResumeButton");
                }
            }
        }

        [Fact]
        public void EachOnlineTimeMilestoneReachesTheAnalyticsOnce()
        {
            using (var game = new Game())
            {
                Time.timeScale = 100f;
                Host.Run(3.2f);
                Assert.True(game.Count("PSDK analytics: Player_Info type=OnLineTime_5") == 1 && !game.Logged("OnLineTime_10"));
                Host.Run(33f);
                Assert.All(new[] { 5, 10, 20, 30, 60 }, minutes => Assert.Equal(1, game.Count("PSDK analytics: Player_Info type=OnLineTime_" + minutes)));
                Assert.Equal(1, game.Count("PSDK analytics: 玩家活跃 type=在线60分钟"));
            }
        }

        [Fact]
        public void ThePsdkStartsGetsReadyShowsTheSessionStartAndResumes()
        {
            using (var game = new Game())
            {
                Assert.True(Ordered(game.Log, "PSDK: PSDKWrapper InitializePSDKCore", "PSDK: the app is ready", "PSDK ready",
                    "PSDK app life cycle: config params 300, 3600, 10", "PSDK billing: init", "PSDK location closed: sessionStart"));

                Host.Pause(true);
                Host.Pause(false);

                Assert.Equal(2, game.Count("PSDK: the app is ready"));
            }
        }

        [Fact]
        public void TheFailRetryAndPostLevelInterstitialsCloseBeforeTheRunGoesOn()
        {
            using (var game = new Game())
            {
                game.Tap("StartRunMenu");
                Fall(game, "LevelFailedMenu");
                game.Tap("RetryButton");
                Assert.True(Host.RunUntil(() => Game.Active("StartRunMenu"), 2f));
                game.Tap("StartRunMenu");
                Assert.True(game.RunUntilLogged("ShowLevelCompletedMenu", 40f));

                Assert.True(Ordered(game.Log, "PSDK location closed: fail", "Handling Run Failed after revive counter expire",
                    "PSDK location closed: retry", "LevelInterfaceManager::Initializing For Run",
                    "PSDK location closed: postLevel", "ShowLevelCompletedMenu"));
            }
        }

        [Fact]
        public void TheRewardedVideoRevivesTheCoin()
        {
            using (var game = new Game(_ => GamePrefs.SetCurrentLevel(1)))
            {
                game.Tap("StartRunMenu");
                Host.Run(6f);
                Fall(game, "ReviveButton");
                game.Tap("ReviveButton");

                Assert.True(game.RunUntilLogged("RunManager::Retrying Last Run", 1f));
                Assert.True(Ordered(game.Log, "PSDK rewarded ad: closed, rewarded", "复活成功"));
            }
        }

        [Fact]
        public void TheEndMenuShowsTheNativeCampaignUntilTheDebugToggleHidesAds()
        {
            using (var game = new Game())
            {
                game.Tap("StartRunMenu");
                Fall(game, "LevelFailedMenu");
                Host.Run(0.5f);
                Assert.True(Game.Active("NativeCampaign"));
                Assert.False(PSDKWrapper.Instance.IsPurchased("noads"));
                int hidden = game.Count("PSDK banners: hide");

                var button = new GameObject("ToggleAdsButton", typeof(Button));
                new GameObject("Label", typeof(Text)).transform.SetParent(button.transform);
                button.SetActive(false);
                button.AddComponent<ToggleAds>().Button = button.GetComponent<Button>();
                button.SetActive(true);
                button.GetComponent<ToggleAds>().Toggle();
                game.Tap("RetryButton");

                Assert.Equal(hidden + 1, game.Count("PSDK banners: hide"));
                Assert.True(Host.RunUntil(() => Game.Active("StartRunMenu"), 2f));
                Assert.False(game.Logged("PSDK location show: retry"));
            }
        }

        [Fact]
        public void TheRunShopAndPopupEventsReachThePsdkAnalyticsWithTheirValues()
        {
            using (var game = new Game(_ => { GamePrefs.SetCurrentLevel(1); GamePrefs.Currency.Set(300); }))
            {
                game.Tap("SkinsButton");
                game.Tap("SkinsCloseButton");
                game.Tap("StartRunMenu");
                Host.Run(6f);
                Fall(game, "ReviveWithCoinsButton");
                int held = GameCurrencyManager.Instance.CurrentAmount;
                game.Tap("ReviveWithCoinsButton");
                Assert.True(Host.RunUntil(() => Game.Active("StartRunMenu"), 2f));
                game.Tap("StartRunMenu");
                Assert.True(game.RunUntilLogged("ShowLevelCompletedMenu", 40f));
                game.Tap("NextLevelButton");
                Assert.True(game.RunUntilLogged("Last Segment ::StartContinueRun", 10f));
                game.Tap("PauseButton");
                game.Tap("SettingsButton");
                game.Tap("RateUsButton");
                game.Tap("RateLaterButton");

                Assert.True(Ordered(game.Log,
                    "visitShop missionID=2, visitResult=nothing, paymentType=nothing, precoinAmount=300, amountSpent=0",
                    "missionStarted isTutorial=False, missionID=2, missionName=2, missionStartedType=new",
                    "missionFailed isTutorial=False, missionID=2, missionName=2, missionStartedType=new",
                    "gameTransaction missionID=2, itemSpent=coin, amountSpent=100, itemAcquire=revive, amountAcquire=1, precoinAmount=" + held,
                    "missionCompleted isTutorial=False, missionID=2, missionName=2, missionStartedType=revive",
                    "PSDK analytics: stat highest_completed_level=2",
                    "popUp missionID=2, popUpLocation=, popupResult=later, popUpName=rateUs"));
            }
        }

        [Fact]
        public void AGroupAnsweredByThePsdkPicksTheLevelListFromTheNextLaunch()
        {
            var test = ScriptableObject.CreateInstance<ABTestData>();
            test.test_key = LevelOptimizationConfig.AbTest.testKey;
            string state, group;
            var answer = new Dictionary<string, object>
            {
                { "parameters", new Dictionary<string, object> { { "gldVersion", LevelOptimizationConfig.AbTest.active } } }
            };
            using (new Game(_ => PsdkAnalyticsStandIn.EngagementResponse = answer))
            {
                Assert.True(Host.RunUntil(() => LevelOptimizationConfig.Instance.IsABTestActive(), 1f));
                Assert.Equal("LevelList", RunManager.Get<LevelFunnelManager>().LevelList.name);
                state = test.State;
                group = test.Group;
            }

            using (new Game(_ => { test.State = state; test.Group = group; }))
            {
                Assert.Equal("LevelListOptimized", RunManager.Get<LevelFunnelManager>().LevelList.name);
            }
        }

        // Steers the coin off the track and runs until the named object shows.
        private static void Fall(Game game, string until)
        {
            Host.Run(0.1f);
            Host.PointerDown(new Vector2(540f, 960f));
            Host.Frame();
            Host.PointerMove(new Vector2(1080f, 960f));
            Assert.True(Host.RunUntil(() => Game.Active(until), 10f));
            Host.PointerUp();
        }

        private static bool Ordered(string log, params string[] lines)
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
    }
}
