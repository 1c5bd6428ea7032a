/*
 * Copies the segments in stored order for Linear, or applies Shuffle to the copy for any other
 * type; data.Segments itself stays in its order.
 */
using CoinRush.Data;
using HyperCasual.Extensions;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CoinRush.Utilities.TestUtilities
{
    public static class GenerateTestSegmentList
    {
        public static List<GameObject> Perform(SegmentListData data)
        {
            return data.Shuffle == Enums.ShuffleType.Linear ?
                data.Segments.ToList() : data.Segments.ToList().Shuffle();
        }
    }
}
