/*
 * A button that flips a static, app-wide IsOn flag, saves it as 1 or 0 under "unlockedAllSkins"
 * and labels itself On or Off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.UIComponents
{
    public class SkinUnlockToggle : MonoBehaviour
    {
        public static bool IsOn { get; private set; }

        public Button Button;

        public void Toggle()
        {
            IsOn = !IsOn;
            PlayerPrefs.SetInt("unlockedAllSkins", IsOn ? 1 : 0);
            Button.GetComponentInChildren<Text>().text = IsOn ? "On" : "Off";
        }

        public void OnEnable()
        {
            // A missing key reads as 0, so the flag starts Off.
            IsOn = PlayerPrefs.GetInt("unlockedAllSkins") == 1;
            Button.GetComponentInChildren<Text>().text = IsOn ? "On" : "Off";
        }
    }
}
