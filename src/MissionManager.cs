/*
 * Shows progress toward the current level goal and its chest reward, and lets the player claim the
 * chest by watching a reward video. RefreshView runs on Start and on each OnEnable, reading the
 * completed level count from LevelFunnelManager and the goal index from PlayerPrefs.
 * WatchVideoSuccess, passed to CalralorSDKManager as the callback, advances and saves that index,
 * adds the coins and calls RefreshView again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Level-goal chests: the saved LevelNum indexes both levelLists and reward_counts; once the last
/// chest is claimed it equals their length, and the panel goes on showing the last goal with no
/// chest to claim.
/// </summary>
public class MissionManager : MonoBehaviour
{
    public GameObject missionPanel;
    private int levelNum;
    public const string LevelNumPrefs = "LevelNum";

    public TextMeshProUGUI des_TextMeshProUGUI; //描述
    public TextMeshProUGUI level_finish_TextMeshProUGUI; //已完成关卡
    public Slider level_Process_Slider; //过关进度条
    public int[] levelLists;    //各关目标

    int currentLevel;      //当前完成关卡数
    public int[] reward_counts;  //关卡宝箱奖励

    public Button watchVideoBtn;
    public TextMeshProUGUI reward_text;
    public TextMeshProUGUI continueText;

    public Image giftBox;
    public Sprite [] boxSprites;

    public TextMeshProUGUI currentCoinsTxt;
    public RewardAnimationManager mRewardAnimationManager;

    /// <summary>
    /// Reads PlayerPrefs rather than levelNum, because levelNum is clamped to the last index and
    /// cannot tell a claimed last chest from an open one.
    /// </summary>
    private bool AllChestsClaimed => PlayerPrefs.GetInt(LevelNumPrefs) >= levelLists.Length;

    void Start()
    {
        watchVideoBtn.onClick.AddListener(WatchVideoToSignDay);
        RefreshView();
    }

    private void OnEnable() 
    {
       RefreshView();
    }

    private void RefreshView()
    {
         currentLevel =  CoinRush.Components.RunManager.Instance.GetComponent<CoinRush.Components.LevelFunnelManager>().LevelList.CurrentLevel;
        Debug.Log("任务  当前通关层数:" + currentLevel);
        levelNum = Mathf.Min(PlayerPrefs.GetInt(LevelNumPrefs), levelLists.Length - 1);
        des_TextMeshProUGUI.text = "完成<color=\"yellow\"><size=60> 关卡 " + levelLists[levelNum] + " </size></color>  即可开启";
        level_finish_TextMeshProUGUI.text = "当前完成关卡: " + currentLevel;
        reward_text.text = "x" + reward_counts[levelNum];
        Debug.Log("任务进度条:" + currentLevel / levelLists[levelNum]);
        // Float division; the Slider clamps to its range, so with a maximum of 1, 12 of 10 levels
        // shows a full bar and the exact == 1 check below still passes.
        level_Process_Slider.value = (float)currentLevel / (float)levelLists[levelNum];
        currentCoinsTxt.text = CoinRush.Components.GameComponents.GameCurrencyManager.Instance.CurrentAmount.ToString();
        // The ad button appears only when the bar is exactly full and a chest is left.
        if (level_Process_Slider.value != 1 || AllChestsClaimed)
        {
            watchVideoBtn.gameObject.SetActive(false);
            continueText.gameObject.SetActive(true);
        }
        else
        {
            watchVideoBtn.gameObject.SetActive(true);
            continueText.gameObject.SetActive(false);

        }
    }

    public void WatchVideoToSignDay()
    {
        if(level_Process_Slider.value == 1 && !AllChestsClaimed)
        {
            Debug.Log("任务点击");
            CalralorSDKManager.instance.WatchRewardVideo(WatchVideoSuccess, null, 3);
         }else
         {
             Debug.Log("未到达开宝箱条件");
             Debug.Log("未达到领取关卡，请继续努力");
         }   
    }

    public void WatchVideoSuccess()
    {
            // levelNum is the clamped index from the last RefreshView; from 0 it saves 1 and pays
            // reward_counts[0], the chest just opened.
            levelNum++;
            PlayerPrefs.SetInt(LevelNumPrefs, levelNum);
            Debug.Log("原有金币:" + CoinRush.Components.GameComponents.GameCurrencyManager.Instance.CurrentAmount);
            CoinRush.Components.GameComponents.GameCurrencyManager.Instance.Add(reward_counts[levelNum-1]);
   
            Debug.Log("开宝箱后金币:" + CoinRush.Components.GameComponents.GameCurrencyManager.Instance.CurrentAmount);
            StartCoroutine(OpenGiftBox());
            mRewardAnimationManager.ResetCoinsPosition();
            mRewardAnimationManager.ShowRewardAnimation();
            // Moves the panel to the next goal, so the button stays hidden unless that goal is
            // already met.
            RefreshView();
    }

    IEnumerator OpenGiftBox()
    {
        // Shows boxSprites[1] for one second, then boxSprites[0]; the array needs at least two
        // entries.
        giftBox.sprite = boxSprites[1];
        yield return new WaitForSeconds(1);
        giftBox.sprite = boxSprites[0];
    }
}
