using UnityEngine;
using System.Collections.Generic;
using System;
using HyperCasual.Core.Data;
using HyperCasual.Events;
using CoinRush.Extensions;
using HyperCasual.Extensions;
using Data = CoinRush.Data;
using System.Linq;
using Utilities = CoinRush.Utilities;

namespace CoinRush.Data
{
	/// <summary>
	/// One generator per entry in a level list; GetGenerator gives it LevelRange consecutive
	/// levels.
	/// </summary>
	[System.Serializable]
	public class LevelGeneratorData
	{
		/// <summary>
		/// HOW/WHEN it is used is the level manager's decision
		/// </summary>
		public int LevelRange;

		public RandomInt SegmentCount;
		public int CoinsToSpawn;

		public List<LevelSegmentListData> Packages;
		public List<GameObject> PreviousSequence { get; private set; }

		/// <summary>
		/// Builds one level's segment order. Segments are popped only from the lists returned by
		/// GetSortedClone and GetClone, never from Packages directly. The result is kept in
		/// PreviousSequence to steer the next call away from repeats.
		/// </summary>
		public List<GameObject> GenerateSequence()
		{
			// A zero SegmentCount means one slot per segment across all packages; e.g. packs of 4
			// and 6 segments give a length of 10.
			int length = SegmentCount.IsZero() ? GenerateSegmentSum() : SegmentCount.GetRandom();
			List<GameObject> sequence = new List<GameObject>(length);

			List<LevelSegmentListData> packages = Packages.GetSortedClone();
			List<LevelSegmentListData> final_packages = GenerateFinalPackages(packages);

			// An emptied pack is refilled in GetSegmentList, so the length can exceed the number
			// of distinct segments.
			while (sequence.Count < length)
			{
				SegmentListData segment_list = GetSegmentList(final_packages, packages);
				GameObject target = segment_list.Shuffle == CoinRush.Enums.ShuffleType.Random ? GetRandomSegment(segment_list, 0)
														: segment_list.Segments.PopFirst();
				sequence.Add(target);
			}
			
			// Stored as a separate list, so changes to the returned list do not alter the
			// comparison in GetRandomSegment.
			PreviousSequence = sequence.ToList();
			return sequence;
		}

		private int GenerateSegmentSum()
		{
			int sum = 0;
			foreach (var item in Packages)
			{
				sum += item.Target.Segments.Count;
			}

			return sum;
		}

		/// <summary>
		/// Makes up to Count random tries for a segment not used in the previous level, then takes
		/// any random one. Step counts tries, not positions.
		/// </summary>
		private GameObject GetRandomSegment(SegmentListData segment_list, int step)
		{
			// two possible checks for escape early:
			// 1. if the step [based on the segment list] is greater than or equal to the list's count: meaning this has reached the end of the segment list (guarantees it is the same, which is better than none at all)
			// 2. if the previous sequence list is null or empty > there is no previous list to compare against for similarities
			if (step >= segment_list.Segments.Count || PreviousSequence.IsNullOrEmpty())
				return segment_list.Segments.PopRandom();

			int random_index = segment_list.Segments.GetRandomIndex();
			bool is_similar = PreviousSequence.Contains(segment_list.Segments[random_index]);
			if (!is_similar)
				return segment_list.Segments.Pop(random_index);
			
			return GetRandomSegment(segment_list, step + 1);
		}

		private SegmentListData GetSegmentList(List<LevelSegmentListData> final_packages, List<LevelSegmentListData> sorted_packages)
		{
			// The roll runs from 0 to 100 against the running weight sum. Weights totalling 100
			// cover every roll; a lower total sends leftover rolls to the last pack with a
			// warning.
			float roll = UnityEngine.Random.Range(0f, 1f) * 100f;
			var data = final_packages.GetPackage((int)roll);
			if (!data.Target.Segments.IsEmpty())
				return data.Target;
			// Both lists share the same order, since final_packages is built index by index from
			// sorted_packages.
			int index = final_packages.IndexOf(data);
			data.Target = Utilities.InstantiateData.Perform(sorted_packages[index].Target);
			return data.Target;
		}

		private static List<LevelSegmentListData> GenerateFinalPackages(List<LevelSegmentListData> sorted_packages)
		{
			List<LevelSegmentListData> final_packages = new List<LevelSegmentListData>(sorted_packages.Count);
			for (int i = 0; i < sorted_packages.Count; i++)
				final_packages.Add(sorted_packages[i].GetClone());
			return final_packages;
		}
	}
}
