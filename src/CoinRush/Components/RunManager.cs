/*
 * Runs the game's run lifecycle as a scene-wide singleton. Awake sets the static Instance, and
 * Start launches InitializeGame, which waits a frame, hooks the coin's finish and death events,
 * initializes sibling components on the same GameObject, then starts the first run. Every restart
 * path (new, next, retry, revive, skip) sets StartType and goes through InitializeRun, which waits
 * for the start menu to close before it activates the coin. The coin's finish leads to
 * HandleRunCompleted, and its death to HandleRunFailed and then a revive offer or the fail menu.
 * Segment-tracking fields are updated on each segment entry and cleared on every restart path.
 */
using System;
using System.Collections;
using HyperCasual.Data;
using HyperCasual.Extensions;
using HyperCasual.PsdkSupport;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Logging;
using UnityEngine;

namespace CoinRush.Components
{
    public class RunManager : MonoBehaviour
    {
        /// <summary>
        /// Checked in Awake; the Endless value makes ValidateType throw.
        /// </summary>
        public RunType RunType;
        /// <summary>
        /// Set by each entry point before InitializeRun; Revive makes InitializeRun call
        /// ResetCoinRevive and makes CheckForRevive refuse a second revive.
        /// </summary>
        public RunStartType StartType;
        /// <summary>
        /// Counts chained levels started by InitializeNextRun; Awake and the retry, revive and skip
        /// paths set it to 0. Only at 0 is the coin moved to the layout's start position and the
        /// joystick connected.
        /// </summary>
        public int ConsecutiveRuns;

        /// <summary>
        /// Pushed by LevelProgressDisplay.ReportCurrentProgress; CheckForRevive multiplies it by
        /// 100 and truncates, so 0.456 counts as 45.
        /// </summary>
        public float currentLevelProgress;
        /// <summary>
        /// New at start and after a failure, Next after StartNextLevel; InitializeRun uses it to
        /// pick the start sound and whether to start the CoinRoll loop.
        /// </summary>
        public LevelType levelType;

        /// <summary>
        /// When set, a death skips the failure flow and starts a revive run at once.
        /// </summary>
        public bool godModeActive;

        private bool gamePaused = false;


        /// <summary>
        /// Remembers the source of the last ShowRateUs call so HandleRateUsClosed shows the
        /// completed menu only when the popup was not opened from a button.
        /// </summary>
        private bool rateUsShownFromButton;
        /// <summary>
        /// Start position of the segment most recently entered, taken in HandleEnteringSegment.
        /// </summary>
        private Vector3 coinStartPos;

        /// <summary>
        /// Each Awake overwrites it, so Get&lt;T&gt;, Exist and the static users all refer to the
        /// last RunManager that woke.
        /// </summary>
        public static RunManager Instance { get; private set; }

        public static bool Exist
        {
            get { return Instance != null; }
        }

        /// <summary>
        /// Name of the last segment processed; repeated entry events for the same name are ignored
        /// until a reset clears this.
        /// </summary>
        private string lastHandledSegment = string.Empty;
        /// <summary>
        /// Starts as null and becomes "StartSegment" on the first reset; HandleRunFailed falls back
        /// to "StartSegment" while it is null.
        /// </summary>
        private string lastActiveSegment;
        /// <summary>
        /// Segment active before the current one, empty while on the start segment; sent with
        /// failure analytics.
        /// </summary>
        private string preLastActiveSegment = string.Empty;

        /// <summary>
        /// Starts as an empty delegate, so ResetCoinRevive can invoke it without a null check.
        /// </summary>
        public static event Action CoinRevived = () => { };

        public event EventHandler GameInitializing;
        public event EventHandler GameInitialized;

        /// <summary>
        /// These are raised in this order: RunInitializing before the one-frame wait,
        /// RunInitialized after the coin reset, and RunStarting once the coin is active. A run then
        /// ends with RunCompleted or RunFailed, each followed by RunFinished.
        /// </summary>
        public event EventHandler RunInitializing;
        public event EventHandler RunInitialized;
        public event EventHandler RunStarting;
        public event EventHandler RunCompleted;
        public event EventHandler RunFailed;
        public event EventHandler RunFinished;
        public event EventHandler EnteringSegment;

        /// <summary>
        /// Looks the component up on Instance's GameObject, so it needs Awake to have run.
        /// </summary>
        public static T Get<T>() where T : Component
        {
            return Instance.GetComponent<T>();
        }

        /// <summary>
        /// Shared by the retry and post-level coroutines: set to Loading before an interstitial
        /// request and to Shown in its callback. Each coroutine then waits until it reads Shown.
        /// </summary>
        private AdState _ad_state;

        public void Update()
        {
            // Escape is polled every frame; in Unity the Android back button also reports as
            // Escape.
            CheckBackButtonPressed();
        }

        private void CheckBackButtonPressed()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // The PSDK gets first chance; the game handles the press only when the PSDK
                // returns false.
                if (!Singleton<PSDKWrapper>.Instance.HandleBackButton())
                {
                    this.HandleBackPressed();
                }
            }
        }

        /// <summary>
        /// Assigned in InitializeGame after one frame, so it is null until then; OnApplicationPause
        /// checks for that.
        /// </summary>
        private LevelInterfaceManager levelInterfaceManager;

        /// <summary>
        /// True from run completion until the next segment entry; while set, neither the back
        /// button nor an app pause can pause the game.
        /// </summary>
        private bool pauseBlocked;

        public bool IsPauseBlocked()
        {
            return this.pauseBlocked;
        }

        /// <summary>
        /// Which branch runs depends on the visible screen: start menu, in-game HUD (unless pause
        /// is blocked), or pause HUD with settings closed. The interface manager's own back
        /// handling runs once: on the start menu, after resuming, or when no branch matched.
        /// </summary>
        private void HandleBackPressed()
        {
            if (levelInterfaceManager.StartRunMenu.activeSelf)
            {
                LevelInterfaceManager.Instance.HandleBackButton();
                return;
            }
            else if (levelInterfaceManager.LevelHud.activeSelf && !this.pauseBlocked)
            {
                Debug.Log("BackButtonPressed: IN GAME");
                this.PauseGame(true);
                return;
            }
            else if (levelInterfaceManager.PauseHud.activeSelf && !levelInterfaceManager.SettingsMenu.activeSelf)
            {
                this.PauseGame(false);
            }
            LevelInterfaceManager.Instance.HandleBackButton();
        }

        private void HandleGamePauseBackButton()
        {
            gamePaused = !gamePaused;
            this.PauseGame(gamePaused);
        }


        /// <summary>
        /// The single place that switches time scale between 0 and 1, the HUD's pause state and
        /// sound effects. InitializeRun also calls it with false to undo the timeScale 0 set by
        /// InitializeReviveRun.
        /// </summary>
        public void PauseGame(bool shouldPause)
        {
            gamePaused = shouldPause;
            if (gamePaused)
            {
                Time.timeScale = 0;
                levelInterfaceManager.HandlePause();
                SoundManager.Instance.PauseSoundEffects();
            }
            else
            {
                Time.timeScale = 1;
                levelInterfaceManager.EnablePauseButton();
                SoundManager.Instance.UnPauseSoundEffects();
            }
        }

        /// <summary>
        /// Called by Unity and, through the Awake subscription, by PSDKWrapper.PauseGameMusicEvent.
        /// It only ever pauses, and only while the gameplay HUD shows and pause is not blocked.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (levelInterfaceManager != null)
            {
                if (pauseStatus && levelInterfaceManager.LevelHud.activeSelf && !this.pauseBlocked)
                {
                    PauseGame(true);
                }
            }
        }

        public void Awake()
        {
            LevelProgressDisplay.ReportCurrentProgress += UpdateCurrentLevelProgress;
            // Throws for Endless before Instance is assigned, so that object never becomes
            // Instance.
            ValidateType();
            PSDKWrapper.PauseGameMusicEvent += this.OnApplicationPause;
            ConsecutiveRuns = 0;
            Instance = this;
        }

        public void Start()
        {
            // InitializeGame runs up to its first yield here, so GameInitializing is raised before
            // levelType is set; everything after the yield reads levelType as New.
            StartCoroutine(InitializeGame());
            levelType = LevelType.New;
        }

        public Vector3 GetLastCoinPosition()
        {
            return coinStartPos;
        }

        public void InitializeNewRun()
        {
            Debug.LogFormat("RunManager::Starting New Run");
            StartType = RunStartType.New;
            // Starts the layout from its first segment; ConsecutiveRuns is left as it is.
            GetComponent<LevelLayoutManager>().SetCurrentSegmentIndex(0);
            StartCoroutine(InitializeRun());
        }

        public void InitializeRetryRun()
        {
            StartCoroutine(InitializeRetryCoroutine());
        }

        /*  Revive coin run */
        public void InitializeReviveRun()
        {
            // Frozen until InitializeRun calls PauseGame(false) after the start menu closes.
            Time.timeScale = 0f;
            Debug.Log("复活，尝试复活");
            Debug.LogFormat("RunManager::Retrying Last Run");
            ConsecutiveRuns = 0;
            StartType = RunStartType.Revive;
            StartCoroutine(InitializeRun());
        }

        /// <summary>
        /// The retry run starts only after the retry interstitial's callback has set _ad_state to
        /// Shown.
        /// </summary>
        IEnumerator InitializeRetryCoroutine()
        {
            _ad_state = AdState.Loading;
            Singleton<PSDKWrapper>.Instance.ShowInterstitialRetry().Then(showing =>
            {
                _ad_state = AdState.Shown;
            });

            yield return new WaitUntil(() => _ad_state == AdState.Shown);
            ConsecutiveRuns = 0;
            StartType = RunStartType.Retry;
            StartCoroutine(InitializeRun());
        }

        public void InitializeNextRun()
        {
            // A value above 0 makes ResetCoin leave the coin where it is and skips reconnecting
            // the joystick.
            ConsecutiveRuns++;
            StartType = RunStartType.New;
            StartCoroutine(InitializeRun());
            SoundManager.Instance.PlaySound("NextLevel");
        }

        /* FIRST (INITIALIZING) METHOD */
        IEnumerator InitializeGame()
        {
            GameInitializing.Raise(this);

            // The code after this yield reads LevelInterfaceManager.Instance and Coin.Instance, so
            // it runs one frame after Start.
            yield return null;
            levelInterfaceManager = LevelInterfaceManager.Instance;
            LoadPlayer();
            // Subscribed once per game; each finish or death starts a fresh handler coroutine.
            Coin.Instance.ReachedFinishLine += (a, b) => StartCoroutine(HandleRunCompleted());
            Coin.Instance.Died += (a, b) => StartCoroutine(HandleRunFailed());
            GetComponent<GameCurrencyManager>().Initialize();
            levelInterfaceManager.Initialize();
            GetComponent<LevelFunnelManager>().Initialize();
            // The layout must be initialized before InitializeNewRun below, which sets its segment
            // index.
            GetComponent<LevelLayoutManager>().Initialize();
            GetComponent<LevelCamaraManager>().Initialize();
            GetComponent<GameComponents.NativeCampaignManager>().Initialize();

            InitializeBackgroundElements();
            InitializeNewRun();
            PauseGame(false);
            GameInitialized.Raise(this);
        }

        /* SECOND (INITIALIZING) METHOD*/
        IEnumerator InitializeRun()
        {
            RunInitializing.Raise(this);

            yield return null;
            levelInterfaceManager.InitializeForRun();
            GetComponent<LevelFunnelManager>().InitializeForRun();
            GetComponent<LevelLayoutManager>().InitializeForRun();
            // A revive keeps the segment history so the coin resumes in place; every other start
            // type clears it.
            if (StartType == RunStartType.Revive)
            {
                ResetCoinRevive();
            }
            else
            {
                ResetCoin();
            }

            RunInitialized.Raise(this);
            Singleton<PSDKWrapper>.Instance.ShowBanner();

            GameObject start_menu = levelInterfaceManager.StartRunMenu;
            // The run waits here until the player dismisses the start menu.
            yield return new WaitWhile(() => start_menu.activeSelf);

            if (levelType == LevelType.New)
            {
                SingletonLoad<SoundManager>.Instance.PlayConflictingSound("StartLand");
            }
            else if (levelType == LevelType.Next)
            {
                SingletonLoad<SoundManager>.Instance.PlayConflictingSound("NextLevel");
            }

            // For Next levels the CoinRoll loop is started by HandleEndTunnel instead.
            if (levelType == LevelType.New)
            {
                SingletonLoad<SoundManager>.Instance.PlayLoopSound("CoinRoll");
            }
            PauseGame(false);
            levelInterfaceManager.InitializeInRun();
            GetComponent<LevelLayoutManager>().InitializeInRun();

            // One more frame passes between the in-run setup and activating the coin.
            yield return null;
            Coin.Instance.Activate();
            ConnectJoystickOnNewRun();

            RunStarting.Raise(this);
            // Removed first, so however many runs start, HandleEnteringSegment runs once per segment.
            Coin.Instance.EnteringSegment -= HandleEnteringSegment;
            Coin.Instance.EnteringSegment += HandleEnteringSegment;

            SendDeltaEvent.MissionStarted(string.Empty);
        }

        public void LoadPlayer()
        {
            Coin.Instance.SetNewModelAndMaterial();
        }

        /// <summary>
        /// Runs for every segment the coin enters. It re-enables pausing, updates the segment
        /// history, raises EnteringSegment and records the segment's start position for
        /// GetLastCoinPosition.
        /// </summary>
        void HandleEnteringSegment(object sender, ValueArgs<Segment> args)
        {
            this.pauseBlocked = false;
            var lastSegment = args.Target;
            SetSegmentName(lastSegment);
            EnteringSegment.Raise(this);
            this.coinStartPos = lastSegment.StartPos.position;
        }

        /// <summary>
        /// Trace after ResetCoin: entering "A" sets the index to 1, the previous segment to
        /// "StartSegment" and the active one to "A". Entering "A" again is ignored, and entering
        /// "B" then sets the index to 2 and the previous segment to "A".
        /// </summary>
        void SetSegmentName(Segment lastSegment)
        {
            if (lastHandledSegment != lastSegment.transform.name)
            {
                lastHandledSegment = lastSegment.transform.name;
                // After a revive, lastHandledSegment is cleared but lastActiveSegment is kept, so
                // re-entering the same segment does not count twice.
                if (GetLastActiveSegment() != lastSegment.transform.name)
                {
                    segmentIndex += 1;
                }
                // The previous segment must be set before the active one, because it copies the
                // current lastActiveSegment.
                SetPreviousLastActiveSegment(lastSegment.transform.name);
                SetLastActiveSegment(lastSegment.transform.name);

                // A segment named exactly "Segment" resets the history to the start-of-run state,
                // with the index at 0.
                if (lastSegment.transform.name == "Segment")
                {
                    lastActiveSegment = string.Empty;
                    SetPreviousLastActiveSegment("StartSegment");
                    SetLastActiveSegment("StartSegment");
                    segmentIndex = 0;
                }
                Debug.Log("++++Last Segment ::" + lastActiveSegment);
            }

        }
        public string GetLastActiveSegment()
        {
            return lastActiveSegment;
        }

        public void SetPreviousLastActiveSegment(string name)
        {
            // "StartSegment" clears the previous segment; any other name shifts the current active
            // segment into it.
            if (name == "StartSegment")
            {
                preLastActiveSegment = string.Empty;
            }
            else
            {
                preLastActiveSegment = lastActiveSegment;
            }
        }

        public void SetLastActiveSegment(string name)
        {
            lastActiveSegment = name;
        }

        /// <summary>
        /// The number of distinct segments entered since the last reset; it is logged on failure
        /// and reset by every restart path and by SendRunFailed.
        /// </summary>
        int segmentIndex = 0;

        public int GetSegmentIndex()
        {
            return segmentIndex;
        }

        private void InitializeBackgroundElements()
        {
            // The parameterless call skips inactive children, so only active background elements
            // are initialized.
            foreach (var element in GetComponentsInChildren<RandomizeTransformData>())
            {
                element.Initialize();
            }
        }

        private void ConnectJoystickOnNewRun()
        {
            // Skipped on chained next-level runs, where ConsecutiveRuns is above 0.
            if (ConsecutiveRuns == 0)
            {
                Joystick.Instance.Connect().InputListener_TouchScreen(Vector3.zero);
            }
        }

        private void ResetCoin()
        {
            Coin.Instance.Reset();
            lastHandledSegment = string.Empty;
            lastActiveSegment = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            SetLastActiveSegment("StartSegment");
            segmentIndex = 0;
            // On chained next-level runs the coin keeps its position and speed; only a fresh
            // sequence puts it back at the layout's start.
            if (ConsecutiveRuns == 0)
            {
                var start_position = GetComponent<LevelLayoutManager>().CommonSegments.CoinStartPosition;
                Coin.Instance.ResetForwardSpeed();
                Coin.Instance.ResetTransform(start_position);
            }
        }

        private void ResetCoinRevive()
        {
            // CoinRevived subscribers run before the coin is reset. Only lastHandledSegment and
            // the previous segment are cleared, so the segment count and active segment survive
            // the revive.
            CoinRevived();
            Coin.Instance.Reset();
            lastHandledSegment = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            if (ConsecutiveRuns == 0)
            {
                Vector3 start_position = new Vector3(coinStartPos.x, coinStartPos.y + 1.0f, coinStartPos.z);
                start_position = GetComponent<LevelLayoutManager>().CommonSegments.CoinStartPosition;
                Coin.Instance.ResetForwardSpeed();
                Coin.Instance.ResetTransform(start_position);
            }
        }

        public void CoinFell()
        {
            GameStateManager.gameStateManager.EndGame();
        }

        /* Method Funcs */
        private void ValidateType()
        {
            if (RunType == RunType.Endless)
            {
                throw new NotImplementedException("endless mode is not currently supported");
            }
        }

        private IEnumerator HandleRunFailed()
        {
            // In god mode a death immediately becomes a revive, with no analytics, events or
            // menus.
            if (godModeActive)
            {
                Joystick.Instance.Disconnect();
                GetComponent<LevelLayoutManager>().HandleRunFailed();
                InitializeReviveRun();
                yield break;
            }
            GamePrefs.SetHasLostOnce(1);
            SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
            SendDeltaEvent.LogSegmentsInfo(GetLastActiveSegment() != null ? GetLastActiveSegment().ToString() : "StartSegment", preLastActiveSegment, segmentIndex);
            SendDeltaEvent.MissionFailed();
            levelType = LevelType.New;
            Debug.LogFormat("RunManager::Handling Run Failed");
            Debug.Log("+coin fail segment: " + GetComponent<LevelLayoutManager>().CurrentSegmentIndex);

            // Scaled time: while the game is paused this wait does not advance.
            yield return new WaitForSeconds(1.6f);
            Joystick.Instance.Disconnect();
            RunFailed.Raise(this);
            RunFinished.Raise(this);

            // Realtime, so this short gap still passes if time scale is 0.
            yield return new WaitForSecondsRealtime(0.1f);
            yield return StartCoroutine(CheckForRevive());
            GetComponent<LevelLayoutManager>().HandleRunFailed();
            yield return null;
        }

        private int GetReviveRate()
        {
            return reviveLevelCompletedPercentage;
        }
        /// <summary>
        /// Revive threshold as a whole percentage; progress must strictly exceed it.
        /// </summary>
        public int reviveLevelCompletedPercentage;
        public IEnumerator CheckForRevive()
        {
            // A revive is offered only if all four checks pass; otherwise the fail interstitial
            // and menu follow. Example: with a threshold of 30 and progress 0.305, the value
            // becomes (int)30.5 = 30, which is not above 30, so no revive is offered.
            bool FunnelLevelZero = GetComponent<LevelFunnelManager>().LevelList.CurrentLevel == 0;
            if (StartType != RunStartType.Revive && Singleton<PSDKWrapper>.Instance.IsRVReady()
                                                 && (int)(Instance.currentLevelProgress * 100f) > GetReviveRate()
                                                 && !FunnelLevelZero)
            {
                levelInterfaceManager.HandleRunRevive();
            }
            else
            {
                SendRunFailed();
            }
            yield return null;
        }

        /// <summary>
        /// The fail menu appears and the segment count resets only in the interstitial's callback.
        /// </summary>
        public void SendRunFailed()
        {
            Singleton<PSDKWrapper>.Instance.ShowInterstitialFail().Then(showing =>
            {
                levelInterfaceManager.HandleRunFailed();
                segmentIndex = 0;
            });
        }

        /// <summary>
        /// Clamps coin z divided by level size to the range 0–100. Example: z 150 over size 100
        /// gives 1.5, which clamps to 100, and a negative z gives 0. With a size of 0, a positive z
        /// gives infinity and so 100, while z 0 gives NaN and so 0.
        /// </summary>
        private int CheckLevelCompletedPercentage()
        {
            float coinPos = Coin.Instance.transform.position.z;
            float totalLevelDistance = GetComponent<LevelLayoutManager>().LevelSize;
            float completedFraction = coinPos / totalLevelDistance;
            completedFraction = completedFraction >= 0 ? completedFraction > 1 ? 1 : completedFraction : 0;
            return (int)((completedFraction) * 100);
        }
        private IEnumerator HandleRunCompleted()
        {
            // Pausing stays blocked through the whole finish sequence and menus, until the next
            // segment entry.
            this.pauseBlocked = true;

            SendDeltaEvent.MissionCompleted();
            Debug.LogFormat("RunManager::Handling Run Completed");
            RunCompleted.Raise(this);
            RunFinished.Raise(this);

            // Waits for the finish manager's sequence before the funnel records completion.
            yield return GetComponent<LevelFinishManager>().HandleCoin();
            GetComponent<LevelFunnelManager>().HandleRunCompleted();

            Coin.Instance.ToggleTrailRenderer(false);

            _ad_state = AdState.Loading;
            Singleton<PSDKWrapper>.Instance.ShowInterstitialPostLevel().Then(showing =>
            {
                _ad_state = AdState.Shown;
            });

            yield return new WaitUntil(() => _ad_state == AdState.Shown);

            // Decided once here and stored in the static flag before the leaderboard update.
            HyperCasual.RateUs.RateUsService.ShouldShowRateusPopup = HyperCasual.RateUs.RateUsService.Instance.WillShowRateUsPopup();

            Singleton<PSDKWrapper>.Instance.RequestUpdateLeaderboard(GetCurrentLevel());
            if (HyperCasual.RateUs.RateUsService.ShouldShowRateusPopup)
            {
                HyperCasual.PsdkSupport.RateUsHud.FromLocation = "levelCompleted";
                // On iPhone the completed menu is shown together with the rate-us request.
                // Elsewhere only the request is made, and HandleRateUsClosed can show the menu
                // later.
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        {
                            levelInterfaceManager.ShowLevelCompletedMenu();
                            HyperCasual.RateUs.RateUsService.Instance.RequestRateUs();
                        }
                        break;
                    default:
                        HyperCasual.RateUs.RateUsService.Instance.RequestRateUs();
                        break;
                }
            }
            else
            {
                levelInterfaceManager.ShowLevelCompletedMenu();
            }

            yield return null;
        }

        public void ShowRateUs(bool fromButton = false)
        {
            rateUsShownFromButton = fromButton;
            levelInterfaceManager.HandleRateUs();
        }

        public void HandleRateUsClosed()
        {
            if (!rateUsShownFromButton)
            {
                LevelInterfaceManager.Instance.ShowLevelCompletedMenu();
            }
        }

        /// <summary>
        /// The end tunnel handler is added once to each end segment.
        /// </summary>
        public void StartNextLevel()
        {
            this.levelType = LevelType.Next;
            CoinRush.Data.GamePrefs.SetHasLostOnce(0);
            // The load runs alongside the tunnel camera started below.
            StartCoroutine(PerformLoad());
            LevelEndSegment target = GetComponent<LevelLayoutManager>().EndSegment;
            LevelCamaraManager.Instance.StartEnterTunnelCam(target);
            target.EndTunnel.Entered -= HandleEndTunnel;
            target.EndTunnel.Entered += HandleEndTunnel;
        }

        private void HandleEndTunnel(object sender, EventArgs args)
        {
            SoundManager.Instance.PlayLoopSound("CoinRoll");
        }

        private IEnumerator PerformLoad()
        {
            // Next run starts after the end segment is reset plus 1.6 s of scaled time.
            yield return GetComponent<LevelFinishManager>().ResetEndSegmentLocation();
            yield return new WaitForSeconds(1.6f);
            InitializeNextRun();
        }

        /* Call this function to actively start a new run while already being in game */
        public void RetryFromPause()
        {
            // Cancels every coroutine of this component, including any init, fail or complete flow
            // still waiting on ads, before the history reset below.
            StopAllCoroutines();

            Coin.Instance.SetCoinAlive(false);
            Coin.Instance.CancelInvoke();
            Coin.Instance.Reset();
            lastHandledSegment = string.Empty;
            lastActiveSegment = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            SetLastActiveSegment("StartSegment");
            segmentIndex = 0;

            CameraController.Instance.EndShakeCamera();
            Joystick.Instance.Disconnect();
            GetComponent<LevelLayoutManager>().HandleRunFailed();
            // Time scale stays as it was, 0 if paused, until InitializeRun calls PauseGame(false)
            // after the start menu closes.
            InitializeRetryRun();
        }

        public void ResetForSkipLevel()
        {
            // Same reset as RetryFromPause, but it starts a new run straight away with
            // ConsecutiveRuns at 0, with no interstitial and no joystick or layout failure
            // handling.
            StopAllCoroutines();

            Coin.Instance.SetCoinAlive(false);
            Coin.Instance.CancelInvoke();
            Coin.Instance.Reset();
            lastHandledSegment = string.Empty;
            lastActiveSegment = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            SetLastActiveSegment("StartSegment");
            segmentIndex = 0;

            CameraController.Instance.EndShakeCamera();
            ConsecutiveRuns = 0;
            InitializeNewRun();
        }

        private void OnDestroy()
        {
            LevelProgressDisplay.ReportCurrentProgress -= UpdateCurrentLevelProgress;
        }

        private void UpdateCurrentLevelProgress(float current_progress)
        {
            currentLevelProgress = current_progress;
        }

        public LevelEndSegment GetEndSegment()
        {
            return GetComponent<LevelLayoutManager>().EndSegment;
        }

        public void SkipLevel()
        {
            GamePrefs.SetHasLostOnce(0);
            // Advances the saved level, then copies it into the funnel's level list so the next
            // run builds that level.
            GamePrefs.SetCurrentLevel(GamePrefs.GetCurrentLevel() + 1);
            Instance.GetComponent<LevelLayoutManager>();
            Instance.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel = GamePrefs.GetCurrentLevel();

            // The failed menu is popped first if it is showing, so the new run does not start
            // beneath it.
            if (levelInterfaceManager.LevelFailedMenu.activeSelf)
            {
                levelInterfaceManager.PopScreen();
            }

            ResetForSkipLevel();
        }

        public void ToggleGodMode()
        {
            godModeActive = !godModeActive;
        }

        public int GetCurrentLevel()
        {
            return GetComponent<LevelFunnelManager>().CurrentLevel;
        }

        public bool IsGamePaused()
        {
            return gamePaused;
        }
    }
}
