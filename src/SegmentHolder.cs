using CoinRush.Components;
using UnityEngine;

/// <summary>
/// Holds the segments of the GM prototype flow as its children.
/// </summary>
public class SegmentHolder : MonoBehaviour
{
    public static SegmentHolder Inst;

    private void Awake()
    {
        Inst = this;
    }

    /// <summary>
    /// Re-arms the segments for a new attempt: the entry and exit markers the coin switched off
    /// fire again and moving pieces return to a start pose.
    /// </summary>
    public void Reset()
    {
        foreach (var marker in GetComponentsInChildren<SegmentStart>(true))
            marker.GetComponent<Collider>().enabled = true;
        foreach (var marker in GetComponentsInChildren<SegmentEnd>(true))
            marker.GetComponent<Collider>().enabled = true;
        foreach (var mover in GetComponentsInChildren<Mover>())
            mover.Reset();
    }
}
