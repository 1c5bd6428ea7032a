using UnityEngine;

namespace CoinRush.Data
{
    /// <summary>
    /// The fixed segment prefabs every layout uses, and where the coin starts. The Revive prefab
    /// must be named "Revive": the revive layout finds it by name.
    /// </summary>
    [CreateAssetMenu(fileName = "CommonSegments", menuName = "[Coin Rush]/Common Segment Data")]
    public class CommonSegmentData : ScriptableObject
    {
        public Vector3 CoinStartPosition;
        public GameObject StartNewRun;
        public GameObject StartContinueRun;
        public GameObject Revive;
        public GameObject End;
    }
}
