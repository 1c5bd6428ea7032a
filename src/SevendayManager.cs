/*
 * Drives a seven-day sign-in panel whose progress lives on the root's BasePanelManager: signNum
 * counts days already signed and signData holds the date of the last sign. Start wires SignIn_Btn
 * to WatchVideoToSignDay and starts CheckTime, which compares today with signData. It then draws
 * the seven items either as a day still to sign (RefreshViewNewDay) or as today already signed
 * (RefreshViewCurrentDay). A successful reward video advances signNum, saves it to PlayerPrefs,
 * adds that day's coins and redraws. sevenDayItems, item_Animators and rewardTexts must each hold
 * seven entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class SysTime {
    public string sysTime1;
    public string sysTime2;
}
public class SevendayManager : MonoBehaviour
{
    public GameObject sevendayPanel;
    public Sprite normalDaySprite;
    public Sprite currentSignDaySprite;

    public Sprite normalSprite_special;
    public Sprite currentSprite_special;
    public Sprite[] reward_Sprites;
    public GameObject[] sevenDayItems;
    public TextMeshProUGUI[] rewardTexts;
    /// <summary>
    /// Coins granted per day, indexed by the zero-based day just signed.
    /// </summary>
    public int[] rewardCounts;
    private Button watchVideoBtn;
    private bool wasWatchToday;
    private BasePanelManager basePanelManager;
    public Animator[] item_Animators;
    public RewardAnimationManager mRewardAnimationManager;
    public TextMeshProUGUI currentCoinsTxt;
    // Start is called before the first frame update
    void Start()
    {
        // Expects a BasePanelManager on the root of this object's hierarchy; all sign state is
        // read from and written to it.
        basePanelManager = transform.root.GetComponent<BasePanelManager>();
        watchVideoBtn = transform.Find("Panel/SignIn_Btn").GetComponent<Button>();
        watchVideoBtn.onClick.AddListener(WatchVideoToSignDay);
       // Deferred to CheckTime so the date comparison runs at the end of the first frame rather
       // than inside Start.
       StartCoroutine(CheckTime());
    }
    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Draws the panel when today is not signed yet, with signNum as the zero-based index of
    /// today's item. With signNum 2, items 0 and 1 show as done with their Finish and Mark images,
    /// item 2 gets the current sprite and its animator runs, and items 3 to 6 stay plain. Item 6
    /// uses the special sprites. With signNum 7 or more, every item falls in the done branch and
    /// none is highlighted.
    /// </summary>
    void RefreshViewNewDay()
    {
        currentCoinsTxt.text = CoinRush.Components.GameComponents.GameCurrencyManager.Instance.CurrentAmount.ToString();
        Debug.Log("当前登录天数:" +basePanelManager. signNum);
        for (int i = 0; i < 7; i++)
        {
            if (i == basePanelManager.signNum)
            {
                if (basePanelManager.signNum == 6)
                {
                    sevenDayItems[i].GetComponent<Image>().sprite = currentSprite_special;
                }
                else
                {
                    sevenDayItems[i].GetComponent<Image>().sprite = currentSignDaySprite;
                }
                item_Animators[i].enabled = true;
                sevenDayItems[i].transform.Find("Reward_text").GetComponent<TextMeshProUGUI>().text = rewardTexts[i].text;
                sevenDayItems[i].transform.Find("Finish_image").gameObject.SetActive(false);
                sevenDayItems[i].transform.Find("Mark_image").gameObject.SetActive(false);
            }
            else if (i < basePanelManager.signNum)
            {
                item_Animators[i].enabled = false;
                // Disabling the animator leaves whatever scale it had reached, so the scale is set
                // back to one.
                item_Animators[i].GetComponent<RectTransform>().localScale = Vector3.one;
                sevenDayItems[i].GetComponent<Image>().sprite = normalDaySprite;
                sevenDayItems[i].transform.Find("Reward_text").GetComponent<TextMeshProUGUI>().text = rewardTexts[i].text;
                sevenDayItems[i].transform.Find("Finish_image").gameObject.SetActive(true);
                sevenDayItems[i].transform.Find("Mark_image").gameObject.SetActive(true);
            }
            else
            {
                if(i==6)
                {
                    sevenDayItems[i].GetComponent<Image>().sprite = normalSprite_special;

                }
                else
                {
                    sevenDayItems[i].GetComponent<Image>().sprite = normalDaySprite;
                }
                item_Animators[i].enabled = false;
                item_Animators[i].GetComponent<RectTransform>().localScale = Vector3.one;
                sevenDayItems[i].transform.Find("Reward_text").GetComponent<TextMeshProUGUI>().text = rewardTexts[i].text;
                sevenDayItems[i].transform.Find("Finish_image").gameObject.SetActive(false);
                sevenDayItems[i].transform.Find("Mark_image").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Draws the panel after today is signed. signNum is first reloaded from PlayerPrefs, which
    /// also restores the value WatchVideoSuccess leaves in memory. Item signNum-1 is today's: it
    /// gets the current sprite (special when signNum is 7) and is marked done but not animated.
    /// With signNum 3, items 0 and 1 get the normal sprite and item 2 the current one, all three
    /// are marked, and items 3 to 6 stay plain. With signNum 0 all seven are plain.
    /// </summary>
    void RefreshViewCurrentDay()
    {
        currentCoinsTxt.text = CoinRush.Components.GameComponents.GameCurrencyManager.Instance.CurrentAmount.ToString();
        basePanelManager.signNum = PlayerPrefs.GetInt(basePanelManager.SignNumPrefs);
        
        Debug.Log("当前登录天数,RefreshViewCurrentDay:" + basePanelManager.signNum);
        for (int i = 0; i < 7; i++)
        {
            if (i == basePanelManager.signNum - 1)
            {
                if (basePanelManager.signNum==7)
                {
                    sevenDayItems[i].GetComponent<Image>().sprite = currentSprite_special;
                }
                else
                {
                    sevenDayItems[i].GetComponent<Image>().sprite = currentSignDaySprite;
                }
                item_Animators[i].enabled = false;
                item_Animators[i].GetComponent<RectTransform>().localScale = Vector3.one;
                sevenDayItems[i].transform.Find("Reward_text").GetComponent<TextMeshProUGUI>().text = rewardTexts[i].text;
                sevenDayItems[i].transform.Find("Finish_image").gameObject.SetActive(true);
                sevenDayItems[i].transform.Find("Mark_image").gameObject.SetActive(true);
            }
            else if (i < basePanelManager.signNum)
            {
                // Reaches item 6 only when signNum exceeds 7, since at exactly 7 item 6 is today's
                // item, handled above.
                if (basePanelManager.signNum >= 7)
                {
                    if (i == 6)
                    {
                        sevenDayItems[i].GetComponent<Image>().sprite = currentSprite_special;
                    }
                    else
                    {
                        sevenDayItems[i].GetComponent<Image>().sprite = normalDaySprite;
                    }

                }
                else
                {
                    sevenDayItems[i].GetComponent<Image>().sprite = normalDaySprite;
                }
                item_Animators[i].enabled = false;
                item_Animators[i].GetComponent<RectTransform>().localScale = Vector3.one;
                sevenDayItems[i].transform.Find("Reward_text").GetComponent<TextMeshProUGUI>().text = rewardTexts[i].text;
                sevenDayItems[i].transform.Find("Finish_image").gameObject.SetActive(true);
                sevenDayItems[i].transform.Find("Mark_image").gameObject.SetActive(true);
            }
            else
            {
                if (i==6)
                {
                    item_Animators[6].enabled = false;
                    item_Animators[6].GetComponent<RectTransform>().localScale = Vector3.one;
                    sevenDayItems[i].GetComponent<Image>().sprite = normalSprite_special;
                }
                else
                {
                    item_Animators[i].enabled = false;
                    item_Animators[i].GetComponent<RectTransform>().localScale = Vector3.one;
                    sevenDayItems[i].GetComponent<Image>().sprite = normalDaySprite;
                }
                sevenDayItems[i].transform.Find("Reward_text").GetComponent<TextMeshProUGUI>().text = rewardTexts[i].text;
                sevenDayItems[i].transform.Find("Finish_image").gameObject.SetActive(false);
                sevenDayItems[i].transform.Find("Mark_image").gameObject.SetActive(false);

            }
        }
    }
    public void WatchVideoToSignDay()
    {       
        Debug.Log("点击签到");
        // The reward is granted once the video reports it was watched.
        CalralorSDKManager.instance.WatchRewardVideo(WatchVideoSuccess, null, 3);
        // Written on click, before the video result is known.
        PlayerPrefs.SetString("ShowFriendGameList", "true");
    }
    /// <summary>
    /// Saves the new count before granting coins. signNum is raised, then the count and today's
    /// date go to PlayerPrefs, with the count also stored under "WatchToday". The pre-decrement on
    /// the reward line turns signNum back to its old value to index rewardCounts. With signNum 2,
    /// the saved count is 3 and rewardCounts[2] is added, while memory holds 2 until
    /// RefreshViewCurrentDay reloads 3. That reload is why the refresh comes last.
    /// </summary>
    public void WatchVideoSuccess()
    {
        basePanelManager.signNum ++;
        basePanelManager.signData = basePanelManager.today;
        PlayerPrefs.SetInt("WatchToday", basePanelManager.signNum);
        Debug.Log("签到次数：" + basePanelManager.signNum+ "今天日期:"+ basePanelManager.signData);
        PlayerPrefs.SetString(basePanelManager.SignDataPrefs, basePanelManager.today.ToString());
        PlayerPrefs.SetInt(basePanelManager.SignNumPrefs, basePanelManager.signNum);
        Debug.Log("有金币:"+CoinRush.Components.GameComponents.GameCurrencyManager.Instance.CurrentAmount);
        CoinRush.Components.GameComponents.GameCurrencyManager.Instance.Add(rewardCounts[--basePanelManager.signNum]);
        Debug.Log("签到后金币:" + CoinRush.Components.GameComponents.GameCurrencyManager.Instance.CurrentAmount);
        // Hides the sign button now that today is signed.
        watchVideoBtn.gameObject.SetActive(false);
        // Resetting first makes the coins start again from their recorded positions before they
        // are shown.
        mRewardAnimationManager.ResetCoinsPosition();
        mRewardAnimationManager.ShowRewardAnimation();
        RefreshViewCurrentDay();

    }
    IEnumerator GetTime()
    {
        return null;
    }
    /// <summary>
    /// Returns the Monday of the date's week, counting Sunday as day 7. A Wednesday (3) moves back
    /// 2 days, a Sunday (0, taken as 7) moves back 6, and a Monday stays put. The time of day is
    /// kept.
    /// </summary>
    DateTime GetModay(DateTime dateTime)
    {
        int week = (int)dateTime.DayOfWeek;
        week = week == 0 ? 7 : week;
        return dateTime.AddDays(1 - week);

    }
    /// <summary>
    /// Compares only year, month and day, so two times on the same date at different hours match.
    /// </summary>
    bool IsSameDay(DateTime today, DateTime lastSignDay)
    {
        Debug.Log("是否同一天:" + (today.Year == lastSignDay.Year && today.Month == lastSignDay.Month && today.Day == lastSignDay.Day).ToString());
      return  today.Year == lastSignDay.Year && today.Month == lastSignDay.Month && today.Day == lastSignDay.Day;
    }
    IEnumerator CheckSevenDayFinish()
    {
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// If the last sign date is today, the button is hidden and the signed view is shown; otherwise
    /// the button stays and the next day's item is offered.
    /// </summary>
    IEnumerator CheckTime()
    {
        yield return new WaitForEndOfFrame();
        if (IsSameDay(basePanelManager.today, basePanelManager.signData))
        {
            watchVideoBtn.gameObject.SetActive(false);
            RefreshViewCurrentDay();
        }
        else
        {
            RefreshViewNewDay();
        }
    }
}
