/*
 * Clones a ScriptableObject so edits to the copy leave the source asset untouched, logging the
 * source's name and giving it to the copy.
 */
using UnityEngine;
using CoinRush.Extensions;

namespace CoinRush.Utilities
{
    public static class InstantiateData
    {
        public static T Perform<T>(T target) where T : ScriptableObject
        {
            Debug.LogFormat("Instantiating::{0}", target.name);
            return Object.Instantiate(target).SetName(target.name);
        }
    }
}
