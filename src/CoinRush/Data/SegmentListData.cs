/*
 * Asset that pairs an ordered list of segment prefabs with a shuffle mode deciding whether
 * segments are taken in order or picked at random.
 */
using UnityEngine;
using System.Collections.Generic;
using CoinRush.Enums;

namespace CoinRush.Data
{
	[CreateAssetMenu(fileName = "SegmentList", menuName = "[Coin Rush]/Segment List Data")]
	public class SegmentListData : ScriptableObject
	{
		public ShuffleType Shuffle;
		public List<GameObject> Segments;
	}
}
