/*
 * Picks segments from data.Target.Segments by index, in the given order, and repeated indices
 * repeat a segment; for example, [2, 0, 2] yields segments 2, 0 and 2.
 */
using CoinRush.Data;
using System.Collections.Generic;
using UnityEngine;

namespace CoinRush.Utilities.TestUtilities
{
    public static class GenerateTestLayout
    {
        public static List<GameObject> Perform(LevelSegmentListData data, List<int> selected_indices)
        {
            var selected_segments = new List<GameObject>();
            foreach (var index in selected_indices)
            {
                selected_segments.Add(data.Target.Segments[index]);
            }
            return selected_segments;
        }
    }
}
