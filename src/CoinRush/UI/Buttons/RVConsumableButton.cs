using System;
using CoinRush.Components.GameComponents;
using HyperCasual.PsdkSupport;
using UnityEngine;

namespace CoinRush.UI.Buttons
{
    /// <summary>
    /// Watch a rewarded video for coins. RVConsumableAttempted is raised when the video ends,
    /// whatever its result.
    /// </summary>
    public class RVConsumableButton : MonoBehaviour
    {
        public static event Action RVConsumableAttempted = delegate { };

        public int reward;

        public void Clicked()
        {
            PSDKWrapper.Instance.ShowRV().Then(success =>
            {
                if (success)
                    GameCurrencyManager.Instance.Add(reward);
                RVConsumableAttempted();
            });
        }
    }
}
