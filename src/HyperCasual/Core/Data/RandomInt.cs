/*
 * Holds a serializable int range that is drawn inclusively of both ends.
 */
using System;
using Random = UnityEngine.Random;

namespace HyperCasual.Core.Data
{
    /// <summary>
    /// An inclusive int range.
    /// </summary>
    [Serializable]
    public struct RandomInt
    {
        public int Min;
        public int Max;

        public bool IsZero()
        {
            return Min == 0 && Max == 0;
        }

        public int GetRandom()
        {
            // Max + 1 is passed because the int overload excludes its upper bound: Min 2 and Max 4
            // yield 2, 3 or 4.
            return Random.Range(Min, Max + 1);
        }
    }
}
