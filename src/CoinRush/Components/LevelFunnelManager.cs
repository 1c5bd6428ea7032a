/*
 * Tracks level progression through a LevelListData. Initialize chooses the list, taking the A/B
 * configuration's list when one exists, and works on an instantiated copy. InitializeForRun takes
 * the current level's generator, which GenerateLayoutTemplate asks for the segment prefab
 * sequence. HandleRunCompleted advances the level and shows an ad.
 */
using System.Collections.Generic;
using CoinRush.Components.ABTest;
using CoinRush.Data;
using CoinRush.Extensions;
using CoinRush.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace CoinRush.Components
{
  public class LevelFunnelManager : MonoBehaviour
  {
    public LevelListData LevelList;
    public LevelGeneratorData CurrentGenerator { get; private set; }

    public int CurrentLevel => LevelList.CurrentLevel;

    public List<GameObject> GenerateLayoutTemplate()
    {
      // Depends on InitializeForRun having set CurrentGenerator first.
      return CurrentGenerator.GenerateSequence();
    }

    public void HandleRunCompleted()
    {
      Debug.Log("过关");
      LevelList.UpdateHighestReached();
      LevelList.IncrementLevel();

      // Checks the level after incrementing: finishing level 3 makes it 4, which is even, so the
      // rewarded video is shown; odd levels get the full-screen video.
      if (LevelList.CurrentLevel % 2 == 0)
        CalralorSDKManager.instance.ShowrewardVideo();
      else
        CalralorSDKManager.instance.ShowfullVideo();
    }

    public void HandleRunFailed()
    {
      Debug.Log("LevelFunnelManager::Handling Run Failed");
    }

    public void InitializeForRun()
    {
      Debug.Log("LevelFunnelManager::Initializing For Run");

      CurrentGenerator = LevelList.GetCurrentGenerator();
    }

    public void Initialize()
    {
      Debug.Log("LevelFunnelManager::Initializing");

      // Works on an instantiated copy of the level list the A/B test chose (the assigned one
      // without a test), not the asset it was given.
      LevelList = InstantiateData.Perform<LevelListData>(FindLevelList()).Validate().Initialize();
    }

    private LevelListData FindLevelList()
    {
      // Without an optimization config, the inspector-assigned list is the one copied.
      if (!LevelOptimizationConfig.Exists)
      {
        return LevelList;
      }

      return LevelOptimizationConfig.Instance.LevelsList;
    }
  }
}
