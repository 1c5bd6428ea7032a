/*
 * Turns a segment's start and end points into trigger boxes on the SegmentMarkers layer and
 * attaches SegmentStart and SegmentEnd components to them. Each call adds new colliders and
 * components, so calling it twice on one segment leaves duplicates.
 */
using UnityEngine;
using HyperCasual.Extensions;
using CoinRush.Data;

namespace CoinRush.Extensions
{
	public static class SegmentMarkerExtensions
	{
		public static Segment AddMarkers(this Segment segment)
		{
			var collider = segment.StartPos.gameObject.AddComponent<BoxCollider>();
			// The box is 10 wide and 100 tall but only 1 deep along z, and as a trigger it reports
			// overlaps without blocking movement.
			collider.size = new Vector3(10f, 100f, 1f);
			collider.isTrigger = true;
			collider.gameObject.SetLayer("SegmentMarkers");
			collider.gameObject.AddComponent<CoinRush.Components.SegmentStart>();

			collider = segment.EndPos.gameObject.AddComponent<BoxCollider>();
			collider.size = new Vector3(10f, 100f, 1f);
			collider.isTrigger = true;
			collider.gameObject.SetLayer("SegmentMarkers");
			collider.gameObject.AddComponent<CoinRush.Components.SegmentEnd>();

			return segment;
		}
	}
}
