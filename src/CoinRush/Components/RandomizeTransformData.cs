/*
 * Adds a random offset to the local position, Euler angles and scale, each axis taken from an
 * interval running from minus to plus that axis's range. The offsets add to the current values, so
 * every call to Initialize stacks another offset onto the last.
 */
using UnityEngine;

using CoinRush.Cameras.Settings;
using CoinRush.Extensions;
using CoinRush.Inputs.Settings;
using HyperCasual.Core.Data;

namespace CoinRush.Components
{
    /// <summary>
    /// Randomize Transform Data.
    /// </summary>
    public class RandomizeTransformData : MonoBehaviour
    {
        /// <summary>
        /// The position range.
        /// </summary>
        public Vector3 PositionRange;

        /// <summary>
        /// The rotation range.
        /// </summary>
        public Vector3 RotationRange;

        /// <summary>
        /// The scale range.
        /// </summary>
        public Vector3 ScaleRange;

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public RandomizeTransformData Initialize()
        {
            transform.localPosition += GenerateRandom(PositionRange);
            transform.localEulerAngles += GenerateRandom(RotationRange);
            // Scale is offset by addition, not multiplication: a ScaleRange axis of 0.2 on a
            // current scale of 1 adds an offset from the interval -0.2 to 0.2.
            transform.localScale += GenerateRandom(ScaleRange);

            // Returning the component lets the call be chained.
            return this;
        }

        private Vector3 GenerateRandom(Vector3 range)
        {
            return new Vector3(
                GenerateRandom(range.x),
                GenerateRandom(range.y),
                GenerateRandom(range.z));
        }

        internal static float GenerateRandom(float range)
        {
            return new Interval(-range, range).GetRandom ();
        }
    }
}
