/*
 * Shows and hides the level's menus and HUDs through a stack of screens. The Handle and Show
 * methods push a screen, PopScreen removes the top one and shows the one below again, and
 * HandleBackButton reads the stack and the active panels to choose between opening the quit
 * screen, popping, or passing the press to a screen or the RunManager. Initialize replaces every
 * panel field except StartRunMenu with a hidden instantiated copy, and the other methods then
 * toggle those copies. InitializeForRun hides the popups between runs and resets the stack only on
 * the first consecutive run. InitializeInRun then pushes the level HUD and may show the tutorial.
 */
using System;
using System.Collections.Generic;
using CoinRush.Enums;
using CoinRush.Extensions;
using CoinRush.Utilities;
using HyperCasual.PsdkSupport;
using UnityEngine;
using UnityEngine.UI;
using CoinRush.Components.UIComponents;
using HyperCasual.Extensions;


namespace CoinRush.Components
{
    // Controls the startup, pausing, and shutdown menus
    public class LevelInterfaceManager : MonoBehaviour
    {
        public GameObject StartRunMenu;
        public GameObject LevelCompletedMenu;
        public GameObject LevelFailedMenu;
        public GameObject LevelHud;
        public GameObject LevelReviveHud;
        public GameObject TutorialHud;
        public GameObject RateUsHud;
        public GameObject PauseHud;
        public GameObject SettingsMenu;
        public GameObject QuitHud;
        public GameObject SkinsScreen;
        public GameObject SkinConditionScreen;
        public GameObject PurchaseSkinScreen;
       

        /// <summary>
        /// Stack of pushed screens, oldest first, with the top as the last entry. ArePopupsOpen
        /// counts every entry, including the LevelHud pushed by InitializeInRun.
        /// </summary>
        public List<GameObject> activeScreens;
        /// <summary>
        /// Top of the stack, as last pushed or restored by PopScreen. PushScreen hides it when the
        /// mode is DeactivatePrevious.
        /// </summary>
        private GameObject currentScreen;
        /// <summary>
        /// Set by AttemptTutorial on the first level. While it is true, every push hides
        /// TutorialHud.
        /// </summary>
        private bool tutorialActive;

        /// <summary>
        /// True while the no-internet HUD is up. It makes ArePopupsOpen true and sends the back
        /// button to CloseNoInternetHUD.
        /// </summary>
        private bool noInternetHUDActive;
        /// <summary>
        /// Starts with an empty handler, so HandleBackButton can invoke it without a null check.
        /// </summary>
        public static event Action CloseNoInternetHUD = () => { };

        public static LevelInterfaceManager Instance { get; private set; }

        public static bool Exists => Instance != null;

        public RunManager Run => RunManager.Instance;

        public void Awake()
        {
            // Only the first instance becomes Instance. A later one still runs the rest of Awake
            // on its own fields.
            if (Instance == null)
                Instance = this;
            // StartRunMenu is never passed through Load, so the object shown here is the one
            // InitializeForRun and InitializeInRun toggle later.
            StartRunMenu.SetActive(value: true);
            PauseHud.SetActive(value: false);
        }

        public bool ArePopupsOpen()
        {
            return (activeScreens.Count > 0) || noInternetHUDActive;
        }

        public void ShowLevelCompletedMenu()
        {
            Debug.Log("ShowLevelCompletedMenu");

            // The completed menu is active before its NativeCampaignElement is activated.
            PushScreen(LevelCompletedMenu);
            LevelCompletedMenu.GetComponent<NativeCampaignElement>().Activate();
            int currentLevel = RunManager.Instance.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel;
        }

        /// <summary>
        /// Adds target to the stack and makes it current. With DeactivatePrevious the old top is
        /// hidden but stays in activeScreens, so PopScreen can show it again. With
        /// KeepPreviousActive the old top stays visible underneath. Pushing the same object twice
        /// adds a second entry.
        /// </summary>
        private void PushScreen(GameObject target, ScreenPushMode mode = ScreenPushMode.DeactivatePrevious)
        {
            if (currentScreen != null && mode == ScreenPushMode.DeactivatePrevious)
                currentScreen.SetActive(value: false);

            if (tutorialActive)
                TutorialHud.SetActive(value: false);

            target.SetActive(value: true);
            activeScreens.Add(target);
            currentScreen = target;
        }

        /// <summary>
        /// Expects at least one entry, because RemoveAt(-1) on an empty list throws. It hides the
        /// removed top, makes the new top current and reactivates it if an earlier push hid it.
        /// When the stack empties, currentScreen keeps pointing at the hidden object.
        /// </summary>
        public void PopScreen()
        {
            Debug.Log("PopScreen");
            
            activeScreens.RemoveAt(activeScreens.Count - 1);
            currentScreen.SetActive(value: false);
            if (activeScreens.Count != 0)
            {
                currentScreen = activeScreens[activeScreens.Count - 1];
                if (!currentScreen.activeSelf)
                {
                    Debug.Log("PopScreen____");
                    currentScreen.SetActive(value: true);
                }
            }
        }

        public void HandleRateUs()
        {
            Debug.Log("处理价格");
            Debug.LogFormat("LevelInterfaceManager::Handling Rate Us");
            PushScreen(RateUsHud);
        }

        public void HandleSettings()
        {
            Debug.Log("处理设置");
            Debug.LogFormat("LevelInterfaceManager::Handling Settings Menu");
            // Settings opens over the current screen, which stays visible beneath it.
            PushScreen(SettingsMenu, ScreenPushMode.KeepPreviousActive);
        }

        public void HandlePause()
        {
            Debug.Log("处理暂停");
            Debug.LogFormat("LevelInterfaceManager::Handling Pause");
            PushScreen(PauseHud);
        }

        public void HandleRunRevive()
        {
            Debug.Log("处理恢复运行");
            Debug.LogFormat("LevelInterfaceManager::Handling Run Failed");
            // The previous screen is hidden, and the tutorial is hidden here whether or not
            // tutorialActive is set.
            PushScreen(LevelReviveHud);
            TutorialHud.SetActiveState(false);
        }

        public void HandleRunFailed()
        {
            Debug.Log("处理运行失败");
            CalralorSDKManager.instance.ShowfullVideo();

            Debug.LogFormat("LevelInterfaceManager::Handling Run Failed after revive counter expire");
            PushScreen(LevelFailedMenu);
            TutorialHud.SetActiveState(false);

            LevelFailedMenu.GetComponent<NativeCampaignElement>().Activate();
            int currentLevel = RunManager.Instance.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel;
        }

        /// <summary>
        /// Callers choose the push mode. By default the skins screen opens over the current screen.
        /// </summary>
        public void HandleSkinScreen(ScreenPushMode pushMode = ScreenPushMode.KeepPreviousActive)
        {
            Debug.Log("打开金币商店");
            CalralorSDKManager.instance.ShowInterstitial();


            Debug.LogFormat("LevelInterfaceManager::Handling Skin Screen");
            PushScreen(SkinsScreen, pushMode);
        }

        public void HandleSkinConditionScreen(ScreenPushMode pushMode = ScreenPushMode.KeepPreviousActive)
        {
            Debug.Log("金币不足弹出获得10金币广告窗口");
            Debug.LogFormat("LevelInterfaceManager::Handling Skin Condition Screen");
            PushScreen(SkinConditionScreen, pushMode);
        }

        public void HandlePurchaseSkinScreen()
        {
            Debug.Log("购买10金币");
            Debug.LogFormat("LevelInterfaceManager::Handling Skin Purchase Screen");
            PushScreen(PurchaseSkinScreen);
        }

        /// <summary>
        /// Hides every popup except StartRunMenu, LevelHud, TutorialHud and SkinsScreen, but leaves
        /// activeScreens alone unless this is the first consecutive run.
        /// </summary>
        public void InitializeForRun()
        {
            Debug.Log("初始化的运行");
            Debug.LogFormat("LevelInterfaceManager::Initializing For Run");
            LevelCompletedMenu.SetActiveState(false);
            LevelFailedMenu.SetActiveState(false);
            LevelReviveHud.SetActiveState(false);
            RateUsHud.SetActiveState(false);
            PauseHud.SetActiveState(false);
            SettingsMenu.SetActiveState(false);
            QuitHud.SetActiveState(false);
            SkinConditionScreen.SetActiveState(false);
            PurchaseSkinScreen.SetActiveState(false);

            // Only when ConsecutiveRuns is 0 is the stack cleared and the start menu shown. On
            // later runs the hidden screens stay listed in activeScreens.
            if (Run.ConsecutiveRuns == 0)
            {
                if (currentScreen != null)
                {
                    currentScreen.SetActive(value: false);
                    currentScreen = null;
                }
                activeScreens.Clear();
                StartRunMenu.SetActive(value: true);
                PlayerPrefs.HasKey("ShowFriendGameList");
            }   
        }

        public void InitializeInRun()
        {
            Debug.Log("在初始化运行");
            Debug.LogFormat("LevelInterfaceManager::Initializing In Run");
            // The activeSelf check stops a second LevelHud entry when the HUD stayed up from the
            // previous run.
            if (!LevelHud.activeSelf)
                PushScreen(LevelHud);
            StartRunMenu.SetActive(value: false);
            AttemptTutorial();
        }

        /// <summary>
        /// Swaps each prefab reference for the hidden instance that Load returns, so the other
        /// methods work on these copies.
        /// </summary>
        public void Initialize()
        {
            Debug.Log("初始化");
            Debug.LogFormat("LevelInterfaceManager::Initializing");
            LevelReviveHud = Load(LevelReviveHud);
            LevelCompletedMenu = Load(LevelCompletedMenu);
            LevelFailedMenu = Load(LevelFailedMenu);
            LevelHud = Load(LevelHud);
            TutorialHud = Load(TutorialHud);
            RateUsHud = Load(RateUsHud);
            PauseHud = Load(PauseHud);
            SettingsMenu = Load(SettingsMenu);
            QuitHud = Load(QuitHud);
            SkinsScreen = Load(SkinsScreen);
            SkinConditionScreen = Load(SkinConditionScreen);
            PurchaseSkinScreen = Load(PurchaseSkinScreen);
        }

        private GameObject Load(GameObject target)
        {
            // Instantiates target, runs InitializeAll on it and returns it deactivated, so the
            // caller can store it in place of the prefab.
            return Utilities.GameUtilities.InstantiateEntity.Perform(target).InitializeAll().SetActiveState(false);
        }

        private void AttemptTutorial()
        {
            Debug.Log("AttemptTutorial");
            int currentLevel = Run.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel;
            // CurrentLevel is zero-based (LevelNameDisplay shows it plus one), so the tutorial
            // appears only on the first level.
            if (currentLevel == 0)
            {
                tutorialActive = true;
                TutorialHud.SetActive(value: true);
            }
        }

        public void HandleQuitScreen()
        {
            Debug.Log("HandleQuitScreen");
            PushScreen(QuitHud);
        }

        /// <summary>
        /// Checks cases in order. With no stack entries and no no-internet HUD, it opens the quit
        /// screen. With the no-internet HUD up, it raises CloseNoInternetHUD. With one entry that
        /// is Settings, Quit, Skins or SkinCondition, it pops that entry. Any other single entry,
        /// such as LevelHud alone during play, does nothing.
        /// </summary>
        public void HandleBackButton()
        {
            Debug.Log("HandleBackButton");
            if (!ArePopupsOpen())
            {
                HandleQuitScreen();
            }
            else if(noInternetHUDActive)
            {
                CloseNoInternetHUD();
            }
            else
            {
                if (activeScreens.Count == 1)
                {
                    // Matches by GameObject name, not by reference.
                    if (activeScreens[0].name == SettingsMenu.name || activeScreens[0].name == QuitHud.name || activeScreens[0].name == SkinsScreen.name || activeScreens[0].name == SkinConditionScreen.name)
                    {
                        Instance.PopScreen();
                        return;
                    }
                }
                // With two or more entries, each panel check runs on its own: revive passes the
                // press to ReviveScreen, a completed menu with no settings or skins over it starts
                // the next level, and a failed menu with no settings over it retries. Last, RateUs
                // handles the press itself, or else the top screen is popped. One press can
                // therefore both act on a panel and pop.
                if (activeScreens.Count != 1)
                {
                    if (LevelReviveHud.activeSelf)
                    {
                        Debug.Log("复活");
                        LevelReviveHud.GetComponent<ReviveScreen>().BackClicked();
                    }
                    if (LevelCompletedMenu.activeSelf && !SettingsMenu.activeSelf && !SkinsScreen.activeSelf)
                    {
                        RunManager.Instance.StartNextLevel();
                    }
                    if (LevelFailedMenu.activeSelf && !SettingsMenu.activeSelf)
                    {

                        Debug.Log("重试");
                        RunManager.Instance.InitializeRetryRun();
                    }
                    if (RateUsHud.activeSelf)
                    {

                        Debug.Log("点赞");
                        RateUsHud.GetComponent<RateUsHud>().BakcButtonClicked();
                    }
                    else
                    {

                        Debug.Log("PopScreen  1111");
                        Instance.PopScreen();
                    }

                }
            }
        }

        public void ShowNoInternetConnectionMessage()
        {
            Debug.Log("ShowNoInternetConnectionMessage");
            // The flag is set before showing, so ArePopupsOpen reports the HUD straight away. Only
            // NoInternetHudHidden clears it.
            noInternetHUDActive = true;
            NoInternetHUD.Show();
        }

        public void NoInternetHudHidden()
        {
            Debug.Log("NoInternetHudHidden");
            noInternetHUDActive = false;
        }

        public void EnablePauseButton()
        {
            Debug.Log("EnablePauseButton");
            // Passes the call to the EnableCanvasGroup on LevelHud.
            LevelHud.GetComponent<EnableCanvasGroup>().EnableButton();
        }
    }
}
