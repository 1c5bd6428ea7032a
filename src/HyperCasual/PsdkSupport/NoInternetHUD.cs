using CoinRush.Components;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// The in-game "no internet" message. Sits on an active object and shows its panel;
    /// closed by its button or by LevelInterfaceManager.CloseNoInternetHUD (the back key).
    /// </summary>
    public class NoInternetHUD : MonoBehaviour
    {
        private static NoInternetHUD instance;

        public GameObject panel;

        private void Awake()
        {
            instance = this;
            LevelInterfaceManager.CloseNoInternetHUD += Hide;
        }

        private void OnDestroy()
        {
            LevelInterfaceManager.CloseNoInternetHUD -= Hide;
        }

        public static void Show()
        {
            instance.panel.SetActive(true);
        }

        public void Hide()
        {
            panel.SetActive(false);
            LevelInterfaceManager.Instance.NoInternetHudHidden();
        }
    }
}
