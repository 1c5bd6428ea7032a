/*
 * Holds a serializable float range and draws a value between Min and Max with Unity's float
 * Random.Range.
 */
using System;
using Random = UnityEngine.Random;

namespace HyperCasual.Core.Data
{
    /// <summary>
    /// A float range.
    /// </summary>
    [Serializable]
    public struct Interval
    {
        public float Min;
        public float Max;

        public Interval(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float GetRandom()
        {
            return Random.Range(Min, Max);
        }
    }
}
