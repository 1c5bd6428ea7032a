/*
 * A MonoBehaviour with no members; it adds no behaviour itself.
 */
using UnityEngine;

namespace CoinRush.Components
{
	public class SegmentFloor : MonoBehaviour {
	
	}
}
