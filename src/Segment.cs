using UnityEngine;

/// <summary>
/// Root of every track segment prefab (start, revive and end segments included). A segment is
/// placed so its StartPos lands on the previous segment's EndPos.
/// </summary>
public class Segment : MonoBehaviour
{
    public Transform StartPos;
    public Transform EndPos;
}
