/*
 * Holds the player's current and highest completed level, both stored through GamePrefs, and maps
 * a zero-based level number to a generator by walking cumulative LevelRange values. Initialize
 * loads both counters from GamePrefs and returns the asset for chaining, so it has to run before
 * the counters are read. IncrementLevel and UpdateHighestReached write their changes back as they
 * happen.
 */
using UnityEngine;
using System.Collections.Generic;
using HyperCasual.Extensions;
using Data = CoinRush.Data;

namespace CoinRush.Data
{
	[CreateAssetMenu(fileName = "LevelList", menuName = "[Coin Rush]/Level List Data")]
	public class LevelListData : ScriptableObject
	{
		public int CurrentLevel;
		public int HighestCompleted;
		public List<LevelGeneratorData> Levels;

		public LevelListCurrencyData currencyData;
		public static LevelListData instance;
		public void IncrementLevel()
		{
			Debug.LogFormat("LevelListData::Incrementing Level::{0} --> {1}", CurrentLevel, CalculateNextLevel());
			// The new level is written to GamePrefs right away; HighestCompleted is left untouched
			// and is only raised by UpdateHighestReached.
			CurrentLevel = CalculateNextLevel();
			GamePrefs.SetCurrentLevel(CurrentLevel);
		}

		public void UpdateHighestReached()
		{
			Debug.LogFormat("LevelListData::Updating Highest Reached::{0} --> {1}", HighestCompleted, CurrentLevel);
			// Only a strictly higher level is recorded, so replaying an earlier level never lowers
			// HighestCompleted or sends the statistic again.
			if (CurrentLevel > HighestCompleted)
			{
				HighestCompleted = CurrentLevel;
				GamePrefs.SetHighestCompletedLevel(HighestCompleted);
				HyperCasual.StatisticsService.SetStat("highest_completed_level", HighestCompleted + 1); // +1 because highest completed is 0 based which is wrong for statistics and causes issue
			}
		}

		public LevelGeneratorData GetCurrentGenerator()
		{
			Debug.LogFormat("LevelListData::Getting Current Generator", CurrentLevel);
			return GetGenerator(CurrentLevel);
		}

		public LevelGeneratorData GetGenerator(int level)
		{
			Debug.LogFormat("LevelListData::Getting Generator::Level::{0}", level);

			// count starts at -1 so that after each entry it holds the last zero-based level that
			// entry covers: ranges 3 and 2 give 2 and then 4, so levels 0 to 2 map to the first
			// entry and levels 3 to 4 to the second.
			int count = -1;
			for (int i = 0; i < Levels.Count; i++)
			{
				var data = Levels[i];
				count += data.LevelRange;

				if (count >= level)
					return data;
			}
			// Levels past the sum of all ranges keep reusing the final generator.
			return Levels.GetLast();
		}
		public LevelListData Initialize()
		{
			Debug.LogFormat("LevelListData::Initializing::{0}", name);
			CurrentLevel = GamePrefs.GetCurrentLevel();
			HighestCompleted = GamePrefs.GetHighestCompletedLevel();
			return this;
		}

		private int CalculateNextLevel()
		{
			return CurrentLevel + 1;
		}
	}
}
