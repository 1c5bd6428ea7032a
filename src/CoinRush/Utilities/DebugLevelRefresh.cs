using CoinRush.Components;
using UnityEngine;

namespace CoinRush.Utilities
{
    public static class DebugLevelRefresh
    {
        public static void Perform()
        {
            Debug.Log($"DebugLevelRefresh::Performing");
            var level_layout = RunManager.Instance.GetComponent<LevelLayoutManager>();
            // Checked before InitializeForRun; on a first run the new end segment is destroyed,
            // otherwise the previous one.
            bool is_first = level_layout.EndSegment == null;
            // A new run of the chosen level, so its generator and its template are made anew.
            RunManager.Instance.StartType = Enums.RunStartType.New;
            RunManager.Instance.GetComponent<LevelFunnelManager>().InitializeForRun();
            // The old layout's spawn areas go with it, as when a run initializes.
            RunManager.Instance.GetComponent<SpawnAreaController>().Initialize(RunManager.Instance, System.EventArgs.Empty);
            level_layout.InitializeForRun();
            Object.Destroy(is_first ? level_layout.EndSegment.gameObject : level_layout.PreviousEndSegment.gameObject);
        }
    }
}
