/*
 * Maps a level index to a coin amount and a random coin variance through an inspector-edited list
 * of inclusive level intervals. Both lookups scan the list in order, use the first interval that
 * contains the index, and fall back to the last interval when none does.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using HyperCasual.Extensions;
using Data = CoinRush.Data;

namespace CoinRush.Data
{
	[CreateAssetMenu(fileName = "LevelListCurrency", menuName = "[Coin Rush]/Level List Currency Data")]
	public class LevelListCurrencyData : ScriptableObject
	{
		public List<CoinsPerLevelInterval> coinIntervals;

		public int GetCurrentLevelCoinAmount(int levelIndex)
		{
			for (int i = 0; i < coinIntervals.Count; i++)
			{
				if (levelIndex >= coinIntervals[i].startLevel && levelIndex <= coinIntervals[i].endLevel)
				{
					return coinIntervals[i].coinAmount;
				}
			}

			// An index outside every interval uses the last entry, so an empty coinIntervals list
			// throws here instead.
			return coinIntervals[coinIntervals.Count - 1].coinAmount;
		}

		public int GetCurrentLevelCoinVariance(int levelIndex)
		{
			for (int i = 0; i < coinIntervals.Count; i++)
			{
				if (levelIndex >= coinIntervals[i].startLevel && levelIndex <= coinIntervals[i].endLevel)
				{
					// The integer overload of Random.Range excludes its upper bound, so the +1
					// makes the spread symmetric: a variance of 3 yields any value from -3 through
					// 3.
					return UnityEngine.Random.Range(-coinIntervals[i].amountVariance, coinIntervals[i].amountVariance + 1);
				}
			}

			return UnityEngine.Random.Range(-coinIntervals[coinIntervals.Count - 1].amountVariance, coinIntervals[coinIntervals.Count - 1].amountVariance + 1);

		}
	}
}
