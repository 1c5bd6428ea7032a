/*
 * Shows a native campaign element and keeps it and the banner from appearing together. Activate
 * shows Display only when the campaign manager allows it and the native campaign service reports a
 * successful show for homeScreen, hiding the banner if so. Each frame, a noads purchase hides the
 * display, and while it is active any active banner is hidden again.
 */
using CoinRush.Components.GameComponents;
using HyperCasual.Extensions;
using HyperCasual.PsdkSupport;
using TabTale.Plugins.Ads;
using TabTale.Plugins.PSDK;
using UnityEngine;

namespace CoinRush.Components.UIComponents
{
    public class NativeCampaignElement : MonoBehaviour
    {
        public GameObject Display;

        public bool DisplayActive { get; private set; }

        public void Update()
        {
            if(DisplayActive && PSDKWrapper.Instance.IsPurchased("noads"))
            {
                HideDisplay();
            }

            var bannerService = PSDKMgr.Instance.GetBannersService();

            if(bannerService != null && bannerService.IsActive())
            {
                if(DisplayActive) 
                    bannerService.Hide();
            }
        }

        public void HideDisplay()
        {
            DisplayActive = false;
            Display.SetActive(false);
        }

        public void Activate()
        {
            // Starting at false means DisplayActive stays false whenever the manager or the show
            // attempt says no.
            DisplayActive = false;
            Display.SetActive(RunManager.Get<NativeCampaignManager>().CheckShouldShow());
            if(Display.activeSelf)
            {
                DisplayActive = AttemptNativeCampaignShow();
                Display.SetActive(DisplayActive);
                if(DisplayActive)
                {
                    PSDKWrapper.Instance.HideBanner();
                }
            }
        }

        /// <summary>
        /// Returns false with a warning when either the SDK instance or its native campaign service
        /// is null, so Activate leaves the display hidden.
        /// </summary>
        static bool AttemptNativeCampaignShow()
        {
            var psdk = PSDKMgr.Instance;
            if(psdk == null)
            {
                Debug.LogWarning("Missing::PSDK instance");
                return false;
            }

            var service = psdk.GetNativeCampaign();
            if (service == null)
            {
                Debug.LogWarning("Missing::native campaign service");
                return false;
            }

            return service.Show("homeScreen");
        }
    }
}
