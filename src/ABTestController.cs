/*
 * Subscribes to AbTestService configuration events, starts the service with abTestData, and hands
 * each result string to the config singleton whose test key matches.
 */
using UnityEngine;
using HyperCasual;
using CoinRush.Components.ABTest;

using TabTale.Plugins.PSDK;
using HyperCasual.PsdkSupport;

public class ABTestController : MonoBehaviour
{
    public ABTestData abTestData;
    public static ABTestController instance;
    bool waitingForABTest;

    private void Awake()
    {
        // Only the first instance becomes the static reference. Later copies are not destroyed,
        // but they cannot be reached through instance.
        if(instance == null)
        {
            instance = this;
        }
    }

    void OnRecieveABTestConfiguration(ABTestData testData, string result)
    {
        waitingForABTest = false;
        if (testData != null)
        {
            // Each key is checked on its own, and a test key matching neither value is ignored.
            if (testData.test_key == "Update2_LevelFunnelOptimization")
            {
                LevelOptimizationConfig.Instance.HandleResponse(result);
            }
            if (testData.test_key == "Update3_forceOnline")
            {
                ForceOnlineConfig.Instance.HandleResponse(result);
            }

        }
    }

    public void ABTestInitialize()
    {
        if (PSDKWrapper.Instance != null)
        {
            PsdkUtils.NativeLog("===== AB TEST");
            AbTestService.OnRecievedConfiguration += OnRecieveABTestConfiguration;
            if (abTestData != null)
            {
                PsdkUtils.NativeLog("===== AB TEST PRE-INIT");
                // This is cleared when any configuration callback arrives.
                waitingForABTest = true;
                AbTestService.Initialize(this, abTestData);
            }
        }
    }
}
