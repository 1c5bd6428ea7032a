/*
 * Tests the coin balance and the skin shop through a launched game. Launch writes coins, the
 * highest completed level and the selected skin into prefs before start-up, and Shop then opens
 * the skins screen. Ui reaches a screen object through the LevelInterfaceManager field named after
 * that screen, plus a child path. Text, Frame and Worn use it to read what the shop shows and what
 * the coin wears, and each test checks these and the saved prefs after its taps.
 */
using System.Linq;
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Skins;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CoinRush.Tests
{
    // The coin balance and the skin shop, opened from the start menu.
    public class SkinShopTests
    {
        /// <summary>
        /// The frame colour of the selected skin, which Assert.Equal compares exactly.
        /// </summary>
        private static readonly Color Gold = new Color(1f, 0.85f, 0.06f, 1f);

        /// <summary>
        /// The default of −1 leaves even the first level uncompleted, so only the first skin is
        /// open, and the empty name selects no skin.
        /// </summary>
        private static Game Launch(int coins = 0, int highestLevel = -1, string selected = "")
        {
            return new Game(g =>
            {
                PlayerPrefs.SetInt("Currency", coins);
                PlayerPrefs.SetInt("HighestCompletedLevel", highestLevel);
                PlayerPrefs.SetString("selected_screen", selected);
            });
        }

        private static Game Shop(int coins = 0, int highestLevel = -1)
        {
            var game = Launch(coins, highestLevel);
            game.Tap("SkinsButton");
            return game;
        }

        /// <summary>
        /// GetField finds only a public instance field with exactly this name; its value is cast to
        /// GameObject, and Find follows the slash-separated path from there.
        /// </summary>
        private static GameObject Ui(string screen, string path) =>
            ((GameObject)typeof(LevelInterfaceManager).GetField(screen).GetValue(LevelInterfaceManager.Instance)).transform.Find(path).gameObject;

        /// <summary>
        /// TMP text is tried first, then the legacy UI Text.
        /// </summary>
        private static string Text(string screen, string path)
        {
            var go = Ui(screen, path);
            var tmp = go.GetComponent<TMP_Text>();
            return tmp != null ? tmp.text : go.GetComponent<Text>().text;
        }

        private static Color Frame(string skin) => Ui("SkinsScreen", "Scroll/SkinGrid/" + skin + "/Frame").GetComponent<Image>().color;

        /// <summary>
        /// The name of the coin's current mesh identifies the skin it wears.
        /// </summary>
        private static string Worn() => Coin.Instance.MaterialAndMeshHolder.GetComponent<MeshFilter>().mesh.name;

        [Fact]
        public void TheBalanceIsShownAndAVideoForAnUnaffordableSkinAddsAndSavesCoins()
        {
            using (var game = Shop(coins: 95))
            {
                Assert.Equal("95", Text("SkinsScreen", "ShopCoins"));

                game.Tap("Skin10");

                // With 95 coins, the premium skin shows its premium message rather than a level
                // condition.
                Assert.True(Game.Active("SkinConditionScreen") && Game.Active("PremiumMessage"));
                Assert.False(Game.Active("LevelsMessage"));
                game.Tap("WatchVideoButton");
                // One video adds 10 coins, so 95 becomes 105, both saved and shown.
                Assert.Equal(105, PlayerPrefs.GetInt("Currency"));
                Assert.Equal("105", Text("SkinsScreen", "ShopCoins"));
            }
        }

        [Fact]
        public void WithNoConnectionNoVideoLoadsAndTheVideoButtonAddsNoCoins()
        {
            // The connection is cut in setup, before launch, so no video can load.
            using (var game = new Game(g => { Host.InternetReachable = false; PlayerPrefs.SetInt("Currency", 95); }))
            {
                game.Tap("SkinsButton");
                game.Tap("Skin10");
                game.Tap("WatchVideoButton");
                // The failure must be logged within 12 s, and the balance stays at 95.
                Assert.True(game.RunUntilLogged("金币不足，看视频获得金币失败", 12f));
                Assert.Equal(95, PlayerPrefs.GetInt("Currency"));
            }
        }

        [Fact]
        public void AfterARewardTheCoinIconsFlyToTheBalance()
        {
            using (var game = Launch())
            {
                // The manager is found before the wheel turns so that its coins can be followed.
                var reward = Object.FindObjectOfType<RewardAnimationManager>();
                game.Tap("LuckyWheelButton");
                game.Tap("Turn_Wheel_Btn");
                // All coin icons must appear within 6 s, and none may yet sit at the balance
                // position.
                Assert.True(Host.RunUntil(() => reward.coins.All(c => c.gameObject.activeSelf), 6f));
                Assert.DoesNotContain(reward.coins, c => c.localPosition == reward.rewardCoinPosition.localPosition);

                // All of them must then reach that position within 2 s.
                Assert.True(Host.RunUntil(() => reward.coins.All(c => c.localPosition == reward.rewardCoinPosition.localPosition), 2f));
            }
        }

        [Fact]
        public void ALockedSkinShowsItsCondition()
        {
            using (var game = Shop())
            {
                game.Tap("Skin02");

                // With no level completed, Skin02 asks for one level and shows neither the video
                // nor the premium option.
                Assert.Equal("需要 通过 1 关", Text("SkinConditionScreen", "TextPanel/LevelsMessage"));
                Assert.False(Game.Active("WatchVideoButton") || Game.Active("PremiumMessage"));
            }
        }

        [Fact]
        public void TheShopListsEverySkinWithFramesLocksAndCounts()
        {
            using (Shop(highestLevel: 0))
            {
                // With level 0 completed, Skin01 is selected in gold, Skin02 is unlocked in white,
                // and Skin03 is locked in grey with a two-level condition.
                Assert.Equal(Gold, Frame("Skin01"));
                Assert.Equal(Color.white, Frame("Skin02"));
                Assert.Equal(new Color(0.27f, 0.27f, 0.26f, 1f), Frame("Skin03"));
                Assert.Equal("通过 2 关", Text("SkinsScreen", "Scroll/SkinGrid/Skin03/RegularInfo/LockText"));
                // Two of twelve skins are unlocked: the count text, the fill of 2/12 (about 0.167)
                // and the split labels must all agree.
                Assert.Equal("2/12", Text("SkinsScreen", "Count"));
                Assert.Equal(2f / 12, Ui("SkinsScreen", "ProgressFill").GetComponent<Image>().fillAmount);
                Assert.Equal("2", Text("SkinsScreen", "UnlockedSkins"));
                Assert.Equal(" / 12", Text("SkinsScreen", "TotalSkins"));
                // Every skin in the list has an active tile named by its id.
                Assert.All(SkinsState.instance.skinsData.list, skin => Assert.True(Game.Active(skin.id)));
            }
        }

        [Fact]
        public void SelectingAnUnlockedSkinSavesItAndReskinsTheCoin()
        {
            using (var game = Shop(highestLevel: 1))
            {
                // The coin's face target is off while the default skin is worn.
                var face = Coin.Instance.GetComponent<CoinFace>().ChangeTarget.gameObject;
                Assert.False(face.activeSelf);

                // One tap on an unlocked skin saves it, swaps the mesh and material, turns the
                // face on and moves the gold frame to it.
                game.Tap("Skin03");

                Assert.Equal("Skin03", PlayerPrefs.GetString("selected_screen"));
                Assert.Equal("Skin03", Worn());
                Assert.Equal("Skin03", Coin.Instance.MaterialAndMeshHolder.GetComponent<MeshRenderer>().material.name);
                Assert.True(face.activeSelf);
                Assert.Equal(Gold, Frame("Skin03"));
            }
        }

        [Fact]
        public void APremiumSkinIsBoughtWithEnoughCoinsThenSelected()
        {
            using (var game = Shop(coins: 350))
            {
                // 350 coins cover the 300 price, so the purchase leaves 50, puts the skin on and
                // logs its achievement.
                game.Tap("Skin12");
                Assert.Equal("300", Text("PurchaseSkinScreen", "Price"));
                Assert.Equal("350 金币", Text("PurchaseSkinScreen", "Balance"));

                game.Tap("PurchaseButton");

                Assert.Equal(50, PlayerPrefs.GetInt("Currency"));
                Assert.Equal("Skin12", Worn());
                Assert.True(game.Logged("achievement YOUR_ACHIEVEMENT_ID_5"));
                game.Tap("SkinsCloseButton");
                // The purchase is reported as the visit result only once the shop closes.
                Assert.True(game.Logged("visitResult=purchased"));
            }
        }

        [Fact]
        public void TheShopIsLeftByCloseAndByTheSelectedSkin()
        {
            using (var game = Shop())
            {
                game.Tap("SkinsCloseButton");
                // Closing logs the interstitial line and a visit with no result, then hides the
                // shop.
                Assert.True(game.Logged("播放原生插屏视频") && game.Logged("visitResult=nothing"));
                Assert.False(Game.Active("SkinsScreen"));

                game.Tap("SkinsButton");
                // Tapping the skin already worn also closes the shop.
                game.Tap("Skin01");
                Assert.False(Game.Active("SkinsScreen"));
            }
        }

        [Fact]
        public void ASkinUnlockedByALevelIsOfferedAndWornFromTheShop()
        {
            using (var game = Launch())
            {
                game.Tap("StartRunMenu");
                // Finishing the first level must offer Skin02 on the completed menu within 40 s
                // and log its achievement.
                Assert.True(Host.RunUntil(() => Game.Active("NewSkinButton"), 40f));
                Assert.Equal("Skin02", Ui("LevelCompletedMenu", "NewSkinButton").GetComponent<Image>().sprite.name);
                Assert.True(game.Logged("achievement YOUR_ACHIEVEMENT_ID_6"));

                // Tapping the offer opens the shop with Skin02 saved and worn.
                game.Tap("NewSkinButton");

                Assert.True(Game.Active("SkinsScreen"));
                Assert.Equal("Skin02", PlayerPrefs.GetString("selected_screen"));
                Assert.Equal("Skin02", Worn());
            }
        }

        [Fact]
        public void TheDebugToggleUnlocksEverySkinUntilToggledOff()
        {
            using (var game = Launch())
            {
                // The toggle unlocks all 12 skins; toggled off again, only the first remains.
                game.Tap("SkinUnlockButton");
                game.Tap("SkinsButton");
                Assert.Equal("12/12", Text("SkinsScreen", "Count"));
                game.Tap("SkinsCloseButton");
                game.Tap("SkinUnlockButton");
                game.Tap("SkinsButton");
                Assert.Equal("1/12", Text("SkinsScreen", "Count"));
            }
        }

        [Fact]
        public void CoinsAreSpentOnlyWhenEnoughAndNeverGoBelowZero()
        {
            using (Launch(coins: 30))
            {
                var coins = GameCurrencyManager.Instance;
                // 31 is more than 30, so the purchase fails and nothing is spent; exactly 30
                // succeeds and leaves 0.
                Assert.False(coins.AttemptPurchase(31));
                Assert.Equal(30, coins.CurrentAmount);
                Assert.True(coins.AttemptPurchase(30));
                // Adding −5 to a balance of 0 is held at 0 rather than saved as −5.
                coins.Add(-5);
                Assert.Equal(0, PlayerPrefs.GetInt("Currency"));
            }
        }

        [Fact]
        public void TheSavedSkinIsWornAtStartOnlyWhileUnlocked()
        {
            // Skin03 is open at highest level 1, so it is worn; with no level completed, the coin
            // falls back to Skin01.
            using (Launch(highestLevel: 1, selected: "Skin03"))
                Assert.Equal("Skin03", Worn());
            using (Launch(selected: "Skin03"))
                Assert.Equal("Skin01", Worn());
        }
    }
}
