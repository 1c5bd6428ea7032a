/*
 * Builds the twelve screen prefabs in code under one prefabs Transform, hands each to its
 * LevelInterfaceManager field, and then adds a new-skin prompt to the completed menu. Ui,
 * AddButton and Label are the shared helpers: every object gets a RectTransform first, buttons
 * also get an Image and a Button, and labels get their text set. Where a button's listener lives
 * on a component that AddButton itself adds, the builder passes null and binds the listener after
 * AddButton returns. Settings and Condition take the manager for its PopScreen, and Shop takes the
 * skins data it passes on to SkinsManager.
 */
using System;
using CoinRush.Components;
using CoinRush.Components.UIComponents;
using CoinRush.Data;
using CoinRush.Skins;
using CoinRush.UI.Buttons;
using CoinRush.UIComponents;
using HyperCasual.PsdkSupport;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CoinRush.Start
{
    /// <summary>
    /// The twelve screen prefabs LevelInterfaceManager instantiates. Button names are unique across
    /// the game, so a click by name always finds the intended one.
    /// </summary>
    internal static class ScreenTemplates
    {
        internal static void Build(LevelInterfaceManager ui, Transform prefabs, SkinsData skins)
        {
            // Each builder returns the screen's root object, which becomes the manager's reference
            // for that screen.
            ui.LevelCompletedMenu = Completed(prefabs);
            ui.LevelFailedMenu = Failed(prefabs);
            ui.LevelHud = Hud(prefabs);
            ui.LevelReviveHud = Revive(prefabs);
            ui.TutorialHud = Tutorial(prefabs);
            ui.RateUsHud = RateUs(prefabs);
            ui.PauseHud = Pause(prefabs);
            ui.SettingsMenu = Settings(prefabs, ui);
            ui.QuitHud = Quit(prefabs);
            ui.SkinsScreen = Shop(prefabs, skins);
            ui.SkinConditionScreen = Condition(prefabs, ui);
            ui.PurchaseSkinScreen = Purchase(prefabs);
            // Has to run after Completed, since it adds a component and a button to the menu that
            // call returned.
            NewSkinPrompt(ui.LevelCompletedMenu);
        }

        private static GameObject Completed(Transform prefabs)
        {
            var menu = Ui(prefabs, "LevelCompletedMenu", typeof(NativeCampaignElement));
            Label<TextMeshProUGUI>(menu, "Title", "过关");
            // The campaign display is a child of the menu and is assigned back to the menu's own
            // component.
            menu.GetComponent<NativeCampaignElement>().Display = Ui(menu.transform, "NativeCampaign");
            // LoadNextLevelOnClick and RetryCurrentLevelOnClick add their own click listeners.
            AddButton(menu, "NextLevelButton", null, typeof(LoadNextLevelOnClick));
            return menu;
        }

        private static GameObject Failed(Transform prefabs)
        {
            // Three components share the failed menu's root, and each is wired from the children
            // created below.
            var menu = Ui(prefabs, "LevelFailedMenu", typeof(NativeCampaignElement), typeof(PercentageCompletedDisplay), typeof(SkipButton));
            Label<TextMeshProUGUI>(menu, "Title", "失败");
            menu.GetComponent<NativeCampaignElement>().Display = Ui(menu.transform, "NativeCampaign");
            // Display takes the label's GameObject rather than the label itself, and the label
            // starts at 0%.
            menu.GetComponent<PercentageCompletedDisplay>().Display = Label<TextMeshProUGUI>(menu, "Percentage", "0%").gameObject;
            AddButton(menu, "RetryButton", null, typeof(RetryCurrentLevelOnClick));
            var skip = menu.GetComponent<SkipButton>();
            // The listener is the SkipButton on the menu root, and the created button is stored
            // back on that same component.
            skip.skipButton = AddButton(menu, "SkipButton", skip.SkipButtonClicked);
            return menu;
        }

        private static GameObject Hud(Transform prefabs)
        {
            var hud = Ui(prefabs, "LevelHud", typeof(CanvasGroup), typeof(EnableCanvasGroup), typeof(LevelProgressDisplay),
                typeof(LevelNameDisplay), typeof(CoinsCounter));
            var progress = hud.GetComponent<LevelProgressDisplay>();
            progress.Slider = Ui(hud.transform, "Progress", typeof(Slider)).GetComponent<Slider>();
            // Starting texts for the current-level and next-level labels.
            progress.CurrentDisplay = Label<TextMeshProUGUI>(hud, "CurrentLevel", "1").gameObject;
            progress.NextDisplay = Label<TextMeshProUGUI>(hud, "NextLevel", "2").gameObject;
            hud.GetComponent<LevelNameDisplay>().Display = Label<TextMeshProUGUI>(hud, "LevelName", string.Empty).gameObject;
            // CoinsCounter takes a legacy Text, so this label uses Label<Text> rather than
            // TextMeshProUGUI.
            hud.GetComponent<CoinsCounter>().coinAmmount = Label<Text>(hud, "Coins", "0");
            // Pause is handled by the progress display, not by a separate component.
            AddButton(hud, "PauseButton", progress.PauseBtnClicked);
            return hud;
        }

        private static GameObject Revive(Transform prefabs)
        {
            // ReviveScreen is given the counter, the fill and three buttons, each stored on it.
            var hud = Ui(prefabs, "LevelReviveHud", typeof(ReviveScreen));
            var revive = hud.GetComponent<ReviveScreen>();
            revive.counter = Label<TextMeshProUGUI>(hud, "Counter", "6");
            revive.fill = Ui(hud.transform, "Fill", typeof(Image)).GetComponent<Image>();
            revive.reviveButton = AddButton(hud, "ReviveButton", revive.ClickedRevive);
            revive.reviveWithCurrencyButton = AddButton(hud, "ReviveWithCoinsButton", revive.ClickedReviveWithCurrency);
            revive.retryButton = AddButton(hud, "ReviveRetryButton", revive.ClickedRetry);
            // A video for coins to revive with; the attempt restarts the countdown.
            var videoCoins = AddButton(hud, "VideoCoinsButton", null, typeof(RVConsumableButton)).GetComponent<RVConsumableButton>();
            // The video pays exactly Constants.REVIVE_COST.
            videoCoins.reward = Constants.REVIVE_COST;
            // Bound here because the RVConsumableButton only exists once AddButton has returned.
            videoCoins.GetComponent<Button>().onClick.AddListener(videoCoins.Clicked);
            return hud;
        }

        private static GameObject Tutorial(Transform prefabs)
        {
            var hud = Ui(prefabs, "TutorialHud", typeof(FingerTutorial));
            var tutorial = hud.GetComponent<FingerTutorial>();
            // Timings on FingerTutorial: 2 until the fade starts and 0.5 for the fade itself; the
            // finger Image below is what fades.
            tutorial.TimeUntilFade = 2f;
            tutorial.FadeTime = 0.5f;
            tutorial.FadeTarget = Ui(hud.transform, "Finger", typeof(Image)).GetComponent<Image>();
            return hud;
        }

        private static GameObject RateUs(Transform prefabs)
        {
            var hud = Ui(prefabs, "RateUsHud", typeof(RateUsHud));
            var rateUs = hud.GetComponent<RateUsHud>();
            AddButton(hud, "RateButton", rateUs.RateClicked);
            // The later button calls BakcButtonClicked on RateUsHud.
            AddButton(hud, "RateLaterButton", rateUs.BakcButtonClicked);
            return hud;
        }

        private static GameObject Pause(Transform prefabs)
        {
            var hud = Ui(prefabs, "PauseHud", typeof(CanvasGroup), typeof(PauseHud));
            var pause = hud.GetComponent<PauseHud>();
            AddButton(hud, "ResumeButton", pause.ResumeClicked);
            AddButton(hud, "RestartButton", pause.RestartClicked);
            AddButton(hud, "MainMenuButton", pause.MainMenuClicked);
            AddButton(hud, "SettingsButton", pause.SettingsClicked);
            return hud;
        }

        private static GameObject Settings(Transform prefabs, LevelInterfaceManager ui)
        {
            var menu = Ui(prefabs, "SettingsMenu", typeof(SettingsScreen));
            var settings = menu.GetComponent<SettingsScreen>();
            // Sound and haptics are two-state buttons built by AddToggle, so each gets On and Off
            // children.
            settings.soundsButton = AddToggle(menu, "SoundButton", settings.OnSoundButtonClicked);
            settings.hapticsButton = AddToggle(menu, "HapticsButton", settings.OnHapticButtonClicked);
            var about = AddButton(menu, "AboutButton", null, typeof(OpenHylink));
            // Bound after creation because OpenHylink is added by AddButton.
            about.GetComponent<Button>().onClick.AddListener(about.GetComponent<OpenHylink>().OpenUrl);
            // The policy's address is set in the inspector and not in the code: a placeholder.
            AddButton(menu, "PrivacyPolicyButton", null, typeof(OnClickOpenURL)).GetComponent<OnClickOpenURL>().Address = "https://example.com/privacy";
            // The lambda reads RunManager.Instance at click time, so the instance only has to
            // exist when the button is pressed, not while the prefabs are built.
            AddButton(menu, "RateUsButton", () => RunManager.Instance.ShowRateUs(true));
            // Closing calls the manager's PopScreen rather than hiding this menu itself.
            AddButton(menu, "SettingsCloseButton", ui.PopScreen);
            return menu;
        }

        private static GameObject Quit(Transform prefabs)
        {
            var hud = Ui(prefabs, "QuitHud", typeof(QuitHud));
            AddButton(hud, "QuitYesButton", hud.GetComponent<QuitHud>().ConfirmClicked);
            AddButton(hud, "QuitNoButton", hud.GetComponent<QuitHud>().CancelClicked);
            return hud;
        }

        /// <summary>
        /// The shop: SkinsManager fills the two grids from the skin view prefabs, which lie outside
        /// this prefab so instantiating it does not copy them. The progress display enables before
        /// SkinsManager, which then replaces its placeholder count.
        /// </summary>
        private static GameObject Shop(Transform prefabs, SkinsData skins)
        {
            var screen = Ui(prefabs, "SkinsScreen", typeof(ProgressUIDisplay), typeof(SkinsManager), typeof(SkinsCounter), typeof(CoinsCounter));
            var manager = screen.GetComponent<SkinsManager>();
            manager.skinsData = skins;
            manager.skinPrefab = SkinViewPrefab(prefabs, "SkinView");
            manager.promotedSkinPrefab = SkinViewPrefab(prefabs, "PromotedSkinView");
            // Made with GameStart.Child directly, so this coin gets a MeshFilter and a
            // MeshRenderer but no RectTransform from this code.
            manager.spinningCoin = GameStart.Child(screen.transform, "SpinningCoin", typeof(MeshFilter), typeof(MeshRenderer));
            manager.spinningCoinSecondFace = GameStart.Child(manager.spinningCoin.transform, "SecondFace");
            manager.selectedCoinText = Label<TextMeshProUGUI>(screen, "SelectedCoin", string.Empty);
            var scroll = Ui(screen.transform, "Scroll", typeof(ScrollRect), typeof(ScrollRectSnap));
            // These casts hold because Ui always puts a RectTransform on the objects it creates.
            manager.skinViewParent = (RectTransform)Ui(scroll.transform, "SkinGrid").transform;
            manager.premiumSkinViewParent = (RectTransform)Ui(scroll.transform, "PremiumGrid").transform;
            // Only SkinGrid is the scroll content; PremiumGrid sits under the same scroll object
            // but is not what the ScrollRect moves.
            scroll.GetComponent<ScrollRect>().content = manager.skinViewParent;
            manager.scrollSnap = scroll.GetComponent<ScrollRectSnap>();
            // The snap component is pointed at the ScrollRect on its own object.
            manager.scrollSnap.scrollRect = scroll.GetComponent<ScrollRect>();
            var progress = screen.GetComponent<ProgressUIDisplay>();
            // The count label is a legacy Text, and the fill is a separate Image.
            progress.uiText = Label<Text>(screen, "Count", string.Empty);
            progress.fillImage = Ui(screen.transform, "ProgressFill", typeof(Image)).GetComponent<Image>();
            manager.progressDisplay = progress;
            var counter = screen.GetComponent<SkinsCounter>();
            // The counter reads from the same SkinsManager that is built above.
            counter.skinsManager = manager;
            counter.unlockedSkinsText = Label<TextMeshProUGUI>(screen, "UnlockedSkins", string.Empty);
            counter.totalNumSkinsText = Label<TextMeshProUGUI>(screen, "TotalSkins", string.Empty);
            screen.GetComponent<CoinsCounter>().coinAmmount = Label<Text>(screen, "ShopCoins", "0");
            AddButton(screen, "SkinsCloseButton", manager.ExitShop);
            return screen;
        }

        private static GameObject SkinViewPrefab(Transform prefabs, string name)
        {
            // Built with Ui, not AddButton, so the root has a Button and a SkinView but no Image
            // and no listener from this code.
            var go = Ui(prefabs, name, typeof(Button), typeof(SkinView));
            var view = go.GetComponent<SkinView>();
            view.frame = Ui(go.transform, "Frame", typeof(Image)).GetComponent<Image>();
            view.icon = Ui(go.transform, "Icon", typeof(Image)).GetComponent<Image>();
            // raysImage and lockBlocker are kept as GameObjects, while frame, icon and lock are
            // kept as Image components.
            view.raysImage = Ui(go.transform, "Rays", typeof(Image));
            view.regularInfo = Ui(go.transform, "RegularInfo");
            // The lock text lives under regularInfo and the price text under premiumInfo, so
            // turning one info object off hides its text.
            view.lockText = Label<TextMeshProUGUI>(view.regularInfo, "LockText", string.Empty);
            view.premiumInfo = Ui(go.transform, "PremiumInfo");
            view.premiumlockText = Label<TextMeshProUGUI>(view.premiumInfo, "PriceText", string.Empty);
            view.lockBlocker = Ui(go.transform, "LockBlocker", typeof(Image));
            view.lockImage = Ui(view.lockBlocker.transform, "Lock", typeof(Image)).GetComponent<Image>();
            view.lockSprite = new Sprite { name = "Lock" };
            view.selectedFrame = new Sprite { name = "SelectedFrame" };
            return go;
        }

        private static GameObject Condition(Transform prefabs, LevelInterfaceManager ui)
        {
            var screen = Ui(prefabs, "SkinConditionScreen", typeof(SkinConditionView));
            var condition = screen.GetComponent<SkinConditionView>();
            condition.rewardCount = 10;
            condition.TextPannel = Ui(screen.transform, "TextPanel");
            condition.levelsMessage = Label<TextMeshProUGUI>(condition.TextPannel, "LevelsMessage", string.Empty);
            condition.currencyIcon = Ui(screen.transform, "CurrencyIcon", typeof(Image));
            // The message is a child of the currency icon, so switching the icon off also hides
            // the message.
            condition.PremiumMessage = Label<TextMeshProUGUI>(condition.currencyIcon, "PremiumMessage", "金币不足");
            // The video button is stored on the view as well as wired to WatchVideoFreeCoins.
            condition.watchVideoBtn = AddButton(screen, "WatchVideoButton", condition.WatchVideoFreeCoins);
            AddButton(screen, "ConditionCloseButton", ui.PopScreen);
            return screen;
        }

        private static GameObject Purchase(Transform prefabs)
        {
            var screen = Ui(prefabs, "PurchaseSkinScreen", typeof(PurchaseSkinScreen), typeof(ShowCurrentCurrency));
            var balance = screen.GetComponent<ShowCurrentCurrency>();
            balance.Display = Label<Text>(screen, "Balance", string.Empty);
            // A composite format string whose {0} slot takes the amount, so under string.Format an
            // amount of 250 gives 250 金币.
            balance.Format = "{0} 金币";
            var purchase = screen.GetComponent<PurchaseSkinScreen>();
            purchase.icon = Ui(screen.transform, "Icon", typeof(Image)).GetComponent<Image>();
            purchase.priceText = Label<TextMeshProUGUI>(screen, "Price", string.Empty);
            AddButton(screen, "PurchaseButton", purchase.PurchaseClicked);
            AddButton(screen, "PurchaseCancelButton", purchase.CancelClicked);
            return screen;
        }

        /// <summary>
        /// The completed menu's prompt for a skin its level unlocked.
        /// </summary>
        private static void NewSkinPrompt(GameObject menu)
        {
            // The prompt component sits on the completed menu's root, and its button is a child of
            // that menu.
            var prompt = menu.AddComponent<NewSkinUnlocked>();
            var button = AddButton(menu, "NewSkinButton", null, typeof(SkinUnlockedButton));
            prompt.newSkinUnlocked = button.GetComponent<SkinUnlockedButton>();
            // The button's own Image doubles as the icon the SkinUnlockedButton shows.
            prompt.newSkinUnlocked.icon = button.GetComponent<Image>();
            button.GetComponent<Button>().onClick.AddListener(prompt.NewSkinClicked);
        }

        // An extension, so the listener's target is the prompt and follows it into each menu instance.
        private static void NewSkinClicked(this NewSkinUnlocked prompt)
        {
            // Passes the Button found on the stored SkinUnlockedButton, which is the NewSkinButton
            // built above.
            prompt.NewSkinUnlockedClicked(prompt.newSkinUnlocked.GetComponent<Button>());
        }

        private static ToggleButton AddToggle(GameObject parent, string name, UnityAction onClick)
        {
            // The click handler goes on the Button through AddButton, and ToggleButton is added
            // alongside it.
            var toggle = AddButton(parent, name, onClick, typeof(ToggleButton)).GetComponent<ToggleButton>();
            toggle.onState = Ui(toggle.transform, "On");
            toggle.offState = Ui(toggle.transform, "Off");
            // Off is hidden at build time, so a fresh toggle shows only its On child.
            toggle.offState.SetActive(false);
            return toggle;
        }

        /// <summary>
        /// A UI object (with a RectTransform).
        /// </summary>
        internal static GameObject Ui(Transform parent, string name, params Type[] components)
        {
            // One slot more than the caller's list, for the RectTransform that always goes first.
            var types = new Type[components.Length + 1];
            types[0] = typeof(RectTransform);
            // For example, components [Image, Button] become [RectTransform, Image, Button]; with
            // no components, only RectTransform is added.
            components.CopyTo(types, 1);
            return GameStart.Child(parent, name, types);
        }

        /// <summary>
        /// A button whose click calls onClick (when given); a listener on a component of the same
        /// prefab follows it into each instance.
        /// </summary>
        internal static GameObject AddButton(GameObject parent, string name, UnityAction onClick, params Type[] components)
        {
            // Image and Button always come first, then the caller's extra types, and Ui prepends
            // RectTransform, so AddButton(p, n, f, typeof(X)) yields RectTransform, Image, Button,
            // X.
            var types = new Type[components.Length + 2];
            types[0] = typeof(Image);
            types[1] = typeof(Button);
            components.CopyTo(types, 2);
            var button = Ui(parent.transform, name, types);
            // Null skips wiring, for buttons whose listener is bound later to a component added
            // here.
            if (onClick != null)
                button.GetComponent<Button>().onClick.AddListener(onClick);
            return button;
        }

        internal static T Label<T>(GameObject parent, string name, string text) where T : Component
        {
            var label = Ui(parent.transform, name, typeof(T)).GetComponent<T>();
            // TextMeshProUGUI matches the TMP_Text branch and Text matches the legacy branch; any
            // other T gets no text, and the argument is ignored.
            if (label is TMP_Text tmp)
                tmp.text = text;
            else if (label is Text plain)
                plain.text = text;
            return label;
        }
    }
}
