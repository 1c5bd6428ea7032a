/*
 * Clones a GameObject, logs the source's name, and renames the clone to that name through SetName
 * instead of Unity's default clone name. AndGet does the same and returns the clone's component of
 * type T.
 */
using UnityEngine;
using HyperCasual.Extensions;

namespace CoinRush.Utilities.GameUtilities
{
    public static class InstantiateEntity
    {
        public static T AndGet<T>(GameObject target) where T : Component
        {
            // GetComponent yields null when the clone has no T component.
            return Perform(target).GetComponent<T>();
        }
    
        public static GameObject Perform(GameObject target)
        {
            Debug.LogFormat("Instantiating::{0}", target.name);
            return Object.Instantiate(target).SetName(target.name);
        }

        /// <summary>
        /// The same, with the clone placed under parent.
        /// </summary>
        public static GameObject Perform(GameObject target, Transform parent, bool worldPositionStays)
        {
            Debug.LogFormat("Instantiating::{0}", target.name);
            return Object.Instantiate(target, parent, worldPositionStays).SetName(target.name);
        }
    }
}
