/*
 * Debug button that flips PSDKWrapper.DebugDisableAds and relabels itself with the opposite state.
 */
using HyperCasual.Extensions;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
	public class ToggleAds : MonoBehaviour
	{
		public Button Button;

		public ToggleAds() { }

		public void Toggle() {
			PSDKWrapper.DebugDisableAds = !PSDKWrapper.DebugDisableAds;
			// With ads disabled, the label reads "Ads On", the action the next press performs.
			this.Button.GetComponentInChildren<Text>().text = PSDKWrapper.DebugDisableAds ? "Ads On" : "Ads Off";
		}

		public void OnEnable() {
			this.Button.GetComponentInChildren<Text>().text = PSDKWrapper.DebugDisableAds ? "Ads On" : "Ads Off";
		}
	}
}
