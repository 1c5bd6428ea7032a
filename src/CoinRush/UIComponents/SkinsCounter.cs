/*
 * Shows the number of unlocked skins next to the total, read from SkinsManager on each enable or
 * SetupNoSkinsText call. For example, 3 unlocked of 12 shows as "3" and " / 12".
 */
using CoinRush.Skins;
using TMPro;
using UnityEngine;

namespace CoinRush.UIComponents
{
    public class SkinsCounter : MonoBehaviour
    {
        public TextMeshProUGUI unlockedSkinsText;
        public TextMeshProUGUI totalNumSkinsText;
        public SkinsManager skinsManager;

        int noAllSkins;
        int unlockedSkins;

        private void OnEnable()
        {
            noAllSkins = skinsManager.skinsData.Count;
            SetupNoSkinsText();
        }

        public void SetupNoSkinsText()
        {
            unlockedSkinsText.text = skinsManager.GetNumberOfUnlockedSkins().ToString();
            totalNumSkinsText.text = " / " + skinsManager.GetTotalNumberOfSkins().ToString();
        }
    }
}
