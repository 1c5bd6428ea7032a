/*
 * Drives the main menu panels. On start it either shows the privacy panel after a delay or, if
 * privacy was accepted earlier, checks the server date to decide whether the seven-day sign-in
 * panel opens. Agreeing to privacy runs the same date check. The show and close methods for the
 * seven-day, mission and lucky wheel panels toggle the panel and call the ad SDK: an interstitial
 * on open, a full video on close. The sign-in count and last sign time live in PlayerPrefs under
 * the two key names below.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoinRush.Skins;
using UnityEngine;

public class BasePanelManager : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key names; changing them makes previously saved sign-in data unreachable.
    /// </summary>
    public string SignNumPrefs = "SignNum";
    public string SignDataPrefs = "SignDatas";

    public PrivacyManager mPrivacyManager;

    public SevendayManager mSevendayManager;

    public MissionManager mMissionManager;

    public LuckyWheelManager mLuckyWheelManager;

    public RedMoneyManager mRedMoneyManager;

    private bool isAgreePrivacy;

    /// <summary>
    /// Must return JSON with a sysTime2 field that DateTime.Parse accepts.
    /// </summary>
    public string ntpUrl;

    public int signNum;

    public DateTime today;

    public DateTime signData;

    /// <summary>
    /// When set, every date check deletes both sign-in keys, resetting the count to zero.
    /// </summary>
    public bool isNeedClearnSignData;

    public GameObject secendayBtn;

    private void Awake()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        mPrivacyManager.gameObject.SetActive(false);
        // Only the presence of the key is checked, not its value.
        if (PlayerPrefs.HasKey("Privacy"))
        {
            mPrivacyManager.gameObject.SetActive(false);
            StartCoroutine(CheckNeedShowSevendayPanel());
        }
        else
        {
            StartCoroutine(Wait());
        }
    }

    public void AgreePrivacy()
    {
        Debug.Log("同意隐私");
        mPrivacyManager.StartGame();
        StartCoroutine(CheckNeedShowSevendayPanel());
    }

    IEnumerator CheckNeedShowSevendayPanel()
    {
        using WWW w = new WWW(ntpUrl);

        yield return w;

        yield return new WaitForEndOfFrame();

        // If the request fails or the JSON has no sysTime2 field, this throws and ends the
        // coroutine before any panel is shown or hidden.
        // The server's date, not the device's, at midnight.
        SysTime sysTime = JsonUtility.FromJson<SysTime>(w.text);
        today = DateTime.Parse(sysTime.sysTime2);
        // Drops the time of day so only the calendar day is compared with the last sign time.
        today = today.Date;
        Debug.Log("系统时间today:" + today);

        if (NeedClearn())
        {
            PlayerPrefs.DeleteKey(SignNumPrefs);
            PlayerPrefs.DeleteKey(SignDataPrefs);
        }

        if (!PlayerPrefs.HasKey(SignDataPrefs))
        {
            // Seeds a fixed past time when absent, so the parse below always has input and a new
            // player normally sees the panel.
            PlayerPrefs.SetString(SignDataPrefs, "2020-01-06 11:51:29");
        }

        signNum = PlayerPrefs.GetInt(SignNumPrefs, 0);

        Debug.Log("系统时间signdata 111:" + PlayerPrefs.GetString(SignDataPrefs));
        signData = DateTime.Parse(PlayerPrefs.GetString(SignDataPrefs));

        // After seven sign-ins the entry button is hidden and the panel is left untouched; the
        // yield just ends the coroutine a frame later.
        if (signNum >= 7)
        {
            secendayBtn.SetActive(false);
            yield return null;
        }
        else
        {
            // A stored sign time later on the same calendar day as the server date counts as
            // already signed, so the panel stays closed.
            if (IsSameDay(today, signData))
            {
                mSevendayManager.gameObject.SetActive(false);
            }
            else
            {
                mSevendayManager.gameObject.SetActive(true);
            }
        }
    }

    private bool NeedClearn()
    {
        return isNeedClearnSignData;
    }

    private bool IsSameDay(DateTime today, DateTime lastSignDay)
    {
        Debug.Log("是否已经签到:" + ((today.Year == lastSignDay.Year) && (today.Month == lastSignDay.Month) && (today.Day == lastSignDay.Day)));
        // Compares year, month and day only, ignoring time of day.
        return (today.Year == lastSignDay.Year) && (today.Month == lastSignDay.Month) && (today.Day == lastSignDay.Day);
    }

    public void ShowSevendayPanel()
    {
        Debug.Log("打开七天面板");
        CalralorSDKManager.instance.ShowInterstitial();
        mSevendayManager.gameObject.SetActive(true);
    }

    public void CloseSevendayPanel()
    {
        Debug.Log("关闭七天面板");
        CalralorSDKManager.instance.ShowfullVideo();
        mSevendayManager.gameObject.SetActive(false);
    }

    public void ShowMissionPanel()
    {
        Debug.Log("打开任务面板");
        CalralorSDKManager.instance.ShowInterstitial();
        mMissionManager.gameObject.SetActive(true);
    }

    public void CloseMissionPanel()
    {
        Debug.Log("关闭任务面板");
        CalralorSDKManager.instance.ShowfullVideo();
        mMissionManager.gameObject.SetActive(false);
    }

    public void ShowLuckyWheelPanel()
    {
        Debug.Log("显示幸运轮面板");
        CalralorSDKManager.instance.ShowInterstitial();
        mLuckyWheelManager.gameObject.SetActive(true);
    }

    public void CloseLuckyWheelPanel()
    {
        Debug.Log("关闭幸运轮面板");
        CalralorSDKManager.instance.ShowfullVideo();
        mLuckyWheelManager.gameObject.SetActive(false);
    }

    /// <summary>
    /// Delays the privacy panel by three seconds on first launch.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);
        mPrivacyManager.gameObject.SetActive(true);
    }
}
