using System;

namespace CoinRush.Data
{
    /// <summary>
    /// One row of the coins-per-level table; both level bounds are inclusive.
    /// </summary>
    [Serializable]
    public class CoinsPerLevelInterval
    {
        public int startLevel;
        public int endLevel;
        public int coinAmount;
        public int amountVariance;
    }
}
