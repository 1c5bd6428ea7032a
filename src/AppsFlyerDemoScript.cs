/*
 * On start, sets up the PSDK manager and, if setup succeeds, reports a fixed purchase through
 * AppsFlyer.
 */
using UnityEngine;
using TabTale.Plugins.PSDK;

public class AppsFlyerDemoScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
        if (PSDKMgr.Instance.Setup(null, null))
        {
            PSDKMgr.Instance.GetAppsFlyerService().ReportPurchase("555", "USD");
        }

    }
}
