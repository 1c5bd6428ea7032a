/*
 * Wraps GameObject setters so each returns its target and calls can be chained, as in
 * go.SetName("Coin").SetActiveState(true).
 */
using UnityEngine;

namespace HyperCasual.Extensions
{
    /// <summary>
    /// Setters that return the GameObject, for chaining.
    /// </summary>
    public static class GameObjectExtensions
    {
        public static GameObject SetActiveState(this GameObject target, bool value)
        {
            target.SetActive(value);
            return target;
        }

        /// <summary>
        /// Same as SetActiveState, under a second name.
        /// </summary>
        public static GameObject SetActiveSelf(this GameObject target, bool value)
        {
            return target.SetActiveState(value);
        }

        public static GameObject SetName(this GameObject target, string value)
        {
            target.name = value;
            return target;
        }

        public static GameObject SetLayer(this GameObject target, string layerName)
        {
            // The layer number comes from LayerMask.NameToLayer looking up the name.
            target.layer = LayerMask.NameToLayer(layerName);
            return target;
        }
    }
}
