/*
 * Picks one package from a weighted list by summing weights in list order until the sum reaches
 * the roll.
 */
using UnityEngine;
using System.Collections.Generic;
using HyperCasual.Extensions;
using CoinRush.Data;

namespace CoinRush.Extensions
{
	public static class LevelSegmentListGetExtensions
	{
		public static LevelSegmentListData GetPackage(this List<LevelSegmentListData> list, int roll)
		{
			int weightSum = 0;

			for (int i = 0; i < list.Count; i++)
			{
				weightSum += list[i].Weight;
				// Weights 20, 30 and 50 with a roll of 45 give sums 20 and then 50, so the second
				// entry wins; a roll past the total falls through to the last entry.
				if (weightSum >= roll)
					return list[i];
			}
			Debug.LogWarningFormat("Given roll [{0}] exceeds list weights; returning last value", roll);
			return list.GetLast();
		}
	}
}
