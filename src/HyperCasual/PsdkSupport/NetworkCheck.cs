/*
 * Connection checks for the PSDK support code: reachability is read from Unity, and the
 * no-internet message is shown through LevelInterfaceManager.
 */
using CoinRush.Components;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    public class NetworkCheck : SingletonCreate<NetworkCheck>
    {
        public bool HasInternetConnection()
        {
            // Both carrier data and a local network count as connected.
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        public void ShowNoInternetConnectionMessage()
        {
            LevelInterfaceManager.Instance.ShowNoInternetConnectionMessage();
        }
    }
}
