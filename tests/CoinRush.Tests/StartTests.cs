using Xunit;

namespace CoinRush.Tests
{
    public class StartTests
    {
        [Fact]
        public void ATapOnTheStartMenuRollsTheCoinIntoTheFirstSegment()
        {
            using (var game = new Game())
            {
                Assert.True(Game.Active("StartRunMenu"));

                game.Tap("StartRunMenu");

                Assert.False(Game.Active("StartRunMenu"));
                Assert.True(game.RunUntilLogged("++++Last Segment ::Straight", 10f));
            }
        }
    }
}
