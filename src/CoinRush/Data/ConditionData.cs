using System;

namespace CoinRush.Data
{
    /// <summary>
    /// A skin's unlock requirement: for a normal skin, value is the number of levels to complete;
    /// for a premium skin, its coin price.
    /// </summary>
    [Serializable]
    public class ConditionData
    {
        public int value;
        public string description;

        public bool DidComplete
        {
            get { return GamePrefs.GetHighestCompletedLevel() + 1 >= value; }
        }

        public bool IsComplete(int progress)
        {
            return progress >= value;
        }
    }
}
