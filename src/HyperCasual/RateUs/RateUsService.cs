using CoinRush.Components;
using HyperCasual.PsdkSupport;
using UnityEngine;

namespace HyperCasual.RateUs
{
    /// <summary>
    /// Decides when to ask for a rating. The PSDK rate-us service counts the satisfaction points
    /// (such as completed levels) and keeps the player's "never" choice.
    /// </summary>
    public class RateUsService
    {
        private static RateUsService instance;

        public static RateUsService Instance
        {
            get { return instance ?? (instance = new RateUsService()); }
        }

        public static bool ShouldShowRateusPopup { get; set; }

        public bool WillShowRateUsPopup()
        {
            return PSDKWrapper.Instance.RequestRateUsLargeSatisfactionPoint();
        }

        /// <summary>
        /// iOS asks through the system prompt; elsewhere the game's own popup is shown.
        /// </summary>
        public void RequestRateUs()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                PSDKWrapper.Instance.RequestRateUs(false);
            else
                RunManager.Instance.ShowRateUs();
        }
    }
}
