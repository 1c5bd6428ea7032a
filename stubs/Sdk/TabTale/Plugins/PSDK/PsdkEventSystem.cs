// Stand-in for the PSDK (TabTale.Plugins.PSDK): the event hub the game subscribes to.
using System;
using System.Collections;
using System.Collections.Generic;

namespace TabTale.Plugins.PSDK
{
#pragma warning disable CS0067 // events the stand-in never raises: the game only listens to them
    public class PsdkEventSystem : PsdkSingleton<PsdkEventSystem>
    {
        public event Action onPsdkReady;
        public event Action<string, long> onShownEvent;
        public event Action<string, long> onClosedEvent;
        public event Action<string, long> onShownFailedEvent;
        public event Action<bool> pauseGameMusicEvent;
        public event Action<bool> onRewardedAdDidClosedWithResultEvent;
        public event Action<PurchaseIAPResult> onBillingPurchased;
        public event Action<bool> onBillingPurchaseRestored;
        public event Action<BillerErrors> onBillingInit;
        public event Action<bool> onSocialAuthenticate;
        public event Action onSocialSignOut;
        public event Action onBannerWillDisplayEvent;
        public event Action onBannerCloseEvent;
        public event Action onSplashAdded;
        public event Action onSplashRemoved;
        public event Action onConfigurationLoadedEvent;
        public event Action<string, Dictionary<string, object>> OnRequestEngagementCompleteEvent;
#pragma warning restore CS0067
        public event Action<string, long> onLocationLoadedEvent;
        public event Action<AppLifeCycleResumeState> onResumeEvent;

        /// <summary>
        /// Runs the first step on the next frame and each further step one frame after the one before.
        /// </summary>
        internal void OnFollowingFrames(params Action[] steps)
        {
            StartCoroutine(RunSteps(steps));
        }

        private IEnumerator RunSteps(Action[] steps)
        {
            foreach (Action step in steps)
            {
                yield return null;
                step();
            }
        }

        /// <summary>
        /// Back from the background, the PSDK reports a new session, then loads its session start
        /// location on the next frame.
        /// </summary>
        private void OnApplicationPause(bool paused)
        {
            if (paused)
                return;
            UnityEngine.Debug.Log("PSDK app life cycle: resumed, new session");
            onResumeEvent?.Invoke(AppLifeCycleResumeState.ALCRS_NEW_SESSION);
            OnFollowingFrames(() =>
            {
                UnityEngine.Debug.Log("PSDK location loaded: sessionStart");
                onLocationLoadedEvent?.Invoke("sessionStart", 0L);
            });
        }

        internal void RaisePsdkReady() => onPsdkReady?.Invoke();
        internal void RaiseShown(string location, long attributes) => onShownEvent?.Invoke(location, attributes);
        internal void RaiseClosed(string location, long attributes) => onClosedEvent?.Invoke(location, attributes);
        internal void RaiseRewardedAdClosed(bool rewarded) => onRewardedAdDidClosedWithResultEvent?.Invoke(rewarded);
        internal void RaiseBillingPurchased(PurchaseIAPResult result) => onBillingPurchased?.Invoke(result);
        internal void RaiseBillingPurchaseRestored(bool success) => onBillingPurchaseRestored?.Invoke(success);
        internal void RaiseBillingInit(BillerErrors errors) => onBillingInit?.Invoke(errors);
        internal void RaiseSocialAuthenticate(bool signedIn) => onSocialAuthenticate?.Invoke(signedIn);
        internal void RaiseSocialSignOut() => onSocialSignOut?.Invoke();
        internal void RaiseRequestEngagementComplete(string decisionPoint, Dictionary<string, object> response) => OnRequestEngagementCompleteEvent?.Invoke(decisionPoint, response);
    }
}
