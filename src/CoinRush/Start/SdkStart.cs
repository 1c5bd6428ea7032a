using System.Collections.Generic;
using CoinRush.Components;
using CoinRush.Components.ABTest;
using HyperCasual;
using HyperCasual.PsdkSupport;
using UnityEngine;

namespace CoinRush.Start
{
    /// <summary>
    /// The game's SDK start: tells the PSDK the app is ready and runs the level-funnel A/B test,
    /// whose group picks the level list the funnel plays.
    /// </summary>
    internal static class SdkStart
    {
        internal static void Build(PSDKWrapper psdk, GameObject runObject)
        {
            PSDKWrapper.AppIsReady = true;
            psdk.TellPsdkAppIsReady();

            var abTest = GameStart.Child(null, "ABTest", typeof(ABTestController), typeof(LevelOptimizationConfig));
            var config = abTest.GetComponent<LevelOptimizationConfig>();
            config.LevelsListDefault = runObject.GetComponent<LevelFunnelManager>().LevelList;
            // The B funnel's own levels are not in the project: it plays the same levels under its own name.
            config.LevelsListOptimized = Object.Instantiate(config.LevelsListDefault);
            config.LevelsListOptimized.name = "LevelListOptimized";

            var controller = abTest.GetComponent<ABTestController>();
            controller.abTestData = ScriptableObject.CreateInstance<ABTestData>();
            controller.abTestData.name = "LevelFunnelTest";
            controller.abTestData.test_key = LevelOptimizationConfig.AbTest.testKey;
            controller.abTestData.validResponses = new List<string> { LevelOptimizationConfig.AbTest.inactive, LevelOptimizationConfig.AbTest.active };
            // Once the scene is awake, before the funnel takes its level list.
            runObject.GetComponent<RunManager>().GameInitializing += (sender, args) => controller.ABTestInitialize();
        }
    }
}
