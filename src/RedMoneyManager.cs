/*
 * Keeps a money balance saved in PlayerPrefs under "UserMoney" and drives the panels through which
 * a reward is opened, received and closed. A reward can be opened once per local day from the main
 * menu (Day), by a Coin HongbaoCollected event (InGame), or as Shop. The daily limit works by
 * comparing the saved "IsSameDay" string with today's "yyyy-MM-dd" date. GetHongbao picks a reward
 * from the bracket the balance falls in, rounds it and saves it, then fires a one-shot callback
 * once the balance reaches ShopMaxMoney. Closing a panel resumes Coin and turns the SoundManager
 * sfx source back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class RedMoneyManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened manager is the one other code reaches.
	/// </summary>
	public static RedMoneyManager instance;
	public RedOpenType mRedOpenType;
	public GameObject RedMoneyPanel;
	public GameObject openPanel;
	public GameObject receivePanel;
	public GameObject TixianMoneyPanel;
	public TextMeshProUGUI total_Money_Text;
	public TextMeshProUGUI receive_Money_Text;
	public TextMeshProUGUI user_Money_Text;
	public Image receive_btn_image;
	public Sprite not_receive_today_Sprite;
	public Sprite receive_today_Sprite;
	public GameObject noticeReceived;

	public GameObject open_red_panel_close_btn;
	public GameObject receive_red_panel_close_btn;
	public float ShopMaxMoney;
	public float shopGiveMoney;
	public float maxCanGetMoney;
	public float maxMoney;
	private float userMoney;
	private float currentMoney;
	/// <summary>
	/// Balance thresholds in ascending order; GetHongbao reads indices 0 to 3 here and 0 to 7 of
	/// giveMoneyRanges as min/max pairs, one pair per bracket.
	/// </summary>
	public float[] moneyLists;
	public float[] giveMoneyRanges;
	/// <summary>
	/// Holds the local date as "yyyy-MM-dd"; once a Day reward is taken it is saved as "IsSameDay".
	/// </summary>
	string today;
	private Coin coin;
	public GameObject tixianBtn;
	public GameObject openHongbaoBtn;
	public Action moneyChangeCallback;
	public TextMeshProUGUI timer_Text;
	public float hide_timers;

	private void Awake()
	{
		instance = this;
	}
	// Start is called before the first frame update
	void Start()
	{
		// Coin.Instance must already exist here; OnDestroy unsubscribes through this same cached
		// reference.
		coin = Coin.Instance;
		coin.HongbaoCollected += HandleHongbaoCollected;

		if (!PlayerPrefs.HasKey("UserMoney"))
			PlayerPrefs.SetFloat("UserMoney", 0);

		userMoney = PlayerPrefs.GetFloat("UserMoney");
		userMoney = (float)Math.Round(userMoney, 2);
		// Amount still missing to reach maxMoney, e.g. maxMoney 20 and a balance of 12.3 give 7.7.
		currentMoney = maxMoney - userMoney;
		currentMoney = (float)Math.Round(currentMoney, 2);
		if (total_Money_Text != null)
		{
			total_Money_Text.text = "<color=\"red\">" + userMoney + "元</color>";
		}
		today = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd");
		// A different saved date means today's reward is still open, so the button gets the "not
		// received" sprite and its animation. openHongbaoBtn is used under the receive_btn_image
		// check, so both need assigning together.
		if (!PlayerPrefs.GetString("IsSameDay").Equals(today))
		{
			if (receive_btn_image != null)
			{
				receive_btn_image.sprite = not_receive_today_Sprite;
				openHongbaoBtn.GetComponent<Animator>().enabled = true;
			}
		}
		else
		{
			if (receive_btn_image != null)
			{
				receive_btn_image.sprite = receive_today_Sprite;
				openHongbaoBtn.GetComponent<Animator>().enabled = false;
			}
		}
		// Both buttons start hidden until ShowHongbaoBtn is called.
		if (tixianBtn != null)
			tixianBtn.SetActive(false);
		if (openHongbaoBtn != null)
			openHongbaoBtn.SetActive(false);
	}

	void OnEnable()
	{
		// Reloads the balance each time the object is enabled, so the total reflects rewards saved
		// while it was inactive.
		userMoney = PlayerPrefs.GetFloat("UserMoney");
		userMoney = (float)Math.Round(userMoney, 2);
		if (total_Money_Text != null)
		{
			total_Money_Text.text = "<color=\"red\">" + userMoney + "元</color>";
		}
	}

	void OnDestroy()
	{
		coin.HongbaoCollected -= HandleHongbaoCollected;
	}

	void HandleHongbaoCollected(CollectableHongBao collectedHongbao)
	{
		// The isCollected flag stops one pickup from opening the panel twice if the event is
		// raised again.
		if (!collectedHongbao.isCollected)
		{
			collectedHongbao.isCollected = true;
			OpenHongbaoPanel(RedOpenType.InGame);
		}
	}

	public void HideHongbaoBtn()
	{
		if (tixianBtn != null)
			tixianBtn.SetActive(false);
		if (openHongbaoBtn != null)
			openHongbaoBtn.SetActive(false);
	}
	public void ShowHongbaoBtn()
	{
		if (tixianBtn != null)
		{
			tixianBtn.SetActive(true);
			tixianBtn.GetComponent<Animator>().enabled = true;
			tixianBtn.GetComponent<Animator>().Play("HongbaoShake");
		}
		if (openHongbaoBtn != null)
		{
			openHongbaoBtn.SetActive(true);
			today = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd");
			// The open button shakes only while today's reward is unclaimed; otherwise its
			// Animator is switched off.
			if (!PlayerPrefs.GetString("IsSameDay").Equals(today))
			{
				openHongbaoBtn.GetComponent<Animator>().enabled = true;
				openHongbaoBtn.GetComponent<Animator>().Play("HongbaoShake");
			}
			else
			{
				openHongbaoBtn.GetComponent<Animator>().enabled = false;
			}
		}
	}
	//从主菜单点击打开红包

	public void OpenHongbaoPanelByMainMenu()
	{
		mRedOpenType = RedOpenType.Day;
		OpenHongbaoPanel(mRedOpenType);
	}

	public void OpenHongbaoPanel(RedOpenType type)
	{
		mRedOpenType = type;
		today = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd");
		// A Day request opens the panel only if no reward was taken today and otherwise does
		// nothing, while every other type always opens it.
		if (mRedOpenType == RedOpenType.Day)
		{
			Debug.Log("主菜单点击打开红包");
			if (!PlayerPrefs.GetString("IsSameDay").Equals(today))
			{
				Debug.Log("是同一天哦");
				RedMoneyPanel.SetActive(true);
				receivePanel.SetActive(false);
				openPanel.SetActive(true);
				StartCoroutine(DelayShowOpenHongbaoCloseBtn(hide_timers));
			}
		}
		else
		{
			RedMoneyPanel.SetActive(true);
			receivePanel.SetActive(false);
			openPanel.SetActive(true);
			StartCoroutine(DelayShowOpenHongbaoCloseBtn(hide_timers));
		}
	}
	/// <summary>
	/// Counts down in whole seconds before the close button shows, e.g. 3 displays 3, 2, 1 and then
	/// clears the text. The text is cleared only when the timer lands exactly on 0.
	/// </summary>
	IEnumerator DelayShowOpenHongbaoCloseBtn(float timer)
	{
		open_red_panel_close_btn.SetActive(false);
		while (timer > 0)
		{
			timer_Text.text = timer.ToString();
			yield return new WaitForSeconds(1);
			timer--;
			if (timer == 0)
			{
				timer_Text.text = string.Empty;
			}
		}
		open_red_panel_close_btn.SetActive(true);
	}
	IEnumerator DelayShowReceiveHongbaoCloseBtn(float timer)
	{
		yield return new WaitForSeconds(timer);
		receive_red_panel_close_btn.SetActive(true);
	}
	/// <summary>
	/// Shows the notice for half a second, then hides it.
	/// </summary>
	IEnumerator ShowNotice()
	{
		noticeReceived.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		noticeReceived.SetActive(false);
	}

	public void CloseOpenHongBao()
	{
		CloseHongBaoPanel();
		if (SoundManager.Instance.sfxSource != null)
		{
			SoundManager.Instance.sfxSource.enabled = true;
		}
	}
	public void CloseHongBaoPanel()
	{
		StartCoroutine(CloseHongBaoPanelFlow());
	}
	/// <summary>
	/// Hiding waits for the end of the frame; Coin speed is reset only if Coin is still alive.
	/// </summary>
	IEnumerator CloseHongBaoPanelFlow()
	{
		yield return new WaitForEndOfFrame();
		openPanel.SetActive(false);
		open_red_panel_close_btn.SetActive(false);
		RedMoneyPanel.SetActive(false);
		if (Coin.Instance != null && Coin.Instance.alive)
		{
			Debug.Log("Coin.Instance 1=null");
			Coin.Instance.ResetForwardSpeed();
			if (SoundManager.Instance.sfxSource != null)
			{
				SoundManager.Instance.sfxSource.enabled = true;
			}
		}
		if (mRedOpenType == RedOpenType.Shop)
		{
			Debug.Log("don't show moregameVerticalList");
		}
	}
	/// <summary>
	/// Only the Shop type leads on to a reward here.
	/// </summary>
	public void WatchHongbaoRewardVideo()
	{
		if (mRedOpenType == RedOpenType.Shop)
		{
			OpenReceiveHongbao();
		}
	}

	public void OpenReceiveHongbao()
	{
		StartCoroutine(GetHongbao());
	}
	/// <summary>
	/// For Day, today's date is saved first, so later Day opens are refused until the local date
	/// changes.
	/// </summary>
	IEnumerator GetHongbao()
	{
		openPanel.SetActive(false);
		yield return new WaitForEndOfFrame();
		RedMoneyPanel.gameObject.SetActive(true);
		receivePanel.SetActive(true);
		if (mRedOpenType == RedOpenType.Day)
		{
			today = DateTime.Now.ToLocalTime().ToString("yyyy-MM-dd");
			PlayerPrefs.SetString("IsSameDay", today);
		}
		userMoney = PlayerPrefs.GetFloat("UserMoney");
		float rewardMoney = 0;
		if (mRedOpenType == RedOpenType.Shop)
		{
			rewardMoney = shopGiveMoney;
		}
		else if (userMoney < moneyLists[0])
		{
			rewardMoney = UnityEngine.Random.Range(giveMoneyRanges[0], giveMoneyRanges[1]);
		}
		else if (userMoney >= moneyLists[0] && userMoney < moneyLists[1])
		{
			rewardMoney = UnityEngine.Random.Range(giveMoneyRanges[2], giveMoneyRanges[3]);
		}
		else if (userMoney >= moneyLists[1] && userMoney < moneyLists[2])
		{
			rewardMoney = UnityEngine.Random.Range(giveMoneyRanges[4], giveMoneyRanges[5]);
		}
		else if (userMoney >= moneyLists[2] && userMoney <= moneyLists[3])
		{
			rewardMoney = UnityEngine.Random.Range(giveMoneyRanges[6], giveMoneyRanges[7]);
		}
		else
		{
			// A balance above moneyLists[3] falls through to GetLimitMoney, which returns 0, so
			// the balance stays the same.
			rewardMoney = GetLimitMoney();
		}

		// Both the reward and the new balance are rounded to two decimals before they are shown or
		// saved.
		rewardMoney = (float)Math.Round(rewardMoney, 2);

		receive_Money_Text.text = rewardMoney + "元";
		Debug.Log("存入 钱：" + rewardMoney);

		userMoney = userMoney + rewardMoney;

		//小数点
		userMoney = (float)Math.Round(userMoney, 2);

		Debug.Log("当前有钱:" + userMoney);

		if (user_Money_Text != null)
		{
			user_Money_Text.text = "还差 " + (float)Math.Round(maxMoney - userMoney, 2) + " 元可以提现";
		}
		PlayerPrefs.SetFloat("UserMoney", userMoney);
		// Crossing ShopMaxMoney sends true, which runs the stored callback if one is registered.
		if (userMoney >= ShopMaxMoney)
		{
			Debug.Log("商店回调");
			MoneyChangeCallback(true);
		}
		if (total_Money_Text != null)
		{
			userMoney = PlayerPrefs.GetFloat("UserMoney");
			userMoney = (float)Math.Round(userMoney, 2);
			total_Money_Text.text = "<color=\"red\">" + userMoney + "元</color>";
		}
		if (mRedOpenType == RedOpenType.Day)
		{
			if (receive_btn_image != null)
			{
				receive_btn_image.sprite = receive_today_Sprite;
				openHongbaoBtn.GetComponent<Animator>().enabled = false;
			}
		}
	}

	public void CloseReceiveHongbao()
	{
		receivePanel.SetActive(false);
		receive_red_panel_close_btn.SetActive(true);
		RedMoneyPanel.SetActive(false);
		if (Coin.Instance != null && Coin.Instance.alive)
		{
			Coin.Instance.ResetForwardSpeed();
		}
		if (SoundManager.Instance.sfxSource != null)
		{
			SoundManager.Instance.sfxSource.enabled = true;
		}
		if (mRedOpenType == RedOpenType.Shop)
		{
			Debug.Log("don't show moregameVerticalList");
		}
	}

	public void MoneyChange(Action action)
	{
		Debug.Log("金额改变回调");
		moneyChangeCallback = action;
	}

	/// <summary>
	/// Clears the callback on every call, whether it ran or not, so MoneyChange must be called
	/// again for each later notification.
	/// </summary>
	void MoneyChangeCallback(bool isOver15)
	{
		if (isOver15)
		{
			if (moneyChangeCallback != null)
			{
				Debug.Log("刷新商店 ");
				moneyChangeCallback();
			}
		}
		moneyChangeCallback = null;
	}

	private float GetLimitMoney()
	{
		return 0f;
	}

	/// <summary>
	/// Needs an RMBMoneyManager on the same GameObject; GetComponent is not checked for null.
	/// </summary>
	public void OpenTixianPanel()
	{
		RedMoneyPanel.SetActive(false);
		TixianMoneyPanel.SetActive(true);

		GetComponent<RMBMoneyManager>().ShowTixianPanel();

	}
}
