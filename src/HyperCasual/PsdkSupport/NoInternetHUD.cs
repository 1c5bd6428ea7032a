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

        /// <summary>
        /// With no HUD in the scene the message is only logged and counts as closed at once.
        /// </summary>
        public static void Show()
        {
            if (instance == null)
            {
                Debug.Log("NoInternetHUD::No internet connection");
                LevelInterfaceManager.Instance.NoInternetHudHidden();
                return;
            }
            instance.panel.SetActive(true);
        }

        public void Hide()
        {
            panel.SetActive(false);
            LevelInterfaceManager.Instance.NoInternetHudHidden();
        }
    }
}
