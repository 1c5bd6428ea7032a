/*
 * Shows how a skin is unlocked: premium skins get a currency icon and a watch-video button, while
 * the rest show their condition text. A rewarded video that succeeds adds rewardCount coins
 * through GameCurrencyManager; a failure only logs.
 */
using CoinRush.Components.GameComponents;
using CoinRush.Extensions;
using UnityEngine;
using TMPro;
using CoinRush.Data;

namespace CoinRush.Skins
{
	public class SkinConditionView : MonoBehaviour
	{
		public TextMeshProUGUI levelsMessage;
		public TextMeshProUGUI PremiumMessage;
		public GameObject TextPannel;
		public GameObject currencyIcon;
		public GameObject watchVideoBtn;
		public int rewardCount;
		private bool lockedState = true;

		public void Show(SkinConfig data)
		{
			// The condition text and the currency icon are switched opposite to each other, so
			// exactly one of them is visible for any skin.
			levelsMessage.gameObject.SetActive(!data.isPremium);
			currencyIcon.SetActive(data.isPremium);

			if (data.isPremium)
			{
				TextPannel.SetActive(false);
				watchVideoBtn.gameObject.SetActive(true);
				return;
			}
			watchVideoBtn.gameObject.SetActive(false);
			TextPannel.SetActive(true);
			// The fixed prefix is prepended to the condition's own description text.
			levelsMessage.text = "需要 "+data.condition.description;
		}

		public void WatchVideoFreeCoins()
		{
			UnityEngine.Debug.Log("金币不足，看视频获得金币");
			// WatchSuccess and WatchFail are handed over as callbacks, so coins are granted only
			// when the SDK calls back with success.
			CalralorSDKManager.instance.WatchRewardVideo(WatchSuccess, WatchFail, 3);
		}

		public void WatchSuccess()
		{
			UnityEngine.Debug.Log("金币不足，看视频获得金币成功");
			// The balance before is read only for logging; it grows by rewardCount.
			Debug.Log("看视频前,原有金币:" + GameCurrencyManager.Instance.CurrentAmount);
			GameCurrencyManager.Instance.Add(rewardCount);
			Debug.Log("看视频获得,金币:" + GameCurrencyManager.Instance.CurrentAmount);
		}

		public void WatchFail()
		{
			UnityEngine.Debug.Log("金币不足，看视频获得金币失败");

		}
	}
}
