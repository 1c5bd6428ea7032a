using CoinRush.Components;
using CoinRush.Utilities.GameUtilities;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// The clone keeps the prefab's name, without "(Clone)": the revive layout finds the segment
    /// to restart from by comparing names.
    /// </summary>
    public static GameObject SpawnObject(GameObject prefab, Transform parent, bool worldPositionStays)
    {
        return InstantiateEntity.Perform(prefab, parent, worldPositionStays);
    }

    /// <summary>
    /// A random offset between -mod and mod.
    /// </summary>
    public static float RandomMod(float mod)
    {
        return RandomizeTransformData.GenerateRandom(mod);
    }
}
