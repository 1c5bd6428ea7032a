/*
 * Plays one level in a hosted game, restarts it, then checks that the privacy answer, level
 * progress and coin balance all survive the restart.
 */
using CoinRush.Components.GameComponents;
using UnityEngine;
using Xunit;

namespace CoinRush.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheLevelCoinsAndPrivacyAnswerAreKeptForTheNextLaunch()
        {
            using (var game = new Game())
            {
                Assert.True(Host.RunUntil(() => Game.Active("AgreePrivacyButton"), 5f));
                game.Tap("AgreePrivacyButton");
                game.Tap("StartRunMenu");
                Assert.True(Play.Shows("LevelCompletedMenu", 30f));
                int coins = GameCurrencyManager.Instance.CurrentAmount;
                game.Restart();
                // Four seconds of startup gives the privacy panel time to appear if the earlier
                // answer was lost.
                Host.Run(4f);
                Assert.False(Game.Active("PrivacyPanel"));
                game.Tap("StartRunMenu");
                Host.Run(0.1f);
                // The coins > 0 check keeps the balance comparison from passing when no coins were
                // earned.
                Assert.True(Play.Text("LevelName") == "等级 2" && GameCurrencyManager.Instance.CurrentAmount == coins && coins > 0);
            }
        }
    }
}
