/*
 * Debug button that shows or hides LevelDebugManager's debug view and updates its label.
 */
using HyperCasual.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
	public class ToggleDebugView : MonoBehaviour {
		public Text SenderText;

		public void PerformToggle() {
			var debugging = RunManager.Instance.GetComponent<CoinRush.Components.LevelDebugManager>();
			debugging.DebugView.SetActiveState(!debugging.DebugView.activeSelf);
			// The label is built after the toggle, so it names the next action.
			this.SenderText.text = string.Format(
				"{0}\nDebug View",
				debugging.DebugView.activeSelf ? "Hide" : "Show"
			);
		}
	}
}
