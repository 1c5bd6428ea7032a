/*
 * Debug button handler that flips the ToggleText object's active state and relabels the sender:
 * "Fade" while the text is showing, "Show" while it is hidden.
 */
using HyperCasual.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
	public class FadeDebugToggle : MonoBehaviour
	{
        public Text ToggleText;

        public Text SenderText;

        public void PerformFadeToggle()
        {
            ToggleText.gameObject.SetActiveState(!ToggleText.gameObject.activeSelf);
            SenderText.text = string.Format("{0}\nDebug Toggle", ToggleText.gameObject.activeSelf ? "Fade" : "Show");
        }
    }
}
