/*
 * Splits each run's coin count among registered spawn areas by their row counts, then has each
 * area spawn its share. Areas register through a static event that adds to the list and the row
 * total, and the run-initializing event resets both. At run start, the total is the level's coin
 * amount plus its variance, minus the coins on the tracked tail on revive. Shares are rounded
 * down, and the leftover coins go out one at a time in descending weight order.
 */
using CoinRush.Components;
using CoinRush.Enums;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnAreaController : MonoBehaviour
{
    private List<SpawnArea> allSpawnAreas = new List<SpawnArea>();
    private int totalNumberOfRows;
    /// <summary>
    /// Default of 5 is replaced at every run start that has at least one area.
    /// </summary>
    private int totalSpawnsInLevel = 5;
    private PlayerTailManager tailMgr;

    // Start is called before the first frame update
    void Start()
    {
        SpawnArea.AnnounceSpawnArea += AddSpawnArea;
        PlayerTailManager.AnnounceTailEnabled += OnAnnounceTail;
        if (RunManager.Instance != null)
        {
            RunManager.Instance.RunStarting += HandleSpawnAreas;
            RunManager.Instance.RunInitializing += Initialize;
        }
    }

    public void Initialize(object sender, EventArgs e)
    {
        totalNumberOfRows = 0;
        allSpawnAreas.Clear();
    }

    private void HandleSpawnAreas(object sender, EventArgs e)
    {
        if (allSpawnAreas.Count == 0)
        {
            return;
        }
        int currentLevel = GetComponent<LevelFunnelManager>().CurrentLevel;
        totalSpawnsInLevel = GetComponent<LevelFunnelManager>().LevelList.currencyData.GetCurrentLevelCoinAmount(currentLevel);
        totalSpawnsInLevel += GetComponent<LevelFunnelManager>().LevelList.currencyData.GetCurrentLevelCoinVariance(currentLevel);
        //On revive, we compensate for the coins already on the Player Tail.
        if (RunManager.Instance.StartType == RunStartType.Revive && tailMgr != null)
        {
            totalSpawnsInLevel -= tailMgr.GetCurrentTailCount();
        }

        int totalCoinsAllocated = 0;
        //Generate Weights
        for (int i = 0; i < allSpawnAreas.Count; i++)
        {
            // Weight is the area's percentage of all registered rows, and both weight and share
            // are truncated: rows 2, 2, 1 with 7 coins give weights 40, 40, 20 and shares 2, 2, 1,
            // leaving 2 unallocated.
            allSpawnAreas[i].SetWeight(allSpawnAreas[i].spawnRows * 100f / totalNumberOfRows);
            int tmpWeight = (int)allSpawnAreas[i].GetWeight();
            int tmpCoinsToSpawn = (int)(totalSpawnsInLevel * tmpWeight / 100f);
            allSpawnAreas[i].SetSpawnAmount(tmpCoinsToSpawn);
            totalCoinsAllocated += tmpCoinsToSpawn;
        }

        if (totalCoinsAllocated < totalSpawnsInLevel) // If there are any coins that didn't spawn
        {
            // tmpSpawnAreas refers to the same list, so the sort reorders allSpawnAreas itself.
            List<SpawnArea> tmpSpawnAreas = allSpawnAreas;
            tmpSpawnAreas.Sort(delegate (SpawnArea p1, SpawnArea p2) { return p2.GetWeight().CompareTo(p1.GetWeight()); }); // Sort list descending
            int areaIndex = 0;
            // Continuing the example, the two 40-weight areas each gain one coin, ending at 3, 3,
            // 1; the index wraps to the first area after the last.
            while (totalCoinsAllocated < totalSpawnsInLevel) // redistribute coins
            {
                tmpSpawnAreas[areaIndex].SetSpawnAmount(tmpSpawnAreas[areaIndex].coinsToSpawn + 1);
                totalCoinsAllocated++;
                if (areaIndex == tmpSpawnAreas.Count - 1)
                {
                    areaIndex = 0;
                }
                else
                {
                    areaIndex++;
                }
            }
        }

        //Spawn AMounts
        for (int i = 0; i < allSpawnAreas.Count; i++)
        {
            allSpawnAreas[i].SpawnPoints(allSpawnAreas[i].coinsToSpawn);
        }
    }

    //Incorporating Event Subscription
    private void AddSpawnArea(SpawnArea area)
    {
        allSpawnAreas.Add(area);
        totalNumberOfRows += area.spawnRows;
    }

    private void OnAnnounceTail(bool tailEnabled, PlayerTailManager tailManager)
    {
        if (tailEnabled)
        {
            // The manager is kept only while the tail is enabled, so revive compensation is
            // skipped otherwise.
            tailMgr = tailManager;
        }
        else
        {
            tailMgr = null;
        }
    }

    //Unsubscribe for messages
    void OnDestroy()
    {
        // Without this, the static events would keep calling into this destroyed component.
        SpawnArea.AnnounceSpawnArea -= AddSpawnArea;
        if (RunManager.Instance != null)
        {
            RunManager.Instance.RunStarting -= HandleSpawnAreas;
            RunManager.Instance.RunInitializing  -= Initialize;
        }
        PlayerTailManager.AnnounceTailEnabled -= OnAnnounceTail;
    }
}
