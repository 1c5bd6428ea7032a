using UnityEngine;
using System;
using Utilities = CoinRush.Utilities;
using HyperCasual.Extensions;

namespace CoinRush.Data
{
	/// <summary>
	/// One weighted pack. Weight is its share of the 0-100 roll in GetPackage.
	/// </summary>
	[Serializable]
	public class LevelSegmentListData : IComparable
	{
		public int Weight;
		public SegmentListData Target;

		/// <summary>
		/// The clone keeps Weight and gets Target through InstantiateData.Perform.
		/// </summary>
		public LevelSegmentListData GetClone()
		{
			LevelSegmentListData clone = new LevelSegmentListData();
			clone.Weight = Weight;
			clone.Target = Utilities.InstantiateData.Perform(Target);
			return clone;
		}

		// compares this instance with a specified object and indicates whether this instance precedes, follows, or appears in the same position in the sort order as the specified object.
		public int CompareTo(object other)
		{
			// Orders by Weight ascending. Null sorts first, and any other type throws.
			if (other == null)
				return 1;

			LevelSegmentListData otherSegment = other as LevelSegmentListData;

			if (otherSegment != null)
				return Weight.CompareTo(otherSegment.Weight);
			else
				throw new ArgumentException("Other object is not a LevelSegmentListData instance");
		}

	}
}
