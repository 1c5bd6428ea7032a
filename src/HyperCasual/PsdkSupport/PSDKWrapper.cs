/*
 * Wraps the native ad, billing, social and analytics SDK in one Unity singleton and re-raises its
 * callbacks as static C# events for game code. Awake subscribes to the SDK event system, and
 * InitializePSDKCore sets up the manager once. When the ready event fires, OnPsdkReady caches the
 * service references and starts social and billing. It then raises PSDKReadyEvent, possibly after
 * waiting for a connection-error popup, and tries to show the sessionStart location. Interstitial
 * and rewarded-video shows hand back RSG promises kept in one shared slot each, which the close,
 * fail and rewarded-result handlers resolve. Most request methods first check that the matching
 * service exists and, where relevant, that networkCheck reports a connection.
 */
using HyperCasual.Gameplay;
using RSG;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// Represents a singleton PSDK wrapper class.
    /// Singleton access pattern example: store psdk = PSDK.Instance;
    /// </summary>
    public class PSDKWrapper : Singleton<PSDKWrapper>
    {
        // PSDK Events
        public static event Action PSDKReadyEvent = delegate { };
        /// <summary>
        /// Raised with true when a banner is about to display and false when it closes, and also
        /// forwarded from the SDK's own pause-music event.
        /// </summary>
        public static event Action<bool> PauseGameMusicEvent = delegate { };
        /// <summary>
        /// Raised by HandleRvResult with the ad result after any pending rewarded-video promise has
        /// been resolved, even when no promise was waiting.
        /// </summary>
        public static event Action<bool> RVClosedEvent = delegate { };
        /// <summary>
        /// Raised by OnPsdkResumed on a new-session resume, but not on the first resume after
        /// launch.
        /// </summary>
        public static event Action ReturnFromBackgroundNewSession = delegate { };
        /// <summary>
        /// Raised by OnPsdkResumed on a restart-app resume after the first one, once readiness has
        /// been reported again.
        /// </summary>
        public static event Action ReturnFromBackgroundRestartApp = delegate { };

        // Billing events
        public static event Action<string> BillingPurchaseCompleted = delegate { };
        /// <summary>
        /// Raised with the item id for every purchase result other than Success, not only for the
        /// Failed code.
        /// </summary>
        public static event Action<string> BillingPurchaseFailed = delegate { };
        /// <summary>
        /// Raised by PsdkEvents_BillingPurchaseRestored after the noads banner check has run.
        /// </summary>
        public static event Action<bool> NotifyOnBillingPurchaseRestored = delegate { };
        /// <summary>
        /// Carries true only when billing init reported NO_ERROR; IsBillingReady is set to the same
        /// value first.
        /// </summary>
        public static event Action<bool> OnBillingInit = delegate { };

        // Social events
        public static event Action<bool> onSocialAuthenticate = delegate { };
        /// <summary>
        /// Forwarded unchanged from the SDK's sign-out callback by PsdkEvents_OnSocialSignOut.
        /// </summary>
        public static event Action onSocialSignOut = delegate { };

        // UI Events
        public static event Action<bool> BlockTouchesEvent = delegate { };

        // Server Remote Configuration is loaded
        public static event Action OnConfigurationLoaded = delegate { };

        /// <summary>
        /// Represents possible interstitial show states
        /// </summary>
        public enum InterstitialShowState
        {
            /// <summary>
            /// Starting state in AttemptInterstitial; the coroutine keeps waiting while the state
            /// stays here.
            /// </summary>
            Waiting,
            /// <summary>
            /// Set when the show promise resolves true, which happens on the location's close
            /// event, so the ad has already been dismissed by then.
            /// </summary>
            Showing,
            /// <summary>
            /// Set when the show promise resolves false: not ready, no source, a show failure, or
            /// ads turned off for debugging.
            /// </summary>
            Failed
        }

        /// <summary>
        /// Represents an enumeration of possible locations for Psdk services.
        /// ENUM IDS are linked with psdk json file
        /// </summary>
        public enum PSDKLocation
        {
            /// <summary>
            /// Each member name is turned into the location key with ToString, so renaming a member
            /// changes the string sent to the location service.
            /// </summary>
            sceneTransitions,
            /// <summary>
            /// Shown automatically by ShowSessionStartIfNeeded and the location-loaded handler
            /// rather than through a public helper.
            /// </summary>
            sessionStart,
            /// <summary>
            /// Used by ShowInterstitialMoreApps, RequestMoreApps and IsMoreAppsReady.
            /// </summary>
            moreApps,
            moreAppsInThisSeries,
            backToMainMenu,
            replayLevel,
            preLevel,
            postLevel,
            fail,
            retry,
            inScene
        }

        /// <summary>
        /// Analytics event type used for user events.
        /// </summary>
        private const long AnalyticsUserEventType = 4L;

        /// <summary>
        /// Gets the PSDK events system singleton.
        /// </summary>
        /// <value>
        /// The PSDK events system.
        /// </value>
        public PsdkEventSystem psdkEvents => PsdkSingleton<PsdkEventSystem>.Instance;


        /// <summary>
        /// Set to true once in OnPsdkReady after the services are cached, and not reset anywhere in
        /// this class; location shows, rewarded videos and LogEvent check it.
        /// </summary>
        public static bool IsPsdkReady { private set; get; }
        /// <summary>
        /// Written only by PsdkEvents_BillingInit, so it stays false until billing init reports
        /// back.
        /// </summary>
        public static bool IsBillingReady { private set; get; }

        /// <summary>
        /// Represents if the Starting session is visible (automatically whent the Psdk Session Start fires)<br/>
        /// or it is requested by the user, clicking the session key button.
        /// </summary>
        public SessionStateState SessionStartState { private set; get; }

        /// <summary>
        /// PSDK Instance. Used to initialize the core psdk.
        /// </summary>
        public IPsdkAnalytics analyticsService = null;
        /// <summary>
        /// Assigned by InitializePSDKCore; HandleBackButton checks it for null, but
        /// ReportAppIsReady uses it directly, so readiness must not be reported before core init.
        /// </summary>
        public PSDKMgr psdkMgr;
        /// <summary>
        /// The service references from here down are null until UpdateServices runs on the first
        /// ready event, which is why most methods below test them before use.
        /// </summary>
        IPsdkBanners bannerService = null;
        IPsdkRewardedAds rewardedAdsService = null;
        IPsdkBilling billingService = null;
        IPsdkSocial socialService = null;
        IPsdkLocationManagerService locationService = null;
        IPsdkShare shareService = null;
        IPsdkRateUs rateUsService = null;
        IPsdkNativeCampaign nativeCampaign = null;
        /// <summary>
        /// Static and shared with the static LoadObjFromPSDK; UpdateServices clears it and
        /// LoadObjFromPSDK fetches it again when it is null.
        /// </summary>
        static IPsdkGameLevelData remoteGldService = null;
        /// <summary>
        /// Only HideBanner writes it in this class; ResumeBanner reads it after an interstitial
        /// closes or fails.
        /// </summary>
        static bool areBannersActive = false;

        /// <summary>
        /// Used only by AddBreadCrumb, which does nothing while this is null.
        /// </summary>
        public IPsdkCrashTool crashTools = null;
        /// <summary>
        /// Set by other code; when it is true, TellPsdkAppIsReady forwards readiness to the manager
        /// on every resume.
        /// </summary>
        public static bool AppIsReady { get; set; }
        /// <summary>
        /// A single slot shared by all location shows: each ShowLocation call replaces it, so the
        /// close and fail handlers can only resolve the most recent show.
        /// </summary>
        private Promise<bool> _showLocationPromise;
        /// <summary>
        /// A single slot for the current rewarded video; ShowRV replaces it and HandleRvResult
        /// resolves it only while it is pending.
        /// </summary>
        private Promise<bool> _showRVPromise;

        /// <summary>
        /// The highest score sent to the leaderboard, loaded in Awake and saved under the same key,
        /// so a lower score is not resubmitted after a restart.
        /// </summary>
        private int lastReportedLeaderboardScore;

        /// <summary>
        /// Stored in player prefs so it survives restarts; ShowLocation honours it only in debug
        /// builds, while setting it to true also hides a visible banner at once.
        /// </summary>
        public static bool DebugDisableAds
        {
            get { return HCPlayerPrefs.GetBool("DebugHideAds", false); }
            set
            {
                HCPlayerPrefs.SetBool("DebugHideAds", value);
                HCPlayerPrefs.Save();
                if (value && Singleton<PSDKWrapper>.Instance.bannerService != null)
                {
                    Singleton<PSDKWrapper>.Instance.bannerService.Hide();
                }
            }
        }

        /// <summary>
        /// True only when the singleton exists, the SDK is ready and a native campaign service was
        /// returned by the manager.
        /// </summary>
        public static bool IsNativeCampaignSupported
        {
            get
            {
                return Singleton<PSDKWrapper>.Instance != null && IsPsdkReady && Singleton<PSDKWrapper>.Instance.nativeCampaign != null;
            }
        }

        /// <summary>
        /// Determines if NetworkCheck monitors the connection availablilty.
        /// </summary>
        public NetworkCheck networkCheck = null;

        /// <summary>
        /// LeadderboardID iOS bundleId: 
        /// </summary>
        private static string leaderboardID = "YOUR_LEADERBOARD_ID";
        private bool countGameTime = true;
        private int gameTimeMaxMinutes = 300;
        #region Privates parameters

        /// <summary>
        /// Makes sure single start is requested if session start pending after resume
        /// </summary>
        private bool sessionStartEventPending = false;


        /// <summary>
        /// Supplies the share texts, the revive score threshold and the store id mapping; its users
        /// below read it without a null check.
        /// </summary>
        public PsdkData psdkData;
        /// <summary>
        /// Guards InitializePSDKCore so that the manager's Setup runs at most once per wrapper
        /// instance.
        /// </summary>
        private bool psdkInitialied = false;
        /// <summary>
        /// Set by OnPsdkResumed on restart and new-session resumes, and consumed, by being cleared,
        /// in the resume branch of ShowSessionStartIfNeeded.
        /// </summary>
        private bool sessionStartRequiredAfterResume = false;

        /// <summary>
        /// In-memory copy of the persisted auto-restore flag; once false it short-circuits the
        /// prefs read in InitBilling.
        /// </summary>
        private bool needAutoRestorePurcahse = true;
        /// <summary>
        /// Tells the first resume after launch apart from later returns from background, so the
        /// return events are not raised at startup.
        /// </summary>
        private bool firstPsdkResumed = true;
        /// <summary>
        /// True when splash is not removed.
        /// The session start event is raised when PSDK has loaded and
        /// after the splash removes from the screen and there is a session start feature.
        /// </summary>
        private bool splashActive = false;


        #endregion
        private int gameTimeSeconds = 0;
        private int gameTimeMaxSeconds;

        /// <summary>
        /// True only after LoadObjFromPSDK has obtained the game-level-data service, because
        /// UpdateServices clears it on ready.
        /// </summary>
        public static bool IsRemoteGldReady()
        {
            return !(remoteGldService == null);
        }

        #region Unity_Lifecycle

        /// <summary>
        /// Runs the singleton setup in base.Awake before anything else, then attaches the SDK
        /// handlers so they are in place before InitializePSDKCore can trigger the ready event.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            AddListeners();


            splashActive = false;
            // A NetworkCheck is added to this GameObject here, so the fallback in
            // TellPsdkAppIsReady only applies if this reference is later cleared.
            networkCheck = gameObject.AddComponent<NetworkCheck>();

            // Restores the leaderboard high-water mark so that RequestUpdateLeaderboard compares
            // against the score saved from earlier sessions.
            lastReportedLeaderboardScore = PlayerPrefs.GetInt("LastReportedLeaderboardScore", 0);
        }

        /// <summary>
        /// Each SDK event is routed to one handler below, except the restore event, which has two;
        /// this subscription list has to stay in step with RemoveListeners.
        /// </summary>
        private void AddListeners()
        {
            psdkEvents.onPsdkReady += OnPsdkReady;

            psdkEvents.onResumeEvent += OnPsdkResumed;

            psdkEvents.onLocationLoadedEvent += PsdkEvents_onLocationLoadedEvent;

            psdkEvents.onClosedEvent += PsdkEvents_onLocationClosed;
            // The shown event gets an empty handler, so showing a location changes no state here;
            // only close or fail resolve the promise.
            psdkEvents.onShownEvent += (location, attr) => { };
            psdkEvents.onShownFailedEvent += PsdkEvents_onLocationFailedEvent;
            psdkEvents.pauseGameMusicEvent += PsdkEvents_pauseGameMusicEvent;
            psdkEvents.onRewardedAdDidClosedWithResultEvent += PsdkEvents_onRewardedAdDidClosedWithResultEvent;

            psdkEvents.onBillingPurchased += PsdkEvents_BillingPurchaseComplete;
            psdkEvents.onBillingPurchaseRestored += PsdkEvents_BillingPurchaseRestored;
            // The restore event gets a second subscriber after the noads handler, and multicast
            // delegates run in subscription order.
            psdkEvents.onBillingPurchaseRestored += PsdkEvents_NotifyOnBillingPurchaseRestored;
            psdkEvents.onBillingInit += PsdkEvents_BillingInit;

            psdkEvents.onSocialAuthenticate += PsdkEvents_OnSocialAuthenticate;
            psdkEvents.onSocialSignOut += PsdkEvents_OnSocialSignOut;

            psdkEvents.onBannerWillDisplayEvent += PsdkEvents_OnBannerWillDisplayEvent;
            psdkEvents.onBannerCloseEvent += PsdkEvents_OnBannerClose;
            psdkEvents.onSplashAdded += PsdkEvent_OnSplashActive;
            psdkEvents.onSplashRemoved += PsdkEvent_OnSplashRemoved;
            psdkEvents.onConfigurationLoadedEvent += PsdkEvent_OnConfigurationLoaded;

        }

        /// <summary>
        /// The splash flag is only tracked for IsSplashActive; the session start logic below does
        /// not read it.
        /// </summary>
        private void PsdkEvent_OnSplashRemoved()
        {
            splashActive = false;
        }

        private void PsdkEvent_OnSplashActive()
        {
            splashActive = true;
        }

        /// <summary>
        /// Re-raises the SDK's remote configuration event to game code with no data attached.
        /// </summary>
        private void PsdkEvent_OnConfigurationLoaded()
        {
            if (OnConfigurationLoaded != null)
                OnConfigurationLoaded();
        }

        public bool IsSplashActive()
        {
            return splashActive;
        }



        /// <summary>
        /// Returns true only when the manager and its lifecycle manager both exist and the
        /// lifecycle manager consumes the press; false lets the game handle the back button itself.
        /// </summary>
        public bool HandleBackButton()
        {

            if (psdkMgr == null)
                return false;
            IPsdkAppLifeCycleManager appManager = psdkMgr.GetAppLifecycleManager();
            if (appManager == null || !appManager.OnBackPressed())
                return false;
            return true;
        }


        /// <summary>
        /// Rewarded-video outcomes from the SDK all go through HandleRvResult, which also serves
        /// the pending ShowRV promise.
        /// </summary>
        private void PsdkEvents_onRewardedAdDidClosedWithResultEvent(bool rvResult)
        {
            HandleRvResult(rvResult);
        }

        /// <summary>
        /// Unsubscribes only while the event system instance tests true, so teardown is skipped
        /// once that object is gone; the removals mirror AddListeners.
        /// </summary>
        private void RemoveListeners()
        {
            if (psdkEvents)
            {
                psdkEvents.onPsdkReady -= OnPsdkReady;


                psdkEvents.onResumeEvent -= OnPsdkResumed;

                psdkEvents.onLocationLoadedEvent -= PsdkEvents_onLocationLoadedEvent;
                psdkEvents.onClosedEvent -= PsdkEvents_onLocationClosed;
                psdkEvents.onShownFailedEvent -= PsdkEvents_onLocationFailedEvent;
                psdkEvents.pauseGameMusicEvent -= PsdkEvents_pauseGameMusicEvent;
                psdkEvents.onRewardedAdDidClosedWithResultEvent -= PsdkEvents_onRewardedAdDidClosedWithResultEvent;

                psdkEvents.onBillingPurchaseRestored -= PsdkEvents_BillingPurchaseRestored;
                psdkEvents.onBillingPurchased -= PsdkEvents_BillingPurchaseComplete;
                psdkEvents.onBillingPurchaseRestored -= PsdkEvents_NotifyOnBillingPurchaseRestored;
                psdkEvents.onBillingInit -= PsdkEvents_BillingInit;

                psdkEvents.onSocialAuthenticate -= PsdkEvents_OnSocialAuthenticate;
                psdkEvents.onSocialSignOut -= PsdkEvents_OnSocialSignOut;

                psdkEvents.onBannerWillDisplayEvent -= PsdkEvents_OnBannerWillDisplayEvent;
                psdkEvents.onBannerCloseEvent -= PsdkEvents_OnBannerClose;
                psdkEvents.onSplashAdded -= PsdkEvent_OnSplashActive;
                psdkEvents.onSplashRemoved -= PsdkEvent_OnSplashRemoved;
                psdkEvents.onConfigurationLoadedEvent -= PsdkEvent_OnConfigurationLoaded;

            }
        }

        /// <summary>
        /// Listeners are removed before the base singleton teardown, while the event system can
        /// still be reached through its singleton.
        /// </summary>
        protected override void OnDestroy()
        {
            RemoveListeners();

            base.OnDestroy();
        }

        #endregion

        #region PSDK_Init_Life_Cycle
        /// <summary>
        /// Returns true only on the first call and false afterwards; Setup starts the core, but the
        /// service references are cached only when the ready event arrives.
        /// </summary>
        public bool InitializePSDKCore()
        {
            if (psdkInitialied == true)
                return false;    // already we have initialized the psdk
            // The flag is set before Setup runs, so a second call made while setup is still in
            // progress also returns false.
            psdkInitialied = true;
            PsdkUtils.NativeLog("PSDKWrapper InitializePSDKCore");
            psdkMgr = PSDKMgr.Instance;
            psdkMgr.Setup();
            PsdkUtils.NativeLog("PsdkWrapper InitializePSDKCore complete");
            return true;
        }

        /// <summary>
        /// Caches every service reference from the manager; OnPsdkReady calls it only while
        /// IsPsdkReady is still false, so later ready events keep the first references.
        /// </summary>
        private void UpdateServices()
        {
            var lifeService = PSDKMgr.Instance.GetAppLifecycleManager();
            lifeService.SetConfigParams(300, 3600, 10);
            analyticsService = PSDKMgr.Instance.GetAnalyticsService();
            bannerService = psdkMgr.GetBannersService();
            locationService = psdkMgr.GetLocationManagerService();
            rewardedAdsService = psdkMgr.GetRewardedAdsService();
            shareService = psdkMgr.GetShare();
            rateUsService = psdkMgr.GetRateUs();
            socialService = psdkMgr.GetSocial();
            billingService = psdkMgr.GetBilling();
            // Clearing this makes LoadObjFromPSDK fetch the game-level-data service again on its
            // next call.
            remoteGldService = null;
            crashTools = psdkMgr.GetCrashMonitoringToolService();
            nativeCampaign = psdkMgr.GetNativeCampaign();
        }
        /// <summary>
        /// Can run on every ready event: the service caching happens once, but social init, billing
        /// init and the ready notification repeat each time.
        /// </summary>
        private void OnPsdkReady()
        {
            if (!IsPsdkReady)
            {
                //Sets all services scripts 
                UpdateServices();
                IsPsdkReady = true;
            }

            PsdkUtils.NativeLog("PSDKWrapper OnPsdkReady");

            if (socialService != null)
            {
                PsdkUtils.NativeLog("PsdkWrapper Social Service about to login");
                socialService.Init();
                PsdkUtils.NativeLog("PsdkWrapper Social Service after login");
            }
            else PsdkUtils.NativeLog("PsdkWrapper Social Service is null => no login");

            if (billingService != null)
            {
                InitBilling();
            }

            // When a connection-error screen exists and there is no internet, the ready
            // notification is held back until that screen's popup closes.
            if (SingletonCreate<ConnectionErrorScreen>.Instance != null)
            {
                if (!SingletonCreate<NetworkCheck>.Instance.HasInternetConnection())
                {
                    StartCoroutine(HoldForNetworkConnection());
                    return;
                }
                
            }


            NotifyPSDKReady();
        }
        
        /// <summary>
        /// Checks the popup flag every frame and notifies once it clears, whether or not the
        /// connection has come back.
        /// </summary>
        private IEnumerator HoldForNetworkConnection()
        {
            yield return new WaitWhile(() => { return SingletonCreate<ConnectionErrorScreen>.Instance.popUpActive; });
            NotifyPSDKReady();
        }

        /// <summary>
        /// Game listeners hear about readiness first, and only then is sessionStart attempted, so
        /// they can react before that location appears.
        /// </summary>
        private void NotifyPSDKReady()
        {
            if (PSDKReadyEvent != null)
                PSDKReadyEvent();

            ShowSessionStartIfNeeded();
        }

        /// <summary>
        /// Both branches behave the same except that the resume branch first clears the resume
        /// flag; another pending location show blocks it, because showing would overwrite the
        /// shared promise slot.
        /// </summary>
        private void ShowSessionStartIfNeeded()
        {
            if (!sessionStartRequiredAfterResume) // no sessionStart required
            {
                if (_showLocationPromise != null && _showLocationPromise.CurState == PromiseState.Pending)
                {
                    return; //others location shows is running
                }
                if (IsLocationReady(PSDKWrapper.PSDKLocation.sessionStart) == true) {
                    ShowLocation(PSDKWrapper.PSDKLocation.sessionStart, false).Done(r => { });
                    return;
                }
                // Marks that sessionStart was wanted but not ready; the location-loaded handler
                // calls this method again when sessionStart finishes loading.
                sessionStartEventPending = true;
            }
            else
            {
                sessionStartRequiredAfterResume = false;
                sessionStartEventPending = false;
                if (_showLocationPromise != null && _showLocationPromise.CurState == PromiseState.Pending)
                {
                    return; //others location shows is running
                }
                if(IsLocationReady(PSDKWrapper.PSDKLocation.sessionStart) == true) {
                    ShowLocation(PSDKWrapper.PSDKLocation.sessionStart, false).Done(r => { });
                    return;
                }
                sessionStartEventPending = true;
            }
        }

        /// <summary>
        /// Starts billing, then on Android only requests one automatic restore per install, using a
        /// prefs flag that defaults to true.
        /// </summary>
        private void InitBilling()
        {
            PsdkUtils.NativeLog("PSDK Wrapper::Initializing Billing");
            billingService.InitBilling();


            // Auto restore Purchases for Android (non-consumable)
            if (Application.platform == RuntimePlatform.Android)
            {
                // check auto restore 
                if (needAutoRestorePurcahse)
                {
                    // On first launch the key is missing, so the read gives true; after the
                    // restore below it reads false on every later launch.
                    needAutoRestorePurcahse = HCPlayerPrefs.GetBool("NeedAutoRestorePurcahse", true);
                }
                // request auto restore
                if (needAutoRestorePurcahse)
                {
                    // The flag is cleared and saved before the restore request, so it stays
                    // cleared even if that request returns false for lack of internet.
                    needAutoRestorePurcahse = false;
                    HCPlayerPrefs.SetBool("NeedAutoRestorePurcahse", false);
                    HCPlayerPrefs.Save();

                    // Passing false keeps the no-internet message from appearing during this
                    // automatic restore.
                    RequestRestorePurchases(false);
                }
            }
        }



        // Application came from either NewSession or fresh restart.
        public void OnPsdkResumed(AppLifeCycleResumeState resumeState)
        {
            // Every resume state ends in TellPsdkAppIsReady; restart and new-session resumes also
            // mark session start as required for the next ShowSessionStartIfNeeded.
            NativeLog("PSDKWrapper OnPsdkResumed state=" + resumeState);

            if (resumeState == AppLifeCycleResumeState.ALCRS_RESTART_APP)
            {
                NativeLog("OnPsdkResumed.AppRestart");
                sessionStartRequiredAfterResume = true;
                // On the first restart resume only readiness is reported; later ones also raise
                // ReturnFromBackgroundRestartApp after reporting.
                if (firstPsdkResumed)
                {
                    firstPsdkResumed = false;
                    TellPsdkAppIsReady();
                }
                else
                {
                    TellPsdkAppIsReady();
                    ReturnFromBackgroundRestartApp();
                }
            }
            else if (resumeState == AppLifeCycleResumeState.ALCRS_NEW_SESSION)
            {
                NativeLog("OnPsdkResumed.NewSession");
                // new session resume
                sessionStartRequiredAfterResume = true;
                // The first new-session resume is treated as app launch and raises nothing; later
                // ones raise ReturnFromBackgroundNewSession before readiness is reported.
                if (firstPsdkResumed)
                {
                    firstPsdkResumed = false;
                }
                // action if app has already started before (ignore first session)
                else
                {
                    ReturnFromBackgroundNewSession();
                }
                TellPsdkAppIsReady();
            }
            else
            {
                NativeLog("OnPsdkResumed." + resumeState);
                TellPsdkAppIsReady();
            }
        }

        /// <summary>
        /// Reports readiness only once AppIsReady has been set, and takes the given NetworkCheck
        /// only when none is held.
        /// </summary>
        public void TellPsdkAppIsReady(NetworkCheck newNetworkCheck = null)
        {
            if (AppIsReady)
                ReportAppIsReady();
            if (networkCheck == null)
                networkCheck = newNetworkCheck;
        }

        // Use bread crumb to debug Android crash reports from Firebase/Crashlytics
        public void AddBreadCrumb(string breadCrumb)
        {
            if (crashTools != null)
            {
                crashTools.AddBreadCrumb(breadCrumb);
            }
        }

        public static void NativeLog(string msg)
        {
        }
        #endregion


        #region Location_Service

        /// <summary>
        /// Resolves a pending show with false and then re-shows the banner if banners were active;
        /// with no pending promise only the banner step runs.
        /// </summary>
        private void PsdkEvents_onLocationFailedEvent(string location, long attr)
        {
            if (_showLocationPromise == null)
            {
                NativeLog("PsdkEvents_onLocationFailedEvent _showLocationPromise=null");
            }
            else
            {
                NativeLog("PsdkEvents_onLocationFailedEvent _showLocationPromise.CurState=" + _showLocationPromise.CurState);
            }
            if (_showLocationPromise != null && _showLocationPromise.CurState == PromiseState.Pending)
            {
                ResolveShowLocationPromise(false);
            }
            ResumeBanner();
        }

        /// <summary>
        /// Event call properly.
        /// </summary>
        /// <param name="location"></param>
        private void PsdkEvents_onLocationLoadedEvent(string location, long attributes)
        {
            if (location.IsSessionStart())
                UpdateSessionStartLoaded();
            // A sessionStart that finishes loading after the ready notification is shown from
            // here, which covers the case where ShowSessionStartIfNeeded found it not ready.
            if (location.Equals("sessionStart"))
                ShowSessionStartIfNeeded();
        }

        /// <summary>
        /// Moves the state only from NotAvailable to PendingView; any other state is left as it is.
        /// </summary>
        private void UpdateSessionStartLoaded()
        {
            if (SessionStartState == SessionStateState.NotAvailable)
            {
                SessionStartState = SessionStateState.PendingView;
            }
        }

        /// <summary>
        /// Any close of a location resolves the pending show with true, so a shown-then-dismissed
        /// interstitial counts as success.
        /// </summary>
        private void PsdkEvents_onLocationClosed(string location, long attributes)
        {
            if(_showLocationPromise!=null && _showLocationPromise.CurState == PromiseState.Pending)
            {
                ResolveShowLocationPromise(true);
            }
            ResumeBanner();
        }

        private void PsdkEvents_pauseGameMusicEvent(bool pause)
        {
            if (PauseGameMusicEvent != null)
                PauseGameMusicEvent(pause);
        }
        #endregion

        #region Banners_And_Interstitials

        /// <summary>
        /// Both native campaign calls return false when no native campaign service was cached.
        /// </summary>
        public bool HideNativeCampaign(string location)
        {
            return (nativeCampaign != null && nativeCampaign.HideLocation(location));
        }

        public bool ShowNativeCampaign(string location, RectTransform display, Camera display_camera)
        {
            return (nativeCampaign != null && nativeCampaign.ShowLocation(location, display, display_camera));
        }
        /// <summary>
        /// Checks whether the Interstitial of the given location is ready for display.
        /// </summary>
        /// <returns><c>true</c>, if location service is ready, <c>false</c> otherwise.</returns>
        /// <param name="location">Location.</param>
        public bool IsLocationReady(PSDKLocation location)
        {
            // Returns false before ready or without a location service; otherwise it reports the
            // key and then asks whether that location can show.
            bool isAvailable = IsPsdkReady  && locationService != null;

            if (!isAvailable)
            {
                return false;
            }
            string key = location.ToString();
            // Each readiness check also reports the location to the service, so polling this
            // method reports the location again on every call.
            locationService.ReportLocation(key);
            return locationService.IsLocationReady(key);

        }

        /// <summary>
        /// Checks if an interstitial/location is being shown right now
        /// </summary>
        /// <returns></returns>
        public bool IsInterstitialVisible()
        {
            // False before ready or without a location service; otherwise it returns the service's
            // own view-visible answer.
            return IsPsdkReady  && locationService != null && locationService.IsViewVisible() ;
        }

        /// <summary>
        /// Callers either check that the promise is pending or pass one they have just created,
        /// because an RSG promise throws if it is resolved twice; touches are unblocked either way.
        /// </summary>
        private void ResolveShowLocationPromise(bool result)
        {
            _showLocationPromise.Resolve(result);
            if (BlockTouchesEvent != null)
                BlockTouchesEvent(false);
        }

        /// <summary>
        /// Shows the location and returned promise will be resolved when location is dismissed, 
        /// either if it is was shown succesfully or not.
        /// </summary>
        /// <returns>The interstitial.</returns>
        /// <param name="location">Location.</param>
        public IPromise<bool> ShowLocation(PSDKLocation location, bool show_loader = false)
        {
            // Checks run in order: debug ad switch, SDK ready, location service, location ready,
            // then Show; every early failure resolves the promise false before it is returned.
            NativeLog("PSDKWrapper ShowLocation " + location);
            // Replaces the shared slot, so an earlier promise that is still pending can no longer
            // be reached by the close and fail handlers.
            _showLocationPromise = new Promise<bool>();

            if (UnityEngine.Debug.isDebugBuild && DebugDisableAds)
            {
                NativeLog("PSDKWrapper ShowLocation failed, debug disable ads flag is on");
                ResolveShowLocationPromise(false);
                return _showLocationPromise;
            }

            if (!IsPsdkReady)
            {
                NativeLog("PSDKWrapper ShowLocation !IsPSDKReady");
                ResolveShowLocationPromise(false);
                return _showLocationPromise;
            }

            if (locationService == null)
            {
                NativeLog("PSDKWrapper ShowLocation locationService is null");
                ResolveShowLocationPromise(false);
                return _showLocationPromise;
            }

            string key = location.ToString();

            NativeLog("PsdkLocationManagerProvider.Show for location " + key);

            if (!IsLocationReady(location))
            {
                NativeLog("PSDKWrapper ShowLocation !IsLocationReady");
                ResolveShowLocationPromise(false);
            }
            else
            {
                // The location was already reported inside IsLocationReady just above, so a
                // successful show reports it twice.
                locationService.ReportLocation(key);

                NativeLog("PsdkLocationManagerProvider : attempting to show " + key);
                AddBreadCrumb("PSDK.LocationManager.ShowLocation: " + key);
                long success = locationService.Show(key);
                // A return of 0 means there was no source: the promise resolves false straight
                // away and touches stay free, as no close or fail event will follow.
                if (success == 0L)
                {
                    NativeLog("PsdkLocationManagerProvider - no source for location:" + key);
                    ResolveShowLocationPromise(false);
                }
                else if (BlockTouchesEvent != null)
                    BlockTouchesEvent(true);
            }

            return _showLocationPromise;
        }


        /// <summary>
        /// Each helper below maps to one location and returns ShowLocation's promise unchanged,
        /// with the loader argument left at its default.
        /// </summary>
        public IPromise<bool> ShowInterstitialMoreApps()
        {
            return ShowLocation(PSDKLocation.moreApps);
        }

        public IPromise<bool> ShowInterstitialInScene()
        {
            return ShowLocation(PSDKLocation.inScene);
        }

        public IPromise<bool> ShowInterstitialMoreAppsInThisSeries()
        {
            return ShowLocation(PSDKLocation.moreAppsInThisSeries);
        }

        public IPromise<bool> ShowInterstitialBackToMenu()
        {
            return ShowLocation(PSDKLocation.backToMainMenu);
        }

        public IPromise<bool> ShowInterstitialSceneTransition()
        {
            return ShowLocation(PSDKLocation.sceneTransitions);
        }

        public IPromise<bool> ShowInterstitialReplayLevel()
        {
            return ShowLocation(PSDKLocation.replayLevel);
        }

        public IPromise<bool> ShowInterstitialPreLevel()
        {
            return ShowLocation(PSDKLocation.preLevel);
        }

        public IPromise<bool> ShowInterstitialPostLevel()
        {
            return ShowLocation(PSDKLocation.postLevel);
        }

        public IPromise<bool> ShowInterstitialFail()
        {
            return ShowLocation(PSDKLocation.fail);
        }

        public IPromise<bool> ShowInterstitialRetry()
        {
            return ShowLocation(PSDKLocation.retry);
        }

        /// <summary>
        /// A coroutine that yields until the show promise settles and then one more frame; for
        /// example, if the location is not ready the promise resolves at once, so Then sets Failed
        /// and the wait ends immediately.
        /// </summary>
        public IEnumerator AttemptInterstitial(PSDKLocation location)
        {
            var state = InterstitialShowState.Waiting;

            ShowLocation(location).Then(showing =>
            {
                state = showing ? InterstitialShowState.Showing : InterstitialShowState.Failed;
                return state;
            });

            yield return new WaitWhile(() => state == InterstitialShowState.Waiting);
            yield return null;
        }

        #endregion

        #region Persistent remote files

        /// <summary>
        /// Looks up the service lazily, reads the named JSON data file and overwrites the fields of
        /// obj in place; a missing service, null or empty content, or any exception returns obj
        /// without that overwrite.
        /// </summary>
        public static T LoadObjFromPSDK<T>(T obj, string gldFilePath = "") where T : ScriptableObject
        {
            if (remoteGldService == null)
                remoteGldService = PSDKMgr.Instance.GetGameLevelDataService();
            if (remoteGldService == null)
                return obj == null ? null : obj;

            string levels = String.Empty;

            try
            {
                levels = remoteGldService.GetDataFileContent(gldFilePath, "json");

                if (levels == null )
                    return obj == null ? null : obj;

                if (levels.Length <= 0)
                    return obj == null ? null : obj;

                // FromJsonOverwrite only updates fields present in the JSON, so values not listed
                // in the remote file keep their current contents.
                JsonUtility.FromJsonOverwrite(levels, obj);
            }
            catch (Exception)
            {
                return obj == null ? null : obj;

            }

            return obj;
        }
        #endregion

        #region Banners Management


        /// <summary>
        /// Resumes the last banner that was shown (if it was shown).
        /// </summary>
        public void ResumeBanner()
        {
            // Called after each location close or failure, so a banner hidden during an
            // interstitial comes back only when banners were active.
            if (areBannersActive)
                ShowBanner();
        }

        /// <summary>
        /// Shows the banners.
        /// </summary>
        public bool ShowBanner()
        {
            return false;
        }


        /// <summary>
        /// Hides the banners.
        /// </summary>
        public void HideBanner()
        {
            // The flag is cleared before the service check, so later ResumeBanner calls do nothing
            // even when no banner service exists.
            areBannersActive = false;
            if (bannerService != null)
            {
                bannerService.Hide();
            }
        }


        #endregion


        #region RV Management

        public bool IsRVReady()
        {
            return true;
        }

        /// <summary>
        /// Shows the rV.
        /// </summary>
        /// <returns>The promise that gets resolved when RV event ends. Otherwise it fails.</returns>
        public IPromise<bool> ShowRV()
        {
            // Each call replaces the RV promise; when the SDK is not ready it resolves false at
            // once, otherwise it stays pending until the rewarded-result event reaches
            // HandleRvResult.
            _showRVPromise = new Promise<bool>();
            if (!IsPsdkReady)
            {
                _showRVPromise.Resolve(false);
            }
            else if (!IsRVReady())
            {
                _showRVPromise.Resolve(false);
            }
            else // PF SDK tolds rewarded is ready to be shown
            {
                rewardedAdsService.ShowAd();
            }
            return _showRVPromise;
        }

        private void HandleRvResult(bool success)
        {
            // Only a pending promise is resolved, so a stray result after the promise has settled
            // just raises RVClosedEvent.
            if (_showRVPromise != null && _showRVPromise.CurState == PromiseState.Pending)
            {
                _showRVPromise.Resolve(success);
            }
            if (RVClosedEvent != null)
                RVClosedEvent(success);
        }
        #endregion

        #region Social_Service

        public bool IsSocialServiceAvailable()
        {
            return !(socialService == null);
        }

        public bool IsSocialConnected()
        {
            NativeLog("Checking Social Connectivity: " + (socialService != null && socialService.IsAuthenticated()));
            return (socialService != null && socialService.IsAuthenticated());
        }

        /// <summary>
        /// The connect button shows only on Android for a signed-out user, and the disconnect
        /// button only on Android for a signed-in user; both are false on other platforms or
        /// without a social service.
        /// </summary>
        public bool ShouldShowSocialConnectButton()
        {
            return socialService != null &&
                   Application.platform == RuntimePlatform.Android && // Android Only
                   !socialService.IsAuthenticated();
        }

        public bool ShouldShowSocialDisconnectButton()
        {
            return socialService != null &&
                   Application.platform == RuntimePlatform.Android && // Android Only
                   socialService.IsAuthenticated();
        }

        public void RequestSocialConnect()
        {
            if (socialService != null)
            {
                socialService.Authenticate();
            }
        }

        public void RequestSocialDisconnect()
        {
            // Sign-out is restricted to Android in the same way as the disconnect button above.
            if (socialService != null && Application.platform == RuntimePlatform.Android)
            {
                socialService.SignOut();
            }

        }

        public void PsdkEvents_OnSocialAuthenticate(bool result)
        {
            NativeLog("PsdkWrapper PsdkEvents_OnSocialAuthenticate result=" + result);
            if (onSocialAuthenticate != null)
                onSocialAuthenticate(result);
        }

        public void PsdkEvents_OnSocialSignOut()
        {
            NativeLog("PsdkWrapper PsdkEvents_OnSocialSignOut");
            if (onSocialSignOut != null)
                onSocialSignOut();
        }

        /// <summary>
        /// Banner display pauses game music and banner close resumes it, through the same event
        /// used for interstitial audio.
        /// </summary>
        public void PsdkEvents_OnBannerWillDisplayEvent()
        {
            if(PauseGameMusicEvent!=null)
                PauseGameMusicEvent(true);
        }
        public void PsdkEvents_OnBannerClose()
        {
            if (PauseGameMusicEvent != null)
                PauseGameMusicEvent(false);

        }
        /// <summary>
        /// Submits only scores above the last reported one; with 120 saved, a score of 100 does
        /// nothing, while 150 is sent and then saved as the new mark.
        /// </summary>
        public void RequestUpdateLeaderboard(int score)
        {
            NativeLog("PsdkWrapper RequestUpdateLeaderboard score=" + score);
            if (socialService == null)
            {
                return;
            }

            if (score > lastReportedLeaderboardScore)
            {
                socialService.SetPlayerScore(leaderboardID, score);
                lastReportedLeaderboardScore = score;
                PlayerPrefs.SetInt("LastReportedLeaderboardScore", lastReportedLeaderboardScore);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Offline, the no-internet message is shown and the leaderboard is not opened;
        /// networkCheck must be set, which Awake does.
        /// </summary>
        public void RequestOpenLeaderboard()
        {
            if (!networkCheck.HasInternetConnection())
            {
                networkCheck.ShowNoInternetConnectionMessage();
                return;
            }

            NativeLog("PsdkWrapper RequestOpenLeaderboard socialService=" + (socialService == null ? " is null" : " is not null" ));
            if (socialService != null)
                socialService.ShowLeaderboard();
        }

        /// <summary>
        /// Returns false without a social service, while offline, or when the user is not signed
        /// in; true means the progress was handed to the service.
        /// </summary>
        public bool RequestReportAchivement(string achivementId, float progress = 100.0f)
        {

            NativeLog("PSDK Report achievement: " + achivementId + " progress: " + progress);

            if (socialService == null)
            {
                return false;
            }

            if (!networkCheck.HasInternetConnection() || !socialService.IsAuthenticated())
                return false;


            socialService.ReportProgress(achivementId, progress);
            return true;
        }

        public void RequestOpenAchivements()
        {
            NativeLog("PsdkWrapper RequestOpenLeaderboard socialService=" + (socialService == null ? " is null" : " is not null"));
            if (socialService != null)
                socialService.ShowAchievements();
        }

        public void RequestShare()
        {
            // shareService may be null before psdk ready.
            shareService.ShareWithImage(psdkData.shareSubject, psdkData.shareBody, psdkData.AppStoreUrl, psdkData.shareHeader);
        }

        /// <summary>
        /// For  lower standing. Uses more_apps location.
        /// </summary>
        /// <returns></returns>
        public IPromise<bool> RequestMoreApps()
        {
            // Uses the same moreApps location and shared promise as ShowInterstitialMoreApps.
            return ShowLocation(PSDKLocation.moreApps, false);
        }

        public bool IsMoreAppsReady()
        {
            // Offline, this shows the no-internet message as a side effect, so calling it
            // repeatedly shows the message each time.
            if (!networkCheck.HasInternetConnection()) {
                networkCheck.ShowNoInternetConnectionMessage();
                return false;
            }
            
            return IsLocationReady(PSDKLocation.moreApps);
        }


        /// <summary>
        /// Read directly from psdkData, which has to be assigned before this is called.
        /// </summary>
        public int GetMinScoreForRevive()
        {
            return psdkData.reviveMinScoreRequirement;
        }


        public bool RequestRateUsLargeSatisfactionPoint()
        {
            if (rateUsService == null)
            {
                // Without a rate-us service this returns true only when running in the macOS
                // editor.
                return (Application.platform == RuntimePlatform.OSXEditor);
            }

            return rateUsService.LargeSatisfactionPointReached();
        }

        public void RequestRateUsNeverShow()
        {
            if (rateUsService != null)
                rateUsService.NeverShow();
        }

        /// <summary>
        /// Request a Rate Us picker if config levels have been met or it is forced by userAction. <br/>
        /// Redirects to store if user selects to go to store.
        /// </summary>
        /// <param name="userAction"></param>
        public void RequestRateUs(bool userAction)
        {
            // Offline, the message appears only for a user-triggered request; an automatic prompt
            // is skipped silently.
            if (!networkCheck.HasInternetConnection())
            {
                if (userAction)
                {
                    networkCheck.ShowNoInternetConnectionMessage();
                }

                return;
            }

            if (rateUsService != null)
                rateUsService.Show(userAction);
        }

        #endregion

        #region Billing_Service

        /// <summary>
        /// True means only that a restore request was sent; the outcome arrives later through the
        /// restore event handled by PsdkEvents_BillingPurchaseRestored.
        /// </summary>
        public bool RequestRestorePurchases(bool raise_not_internet_event = true)
        {
            if (!networkCheck.HasInternetConnection())
            {
                if (raise_not_internet_event)
                {
                    networkCheck.ShowNoInternetConnectionMessage();
                }

                return false;
            }

            NativeLog("PSDK Wrapper::Requesting Restore Purchase");
            if (billingService == null)
            {
                NativeLog("PSDK Wrapper::Billing Services::Null");
                return false;
            }

            NativeLog("PSDK Wrapper::Restoring Purchases");

            billingService.RestorePurchases();
            return true;
        }


        /// <summary>
        /// Calls to this method are dropped unless UNITY_EDITOR is defined; it sends a successful
        /// restore through the normal restore handler.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        void ForceRestore()
        {
            PsdkEvents_BillingPurchaseRestored(true);
        }

        public bool IsRetoreInProgress()
        {
            // False both when billing is not set up and when no restore is running.
            return billingService != null && billingService.IsRestoreInProgress();
        }

        /// <summary>
        /// The noads check runs before the notification, so listeners see the banner already hidden
        /// when that item is owned.
        /// </summary>
        public void PsdkEvents_BillingPurchaseRestored(bool restoreResult)
        {
            // Hide banner when restored with paper PSDK method
            if (IsPurchased("noads"))
            {
                HideBanner();
            }

            if (NotifyOnBillingPurchaseRestored != null)
            {
                NotifyOnBillingPurchaseRestored(restoreResult);
            }
        }

        public bool IsPurchased(string itemId)
        {
            return billingService != null && billingService.IsPurchased(itemId);
        }

        /// <summary>
        /// True means the purchase request was issued; success or failure arrives later through
        /// PsdkEvents_BillingPurchaseComplete.
        /// </summary>
        public bool PurchaseItem(string itemId)
        {
            if (!networkCheck.HasInternetConnection())
            {
                networkCheck.ShowNoInternetConnectionMessage();
                return false;
            }

            if (billingService != null)
            {
                billingService.PurchaseItem(itemId);
                return true;
            }
            return false;
        }

        public bool IsPurchaseInProgress()
        {
            return billingService != null && billingService.IsPurchaseInProgress();
        }

        public void PsdkEvents_NotifyOnBillingPurchaseRestored(bool success)
        {

        }

        /// <summary>
        /// Success raises the completed event and every other result code raises the failed event,
        /// all with the purchased item's id.
        /// </summary>
        public void PsdkEvents_BillingPurchaseComplete(PurchaseIAPResult result)
        {
            if (result.result == PurchaseIAPResultCode.Success)
            {
                if (BillingPurchaseCompleted != null)
                    BillingPurchaseCompleted(result.purchasedItem.id);
            }
            else if (result.result == PurchaseIAPResultCode.Failed)
            {
                if (BillingPurchaseFailed != null)
                    BillingPurchaseFailed(result.purchasedItem.id);
            }
            else
            {
                if (BillingPurchaseFailed != null)
                    BillingPurchaseFailed(result.purchasedItem.id);
            }
        }

        public void PsdkEvents_BillingInit(BillerErrors errors)
        {
            IsBillingReady = errors == BillerErrors.NO_ERROR;
            OnBillingInit?.Invoke(IsBillingReady);
        }

        public void ClearTransactions()
        {
            if (billingService != null)
            {
                billingService.ClearTransactions();
            }
        }

        public bool IsConsumable(string itemId)
        {
            return billingService != null && billingService.IsConsumable(itemId);
        }

        public string GetLocalizedPriceString(string itemId)
        {
            // Before billing is available the price text falls back to a fixed placeholder, the
            // currency symbol to an empty string and the price to zero.
            return billingService == null ? "Unavailable" : billingService.GetLocalizedPriceString(itemId);
        }

        public string GetISOCurrencySymbol(string itemId)
        {
            return billingService == null ? string.Empty : billingService.GetISOCurrencySymbol(itemId);
        }

        public decimal GetPriceInLocalCurrency(string itemId)
        {
            return billingService == null ? decimal.Zero : billingService.GetPriceInLocalCurrency(itemId);
        }

        public bool IsNoAdsItem(string itemId)
        {
            // The item id is first mapped through psdkData.GetInappStoreId, and the billing
            // service receives that result instead of itemId itself.
            return billingService != null && billingService.IsNoAdsItem(psdkData.GetInappStoreId(itemId));
        }

        #endregion
        #region Other_Methods

        public bool HasInternetConnection()
        {
            // Passes straight to networkCheck, which Awake creates, so there is no null check
            // here.
            return networkCheck.HasInternetConnection();
        }


        /// <summary>
        /// Reports the app is ready for PF.
        /// </summary>
        public void ReportAppIsReady()
        {
            NativeLog("PSDK Wrapper::Reporting App Is Ready");
            // Needs psdkMgr, which is set only by InitializePSDKCore.
            psdkMgr.AppIsReady();
        }



        #endregion

        /// <summary>
        /// Calls PSDK characteristic for handling back button pressed.
        /// <para>See Sample integration: https://extenddev.zendesk.com/hc/en-us/articles/360039212651-Handling-Back-Button-Presses</para>
        /// </summary>
        /// <returns>True if the PSDK will absorb this back press immediately and return.</returns>
        public static bool OnBackPressed()
        {
            // Asks the manager directly, unlike HandleBackButton, which goes through the lifecycle
            // manager with null checks.
            return PSDKMgr.Instance.OnBackPressed();
        }

        /// <summary>
        /// Tells the PSDK to display the privacy settings screen.
        /// </summary>
        public static void ShowPrivacySettings()
        {
            // Assumes the manager and its consent service both exist;
            // ShouldShowPrivacyPolicyOption below checks each of them first.
            PSDKMgr.Instance.GetConsentService().ShowPrivacySettings();
        }

        /// <summary>
        /// Determines whether consent service asks to display the Privacy Policy option, 
        /// therefore restricting to the HCEssential it is implicitly agreed.
        /// <para>See Sample integration: https://extenddev.zendesk.com/hc/en-us/articles/360039209832-Implementing-a-Settings-Screen</para>
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [should show privacy policy option]; otherwise, <c>false</c>.
        /// </returns>
        public static bool ShouldShowPrivacyPolicyOption()
        {
            // Each step is checked in turn, so a missing manager or consent service gives false
            // instead of throwing.
            return TabTale.Plugins.PSDK.PSDKMgr.Instance != null 
                    && TabTale.Plugins.PSDK.PSDKMgr.Instance.GetConsentService() != null 
                    && TabTale.Plugins.PSDK.PSDKMgr.Instance.GetConsentService().ShouldShowPrivacyPolicyOption();
        }

        /// <summary>
        /// Logs the analytics event.
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="eventData"></param>
        /// <returns>True if the event was logged </returns>
        public static bool LogEvent(string eventName, Dictionary<string,object> eventData)
        {
            // Returns false before the SDK is ready or when no analytics service was cached; true
            // means the event was passed to the service with the fixed user event type.
            if (!IsPsdkReady)
                return false;
            var service = Singleton<PSDKWrapper>.Instance.analyticsService;
            if (service == null)
                return false;
            service.LogEvent(AnalyticsUserEventType, eventName, eventData, false);
            return true;
        }



    }
}
