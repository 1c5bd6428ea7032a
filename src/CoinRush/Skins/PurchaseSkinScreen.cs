/*
 * A confirmation screen for buying a premium skin with coins. Show must run before
 * PurchaseClicked, because it stores the SkinView that the purchase then reads. On confirm,
 * GameCurrencyManager takes the price, the skin is marked unlocked, two SendDeltaEvent records are
 * written, the top screen is popped and the SkinsManager above the view selects the skin. Cancel
 * only pops the screen.
 */
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Logging;
using CoinRush.UIComponents;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Skins
{
    /// <summary>
    /// Confirms buying a locked premium skin with coins; shown only when the player can afford it.
    /// </summary>
    public class PurchaseSkinScreen : MonoBehaviour
    {
        public Image icon;
        public TextMeshProUGUI priceText;

        /// <summary>
        /// Set only by Show; it stays null until the first Show call.
        /// </summary>
        private SkinView view;

        public void Show(SkinView skinView)
        {
            view = skinView;
            icon.sprite = view.Data.icon;
            // The price shown here is the same condition.value that PurchaseClicked charges.
            priceText.text = view.Data.condition.value.ToString();
        }

        /// <summary>
        /// Pays, unlocks and selects the skin, then closes.
        /// </summary>
        public void PurchaseClicked()
        {
            var skin = view.Data;
            int price = skin.condition.value;
            // Read before paying, so both log calls report the balance as it was before the
            // purchase.
            int preAmount = GameCurrencyManager.Instance.CurrentAmount;
            // If the purchase is refused, the method returns at once: the skin stays locked,
            // nothing is logged and the screen stays open.
            if (!GameCurrencyManager.Instance.AttemptPurchase(price))
                return;

            skin.Unlocked = true;
            SendDeltaEvent.LogGameTransaction("coin", price, skin.id, 1, preAmount, "skin");
            SendDeltaEvent.LogVisitShop("purchased", "softCurrency", preAmount, price, skin.id, "skinsGallery", "mainMenu", "coin");

            LevelInterfaceManager.Instance.PopScreen();
            // Looks up the SkinsManager among the view's parents, so the view must still sit under
            // one.
            view.GetComponentInParent<SkinsManager>().SelectSkin(view);
        }

        public void CancelClicked()
        {
            LevelInterfaceManager.Instance.PopScreen();
        }
    }
}
