using CoinRush.Components;
using CoinRush.Logging;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// The rate-us popup. Every way out logs the result, closes the popup and lets RunManager
    /// carry on to the completed menu.
    /// </summary>
    public class RateUsHud : MonoBehaviour
    {
        /// <summary>
        /// Where the popup was opened from, for analytics.
        /// </summary>
        public static string FromLocation;

        public void RateClicked()
        {
            PSDKWrapper.Instance.RequestRateUs(true);
            Close("rate");
        }

        /// <summary>
        /// The back key and the close button.
        /// </summary>
        public void BakcButtonClicked()
        {
            Close("later");
        }

        private void Close(string result)
        {
            SendDeltaEvent.PopupClosed(FromLocation, result);
            LevelInterfaceManager.Instance.PopScreen();
            RunManager.Instance.HandleRateUsClosed();
        }
    }
}
