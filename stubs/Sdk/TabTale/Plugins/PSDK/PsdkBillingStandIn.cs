// Stand-in for the PSDK (TabTale.Plugins.PSDK): billing, which takes no payment.
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    /// <summary>
    /// Every purchase fails and nothing is owned. Results arrive through the PsdkEventSystem on the
    /// next frame.
    /// </summary>
    public class PsdkBillingStandIn : IPsdkBilling
    {
        private bool purchaseInProgress;
        private bool restoreInProgress;

        public void InitBilling()
        {
            Debug.Log("PSDK billing: init");
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.OnFollowingFrames(() => events.RaiseBillingInit(BillerErrors.NO_ERROR));
        }

        public void RestorePurchases()
        {
            Debug.Log("PSDK billing: restore purchases");
            restoreInProgress = true;
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.OnFollowingFrames(() =>
            {
                restoreInProgress = false;
                Debug.Log("PSDK billing: restored nothing");
                events.RaiseBillingPurchaseRestored(true);
            });
        }

        public void PurchaseItem(string iapId)
        {
            Debug.Log("PSDK billing: purchase " + iapId);
            purchaseInProgress = true;
            PsdkEventSystem events = PsdkSingleton<PsdkEventSystem>.Instance;
            events.OnFollowingFrames(() =>
            {
                purchaseInProgress = false;
                Debug.Log("PSDK billing: purchase of " + iapId + " failed, no payment taken");
                events.RaiseBillingPurchased(Result(iapId, PurchaseIAPResultCode.Failed));
            });
        }

        public void ClearTransactions()
        {
            Debug.Log("PSDK billing: clear transactions");
        }

        public bool IsRestoreInProgress() => restoreInProgress;
        public bool IsPurchaseInProgress() => purchaseInProgress;
        public bool IsPurchased(string iapId) => false;
        public bool IsConsumable(string iapId) => false;
        public bool IsNoAdsItem(string iapId) => false;
        public string GetLocalizedPriceString(string iapId) => string.Empty;
        public string GetISOCurrencySymbol(string iapId) => string.Empty;
        public decimal GetPriceInLocalCurrency(string iapId) => decimal.Zero;

        private static PurchaseIAPResult Result(string iapId, PurchaseIAPResultCode code)
        {
            return new PurchaseIAPResult { result = code, purchasedItem = new InAppItem { id = iapId } };
        }
    }
}
