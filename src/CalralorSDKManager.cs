/*
 * Keeps one long-lived scene object that fronts the channel SDK for payments, ads, analytics and
 * platform calls. Awake stores it in a static field, keeps it across scene loads, creates the
 * payment client and attaches its purchase events. It then starts a coroutine that creates the
 * interstitial, full video, reward video and banner clients one second later. The ad Show methods
 * need those clients to exist, so they must not be called in that first second. Each ad client's
 * close and failure handlers rebuild that client by method name through Invoke. Reward video
 * outcomes reach callers through two one-shot delegates.
 */
using UnityEngine;
using System.Collections;
using EvneTix.Channel;
using EvneTix.ChannelAds.Common;
using EvneTix.ChannelSDK.Common;
using System.Collections.Generic;
using HyperCasual.PsdkSupport;
public class CalralorSDKManager : MonoBehaviour
{
    //==========================================单例初始化============================================
    public static CalralorSDKManager instance;
    /// <summary>
    /// Created in InitEvneTix; payment, tips, volume, version and game-center calls all pass
    /// straight through to it.
    /// </summary>
    public ChannelClient channelClient;

    //============================================游戏局内静态变量================================================
    private float runTime = 0;
    private bool is5Min = false;
    private bool is10Min = false;
    private bool is20Min = false;
    private bool is30Min = false;
    private bool is60Min = false;

    //====================================================广告变量回调=================================================
    ChannelAdsClient banner;
    ChannelAdsClient fullVideo;
    ChannelAdsClient interstitial;
    ChannelAdsClient rewardVideo;
    /// <summary>
    /// One-shot pair set by WatchRewardVideo and cleared by RewardVideoCallback after a reward or a
    /// load failure.
    /// </summary>
    public System.Action rewardVideoWatchSuccessCallback = null;
    public System.Action rewardVideoFailLoadCallback = null;
    //====================================================支付变量回调=================================================
    public System.Action paySuccessCallback = null;
    //=====================================================初始化函数=================================================
    private void Awake()
    {
        instance = this;
        // Keeps this object, and the SDK clients it holds, alive when scenes change.
        DontDestroyOnLoad(this);
        Debug.Log("已经挂载EvneTixManager脚本");
        // Runs in Awake so channelClient exists before other scripts reach their Start.
        InitEvneTix();
    }

    public void JumpGameCenter()
    {
        channelClient.JumpGameCenter();
    }

    private void InitEvneTix()
    {
        channelClient = new ChannelClient();
        channelClient.InitStoreClient();
        channelClient.OnInitializeFailed += (object sender, PurchaseResultEventArgs args) =>
        {
            GarletraUtils.Log("初始化支付SDK失败：" + args.Message);
        };
        channelClient.OnPurchaseSuccess += (object sender, PurchaseResultEventArgs args) =>
        {
            GarletraUtils.Log("购买商品成功：" + args.Message);
            // The event's Message is treated as the product ID and passed through PaySuccess to
            // ProcessResult.
            PaySuccess(args.Message);
        };
        channelClient.OnPurchaseFailed += (object sender, PurchaseResultEventArgs args) =>
        {
            GarletraUtils.Log("购买商品失败：" + args.Message);
        };
        channelClient.OnResumePurchase += (object sender, PurchaseResultEventArgs args) =>
        {
            GarletraUtils.Log("检查漏单ID：" + args.Message);
            // A purchase reported on resume takes the same ProcessResult path as a fresh success.
            CheckPaySuccess(args.Message);
        };
        // The ad clients are created from a coroutine, so they only exist after its one-second
        // wait.
        StartCoroutine(LoadAds());
    }

    public void CheckPay()
    {
        channelClient.CheckPay();
    }

    public void Pay(string productID)
    {
    }

    private void PaySuccess(string productID)
    {
        ProcessResult(productID);
    }

    private void CheckPaySuccess(string productID)
    {
        ProcessResult(productID);
    }

    public void OnExit()
    {
        channelClient.OnExit();
    }

    public void ShowInterstitial()
    {
        // Also called from the full video and reward video close handlers, so closing either of
        // those shows an interstitial.
        interstitial.ShowChannelAds();
        Debug.Log("播放插屏视频");
    }

    //========================================广告SDK初始化================================================
    public void Pay(string productID, string name, string description, string price)
    {
        // Starts an asynchronous purchase; the result arrives later through the OnPurchaseSuccess
        // or OnPurchaseFailed handlers set in InitEvneTix.
        channelClient.InitiatePurchase(new ProductInfo(productID, name, description, price));
    }

    private IEnumerator LoadAds()
    {
        yield return new WaitForSeconds(1.0f);
        // Each Request method below replaces its ad field with a new client and starts loading its
        // node.
        RequestLevelWinInterstital();
        RequestFullVideo();
        RequestFreeCoinRewardVideo();
        RequestBanner();
    }
    public bool IsLoadReviveRewardVideo()
    {
        // Loading is requested only when no ad is loaded; the return value reflects state right
        // after that call.
        if (!rewardVideo.IsLoaded())
        {
            rewardVideo.LoadChannelAds();
        }
        return rewardVideo.IsLoaded();
    }

    //========================================配置和公共功能================================================
    public void ShowTips(string msg)
    {
        channelClient.ShowTips(msg);
    }
    public void ShowMsg(string msg)
    {
        channelClient.ShowMsg(msg);
    }
    //==========================================接入Banner广告================================================
    private void RequestBanner()
    {
        // PostEvent only forwards to TrackEvent, so this pair sends two LogDNA events: one with
        // the Chinese label and one with the English label.
        this.PostEvent("插播广告", "请求");
        this.TrackEvent("Banner", "request");
        // Captured by the handler lambdas for logging and passed to CreateChannelAds.
        string nodeIndex = "1";
        // Each call replaces the field with a new client; the handlers are attached only to that
        // new instance.
        banner = new ChannelAdsClient();
        banner.OnAdLoaded += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("加载广告成功:" + nodeIndex);
            this.PostEvent("插播广告", "拉取成功");
            this.TrackEvent("Banner", "load_success");
        };
        banner.OnAdFailedToLoad += (object sender, AdCallbackEventArgs args) =>
        {
            GarletraUtils.Log("加载节点广告失败:" + nodeIndex + " error:" + args.Message);
            this.PostEvent("插播广告", "拉取失败");
            this.TrackEvent("Banner", "load_fail");
            // Invoke looks the method up by its string name, so renaming RequestBanner would stop
            // the retry without a compile error. A failed banner is rebuilt after 60 seconds.
            this.Invoke("RequestBanner", 60f);
        };
        banner.OnAdOpening += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("显示节点广告:" + nodeIndex);
            this.PostEvent("插播广告", "展示");
            this.TrackEvent("Banner", "open");
        };
        banner.OnAdClosed += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("关闭节点广告:" + nodeIndex);
            // A closed banner is also rebuilt after 60 seconds rather than reused.
            this.Invoke("RequestBanner", 60f);
        };
        banner.CreateChannelAds(nodeIndex);
    }
    //========================================接入原生插屏广告============================================
    private void RequestFullVideo()
    {
        this.PostEvent("视频广告", "请求");
        this.TrackEvent("FullVideo", "request");
        string nodeIndex = "4";
        fullVideo = new ChannelAdsClient();
        fullVideo.OnAdLoaded += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("加载节点广告成功:" + args);
            this.PostEvent("视频广告", "拉取成功");
            this.TrackEvent("FullVideo", "load_success");
        };
        fullVideo.OnAdFailedToLoad += (object sender, AdCallbackEventArgs args) =>
        {
            GarletraUtils.Log("加载节点广告失败:" + args.Message + " error:" + args.Message);
            this.PostEvent("视频广告", "拉取失败");
            this.TrackEvent("FullVideo", "load_fail");
            // A failed load is retried after 10 seconds.
            this.Invoke("RequestFullVideo", 10f);
        };
        fullVideo.OnAdOpening += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("显示节点广告:" + args);
            this.PostEvent("视频广告", "展示");
            this.TrackEvent("FullVideo", "open");
        };
        fullVideo.OnAdClosed += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("关闭广告节点:" + args);
            // A closed full video is followed straight away by an interstitial, and the full video
            // client is rebuilt 10 seconds later.
            this.ShowInterstitial();
            this.Invoke("RequestFullVideo", 10f);
        };
        fullVideo.CreateChannelAds(nodeIndex);
    }
    //========================================接入插屏广告============================================
    private void RequestLevelWinInterstital()
    {
        this.PostEvent("插屏广告", "请求");
        this.TrackEvent("Interstital", "request");
        string nodeIndex = "2";
        interstitial = new ChannelAdsClient();
        interstitial.OnAdLoaded += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("加载节点广告成功:" + nodeIndex);
            this.PostEvent("插屏广告", "拉取成功");
            this.TrackEvent("Interstital", "load_success");
        };
        interstitial.OnAdFailedToLoad += (object sender, AdCallbackEventArgs args) =>
        {
            GarletraUtils.Log("加载节点广告失败:" + nodeIndex + " error:" + args.Message);
            this.PostEvent("插屏广告", "拉取失败");
            this.TrackEvent("Interstital", "load_fail");
            // A failed interstitial is retried after 10 seconds; after it is closed, a new one is
            // requested after 3 seconds.
            this.Invoke("RequestLevelWinInterstital", 10f);
        };
        interstitial.OnAdOpening += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("显示节点广告:" + nodeIndex);
            this.PostEvent("插屏广告", "展示");
            this.TrackEvent("Interstital", "open");
        };
        interstitial.OnAdClosed += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("关闭广告节点:" + nodeIndex);
            this.Invoke("RequestLevelWinInterstital", 3f);
        };
        interstitial.CreateChannelAds(nodeIndex);
    }
    //=========================激励广告===============================
    private void RequestFreeCoinRewardVideo()
    {
        this.PostEvent("激励视频", "请求");
        this.TrackEvent("RewardVideo", "request");
        string nodeIndex = "3";
        rewardVideo = new ChannelAdsClient();
        rewardVideo.OnAdLoaded += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("加载节点广告成功:" + args);
            this.PostEvent("激励视频", "拉取成功");
            this.TrackEvent("RewardVideo", "load_success");
        };
        rewardVideo.OnAdFailedToLoad += (object sender, AdCallbackEventArgs args) =>
        {
            GarletraUtils.Log("加载节点广告失败:" + args.Message);
            this.PostEvent("激励视频", "拉取失败");
            this.TrackEvent("RewardVideo", "load_fail");
            this.Invoke("RequestFreeCoinRewardVideo", 10f);
            // A load failure also resolves any pending WatchRewardVideo call as failed, so its
            // onFail runs.
            RewardVideoCallback(false);
        };
        rewardVideo.OnAdOpening += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("显示节点广告:" + args);
            this.PostEvent("激励视频", "展示");
            this.TrackEvent("RewardVideo", "open");
        };
        rewardVideo.OnAdClosed += (object sender, System.EventArgs args) =>
        {
            GarletraUtils.Log("关闭广告节点:" + args);
            // Closing does not call RewardVideoCallback, so closing without a reward leaves the
            // callbacks pending until the next reward, load failure or WatchRewardVideo call.
            this.ShowInterstitial();
            this.Invoke("RequestFreeCoinRewardVideo", 3f);
        };
        rewardVideo.OnAdRewarded += (object sender, AdCallbackEventArgs args) =>
        {
            GarletraUtils.Log("给奖励:" + args.Message);
            // The reward event, not the close event, is what runs the success callback.
            RewardVideoCallback(true);
        };
        rewardVideo.CreateChannelAds(nodeIndex);
    }

    /// <summary>
    /// Runs at most one of the two delegates and then clears both, so each stored pair resolves
    /// once. If isSuccess is true but no success delegate was set, the else branch runs the fail
    /// delegate instead.
    /// </summary>
    private void RewardVideoCallback(bool isSuccess)
    {
        if (isSuccess && rewardVideoWatchSuccessCallback != null)
        {
            rewardVideoWatchSuccessCallback();
        }
        else
        {
            if (rewardVideoFailLoadCallback != null)
            {
                rewardVideoFailLoadCallback();
            }
        }
        rewardVideoFailLoadCallback = null;
        rewardVideoWatchSuccessCallback = null;
    }
    //========================================头条注册================================================
    public void SetToutiaoRegister()
    {
        channelClient.SetToutiaoRegister();
    }

    //====================================================外部广告调用点=================================================
    public void TrackEvent(string event_name, string event_type)
    {
        // Every event goes to LogDNA with the name as the event and a single "type" entry holding
        // event_type.
        LogDNA.Send(event_name, new Dictionary<string, object> { { "type", event_type } });
    }

    public void PostEvent(string event_name, string event_type)
    {
        // Adds nothing of its own; the Chinese-labelled calls elsewhere use it and are sent just
        // as TrackEvent sends them.
        TrackEvent(event_name, event_type);
    }
    //========================================展示大视频================================================
    public void WatchFullVideo(int nodeIndex)
    {
        // Starts a coroutine that shows the interstitial 0.1 seconds after the full video is shown
        // with placement "9".
        StartCoroutine(DelayShowDoubleInterstitial());
        fullVideo.ShowChannelAds("9");
    }

    //========================================展示底部Banner================================================
    public void ShowBanner()
    {
        banner.ShowChannelAds();
        Debug.Log("播放Banner视频");
    }

    public void DestroyBanner()
    {
    }

    //==========================================展示激励视频================================================
    public void WatchRewardVideo(System.Action onSuccess, System.Action onFail, int nodeIndex)
    {
        // The delegates are stored before the show so that the reward and failure handlers can
        // find them. A second call before either fires overwrites the first pair.
        rewardVideoWatchSuccessCallback = onSuccess;
        rewardVideoFailLoadCallback = onFail;
        ShowRewardVideo(nodeIndex);
    }

    private void ShowRewardVideo(int nodeIndex)
    {
        Debug.Log("播放激励广告:" + nodeIndex);
        // Only 3 to 7 map to a placement string. For example, 8 shows nothing and leaves the
        // just-stored callbacks pending.
        if (nodeIndex == 3)
        {
            rewardVideo.ShowChannelAds("3");
        }
        else if (nodeIndex == 4)
        {
            rewardVideo.ShowChannelAds("4");
        }
        else if (nodeIndex == 5)
        {
            rewardVideo.ShowChannelAds("5");
        }
        else if (nodeIndex == 6)
        {
            rewardVideo.ShowChannelAds("6");
        }
        else if (nodeIndex == 7)
        {
            rewardVideo.ShowChannelAds("7");
        }
    }

    //====================================================统计用户在线=================================================
    private IEnumerator DelayShowDoubleInterstitial()
    {
        yield return new WaitForSeconds(0.1f);
        this.PostEvent("插屏广告", "请求");
        this.TrackEvent("Interstital", "request");
        // Shows the interstitial without checking whether it has loaded.
        interstitial.ShowChannelAds();
    }
    private void Update()
    {
        // Time.deltaTime is scaled by Time.timeScale, so time spent with timeScale at 0 does not
        // count toward the milestones.
        runTime += Time.deltaTime;
        // The else-if chain sends at most one milestone per frame. For example, if runTime jumps
        // from 299 to 700 in one frame, the 5-minute event is sent in that frame and the 10-minute
        // event in the next.
        if (runTime >= 300 && !is5Min)//300
        {
            is5Min = true;
            this.PostEvent("玩家活跃", "在线5分钟");
            this.TrackEvent("Player_Info", "OnLineTime_" + 5);
        }
        else if (runTime >= 600 && !is10Min)//600
        {
            is10Min = true;
            this.PostEvent("玩家活跃", "在线10分钟");
            this.TrackEvent("Player_Info", "OnLineTime_" + 10);
        }
        else if (runTime >= 1200 && !is20Min)
        {
            is20Min = true;
            this.PostEvent("玩家活跃", "在线20分钟");
            this.TrackEvent("Player_Info", "OnLineTime_" + 20);
        }
        else if (runTime >= 1800 && !is30Min)
        {
            is30Min = true;
            this.PostEvent("玩家活跃", "在线30分钟");
            this.TrackEvent("Player_Info", "OnLineTime_" + 30);
        }
        else if (runTime >= 3600 && !is60Min)
        {
            is60Min = true;
            this.PostEvent("玩家活跃", "在线60分钟");
            this.TrackEvent("Player_Info", "OnLineTime_" + 60);
        }
    }
    //====================================================处理支付结果=================================================
    private void ProcessResult(string productID)
    {
    }

    //====================================================检查版本更新=================================================
    public void CheckVersionUpdate()
    {
        channelClient.CheckVersionUpdate();
    }

    //====================================================外部广告调用点=================================================
    public int GetGGint()
    {
        return channelClient.GetGGint();
    }

    //=====================================================游戏中的音频逻辑=================================================
    public int GetVolumn()
    {
        return channelClient.GetCurrentVolumn();
    }

    public void SetVolumn(string volumn)
    {
        channelClient.SetVolumn(volumn);
    }

    //====================================================更多游戏=================================================
    public void MoreGame()
    {
        channelClient.MoreGame();
    }

    public void ShowrewardVideo()
    {
        // Shows without a placement and without setting callbacks, so a reward here would resolve
        // any pair left over from an earlier WatchRewardVideo call.
        rewardVideo.ShowChannelAds();
        Debug.Log("播放激励视频");
    }

    public void ShowfullVideo()
    {
        // Shows the full video without a placement argument and without the follow-up interstitial
        // that WatchFullVideo schedules.
        fullVideo.ShowChannelAds();
        Debug.Log("播放原生插屏视频");
    }
}
