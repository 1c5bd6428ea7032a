/*
 * Builds level data assets in memory with ScriptableObject.CreateInstance and calls their lookups
 * directly, with no running game.
 */
using System;
using System.Collections.Generic;
using CoinRush.Data;
using CoinRush.Extensions;
using UnityEngine;
using Xunit;

namespace CoinRush.Tests
{
    // The rules a level rests on: which generator a level gets and how many coins it spawns.
    public class LevelDataTests
    {
        [Fact]
        public void GeneratorIsChosenByCumulativeRangesAndTheLastIsReused()
        {
            var first = new LevelGeneratorData { LevelRange = 3 };
            var second = new LevelGeneratorData { LevelRange = 5 };
            var list = ScriptableObject.CreateInstance<LevelListData>();
            list.Levels = new List<LevelGeneratorData> { first, second };

            // Ranges add up. The first generator covers levels 0 to 2 and the second covers 3 to
            // 7. Level 40 lies past both, so it reuses the last generator.
            Assert.Same(first, list.GetGenerator(0));
            Assert.Same(first, list.GetGenerator(2));
            Assert.Same(second, list.GetGenerator(3));
            Assert.Same(second, list.GetGenerator(7));
            Assert.Same(second, list.GetGenerator(40));
        }

        [Fact]
        public void ALevelListWithoutLevelsIsRefused()
        {
            var list = ScriptableObject.CreateInstance<LevelListData>();
            list.Levels = new List<LevelGeneratorData>();

            // Validating an empty level list throws a NullReferenceException.
            Assert.Throws<NullReferenceException>(() => list.Validate());
        }

        [Fact]
        public void CoinsComeFromTheLevelsIntervalOrTheLastOne()
        {
            var currency = ScriptableObject.CreateInstance<LevelListCurrencyData>();
            currency.coinIntervals = new List<CoinsPerLevelInterval>
            {
                new CoinsPerLevelInterval { startLevel = 0, endLevel = 4, coinAmount = 10, amountVariance = 0 },
                new CoinsPerLevelInterval { startLevel = 5, endLevel = 9, coinAmount = 20, amountVariance = 2 },
            };

            // Each level takes its coin amount from the interval containing it. Level 30 lies past
            // every interval and takes the last one's amount.
            Assert.Equal(10, currency.GetCurrentLevelCoinAmount(4));
            Assert.Equal(20, currency.GetCurrentLevelCoinAmount(5));
            Assert.Equal(20, currency.GetCurrentLevelCoinAmount(30));
            // An interval with zero variance gives 0.
            Assert.Equal(0, currency.GetCurrentLevelCoinVariance(0));
            // The variance is random, so it is drawn 50 times, and each draw must fall within plus
            // or minus 2.
            for (int i = 0; i < 50; i++)
            {
                Assert.InRange(currency.GetCurrentLevelCoinVariance(7), -2, 2);
            }
        }
    }
}
