/*
 * Shows an unlocked skin's icon by activating this object and copying the config's sprite into its
 * image; Hide deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Data;

namespace CoinRush.UIComponents
{
    public class SkinUnlockedButton : MonoBehaviour
    {
        public Image icon;

        public void Show(SkinConfig skinConfig)
        {
            gameObject.SetActive(true);
            icon.sprite = skinConfig.icon;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
