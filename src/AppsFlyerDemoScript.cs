using UnityEngine;
using TabTale.Plugins.PSDK;

public class AppsFlyerDemoScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
        // The sample purchase report is sent only if PSDK setup succeeds.
        if (PSDKMgr.Instance.Setup(null, null))
        {
            IPsdkAppsFlyer apps = PSDKMgr.Instance.GetAppsFlyerService();

            apps.ReportPurchase("555", "USD");
        }

    }
}
