/*
 * Covers the red packet flows through real taps. Each test opens a fresh game, often with prefs
 * preset in its setup delegate, and reaches a packet or the cash-out panel. It then checks the
 * balance saved under UserMoney against the texts shown. OpenPacket waits for the close button
 * before tapping open, then runs one frame before the caller checks anything.
 */
using System;
using TMPro;
using UnityEngine;
using Xunit;
using static CoinRush.Tests.Play;

namespace CoinRush.Tests
{
    // Red packets (daily, in a run, failed menu, shop) and the cash-out panel.
    public class RedPacketTests
    {
        /// <summary>
        /// The balance is read straight from prefs, so every check sees the saved amount rather
        /// than a label.
        /// </summary>
        private static float Balance => PlayerPrefs.GetFloat("UserMoney");

        // Opens the packet shown, once its close button has appeared.
        private static void OpenPacket(Game game)
        {
            Assert.True(Host.RunUntil(() => Game.Active("HongbaoOpenCloseButton"), 4f));
            game.Tap("HongbaoOpenButton");
            // One frame is run so the tap's effects are in place before the caller reads them.
            Host.Frame();
        }

        [Fact]
        public void TheDailyPacketCountsDownGivesATierAmountAndIsRefusedTheSameDay()
        {
            using (var game = new Game())
            {
                game.Tap("OpenHongbaoButton");
                // The countdown starts at 3, and the close button stays hidden until it ends.
                Assert.Equal("3", Text("HongbaoTimer"));
                Assert.False(Game.Active("HongbaoOpenCloseButton"));
                OpenPacket(game);

                var money = Balance;
                Assert.InRange(money, 1f, 2f);
                // The amount is rounded to two places and compared to five, which checks it has
                // cents only: 1.37 passes, while 1.372 would differ in the third place.
                Assert.Equal(Math.Round(money, 2), money, 5);
                // The shortfall is 20 minus the balance, rounded to cents and cast to float so its
                // text matches; a balance of 1.37 gives 18.63.
                Assert.Equal("还差 " + (float)Math.Round(20f - money, 2) + " 元可以提现", Text("HongbaoStillNeeded"));
                // Today's date in this format, saved under IsSameDay, marks the daily packet as
                // taken today.
                Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), PlayerPrefs.GetString("IsSameDay"));
                game.Tap("HongbaoReceiveCloseButton");

                // A second tap on the same day opens no panel and leaves the balance unchanged.
                game.Tap("OpenHongbaoButton");
                Host.Run(1f);
                Assert.False(Game.Active("RedMoneyPanel"));
                Assert.Equal(money, Balance);
            }
        }

        [Fact]
        public void APacketInARunStopsTheCoinUntilItsPanelCloses()
        {
            // Level 6 has a boost segment whose packet lies on the coin's line.
            using (var game = Started(5))
            {
                // Haptics are switched on so that touching the packet logs its haptic line.
                PlayerPrefs.SetInt("is_haptics_enabled", 1);
                // The daily packet button stays hidden during a run.
                Assert.False(RedMoneyManager.instance.openHongbaoBtn.activeSelf);
                Assert.True(game.RunUntilLogged("碰触到红包了", 30f));
                // Carriage returns are removed so the two log lines match as one string whatever
                // line endings the log uses.
                Assert.Contains("碰触到红包了\nHaptic: MediumImpact", game.Log.Replace("\r", string.Empty));
                // While the panel is up, the coin's forward speed is 0 and the effects source is
                // off.
                Assert.Equal(0f, Player.CoinForwardSpeed);
                Assert.False(SoundManager.Instance.sfxSource.enabled);
                Assert.Equal(RedOpenType.InGame, RedMoneyManager.instance.mRedOpenType);

                Assert.True(Host.RunUntil(() => Game.Active("HongbaoOpenCloseButton"), 4f));
                // Closing without opening restores the coin's original forward speed, which must
                // be above 0, and turns the effects back on.
                game.Tap("HongbaoOpenCloseButton");
                Host.Frame();
                Assert.False(Game.Active("RedMoneyPanel"));
                Assert.Equal(Player.OriginalForwardSpeed, Player.CoinForwardSpeed);
                Assert.True(Player.CoinForwardSpeed > 0f);
                Assert.True(SoundManager.Instance.sfxSource.enabled);
            }
        }

        [Fact]
        public void TheShopPacketGivesItsFixedAmountEvenAfterTodaysPacket()
        {
            // The setup saves today's date under IsSameDay, as the daily packet does, before the
            // shop packet is opened.
            using (var game = new Game(g => PlayerPrefs.SetString("IsSameDay", DateTime.Now.ToString("yyyy-MM-dd"))))
            {
                game.Tap("SkinsButton");
                game.Tap("ShopHongbaoButton");
                OpenPacket(game);
                // The shop packet adds a fixed 0.5 to an empty balance.
                Assert.Equal(0.5f, Balance);
            }
        }

        [Fact]
        public void PastTheTopTierTheFailedMenusPacketGivesNothing()
        {
            using (var game = Started())
            {
                // The balance is set after the start to 19.5, half a unit below the 20 used for
                // the shortfall.
                PlayerPrefs.SetFloat("UserMoney", 19.5f);
                Past(25f, 20f);
                // A hard steer ends the run. The failed menu's packet button must show within 6 s,
                // and the pointer is released before the button is tapped.
                Steer(100f);
                Assert.True(Shows("FailedHongbaoButton", 6f));
                Host.PointerUp();
                game.Tap("FailedHongbaoButton");
                OpenPacket(game);
                // The packet shows a zero amount, and the balance stays at 19.5.
                Assert.Equal("0元", Text("HongbaoAmount"));
                Assert.Equal(19.5f, Balance);
            }
        }

        [Fact]
        public void WithdrawingMoreThanTheBalanceShowsTheNoticeAndKeepsTheBalance()
        {
            using (var game = new Game(g => PlayerPrefs.SetFloat("UserMoney", 3f)))
            {
                game.Tap("TixianButton");
                // The panel shows the saved balance of 3.
                Assert.Equal("￥ 3", Text("TixianMoney"));
                game.Tap("TixianItem500");
                // Tapping the 500 item wraps its amount text in a white colour tag, and item 1's
                // notice shows how much is left today.
                Assert.Equal("<color=\"white\">500元</color>", Find("TixianItem500").transform.Find("MoneyText").GetComponent<TextMeshProUGUI>().text);
                Assert.Equal("(今日剩余1份)", Find("TixianItem1").transform.Find("NoticeText").GetComponent<TextMeshProUGUI>().text);

                game.Tap("TixianWithdrawButton");
                // 500 is more than 3, so the not-enough notice appears; 1.1 s later it is hidden
                // and the balance is still 3.
                Assert.Equal("可提现金额不足", Text("TixianNotEnoughText"));
                Host.Run(1.1f);
                Assert.False(Game.Active("TixianNotEnough"));
                Assert.Equal(3f, Balance);

                // The record panel opens and its back button closes it; the panel's own back
                // button then closes cash-out.
                game.Tap("TixianRecordButton");
                game.Tap("TixianRecordBackButton");
                Assert.False(Game.Active("TixianRecordPanel"));
                game.Tap("TixianBackButton");
                Assert.False(Game.Active("TixianPanel"));
            }
        }
    }
}
