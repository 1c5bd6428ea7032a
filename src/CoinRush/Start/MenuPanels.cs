/*
 * Builds the main-menu UI in code: a root canvas carrying three managers, a hidden cash-out panel,
 * a privacy panel, a shared reward-coin fly-in, and three hidden panels for seven-day sign-in,
 * level goals and the lucky wheel, plus their open buttons on the given start menu. Every object
 * comes from ScreenTemplates.Ui, AddButton or Label, so each one has a RectTransform. The
 * RewardAnimationManager is made before the three panels because each panel stores the same
 * instance. Each panel is filled and wired while active and is switched off only at the end of its
 * builder.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Start
{
    /// <summary>
    /// The main-menu panels: a root canvas with the panel, red-packet and cash-out managers, the
    /// privacy, seven-day, level-goal and lucky-wheel panels (hidden until opened), one reward coin
    /// fly-in they share, and their open buttons on the start menu.
    /// </summary>
    internal static class MenuPanels
    {
        internal static void Build(GameObject startMenu)
        {
            // A null parent puts the canvas at the scene root; the three manager types sit on this
            // one object, which is why GetComponent on it finds each of them.
            var canvas = ScreenTemplates.Ui(null, "MenuCanvas", typeof(BasePanelManager), typeof(RedMoneyManager), typeof(RMBMoneyManager));
            var panels = canvas.GetComponent<BasePanelManager>();
            panels.ntpUrl = Stubs.TimeServer.Url;
            // RedPackets fills the cash-out panel; its balance label is all its OnEnable needs.
            var tixian = ScreenTemplates.Ui(canvas.transform, "TixianPanel");
            // Hidden from the start; its money label below is still created and handed to
            // RMBMoneyManager while the panel is off.
            tixian.SetActive(false);
            canvas.GetComponent<RMBMoneyManager>().money_Text = ScreenTemplates.Label<TextMeshProUGUI>(tixian, "TixianMoney", string.Empty);

            var privacy = ScreenTemplates.Ui(canvas.transform, "PrivacyPanel", typeof(PrivacyManager));
            // The manager and its panel are the same object: PrivacyManager sits on PrivacyPanel
            // and is given that GameObject as mPrivacyPanel.
            panels.mPrivacyManager = privacy.GetComponent<PrivacyManager>();
            panels.mPrivacyManager.mPrivacyPanel = privacy;
            ScreenTemplates.Label<TextMeshProUGUI>(privacy, "PrivacyText", "隐私政策");
            // Agreeing is handled by BasePanelManager, not by PrivacyManager.
            ScreenTemplates.AddButton(privacy, "AgreePrivacyButton", panels.AgreePrivacy);

            var reward = RewardCoins(canvas);
            panels.mSevendayManager = Sevenday(canvas, panels, reward);
            panels.mMissionManager = Mission(canvas, panels, reward);
            panels.mLuckyWheelManager = LuckyWheel(canvas, panels, reward);

            // Only the seven-day button is kept on BasePanelManager; the mission, wheel and
            // achievements buttons are not stored anywhere.
            panels.secendayBtn = ScreenTemplates.AddButton(startMenu, "SevendayButton", panels.ShowSevendayPanel);
            ScreenTemplates.AddButton(startMenu, "MissionButton", panels.ShowMissionPanel);
            ScreenTemplates.AddButton(startMenu, "LuckyWheelButton", panels.ShowLuckyWheelPanel);
            // AddButton gets null here because the AchievementsButton component only exists once
            // AddButton returns; the listener is bound to it on the next line.
            var achievements = ScreenTemplates.AddButton(startMenu, "AchievementsButton", null, typeof(AchievementsButton));
            achievements.GetComponent<Button>().onClick.AddListener(achievements.GetComponent<AchievementsButton>().OpenAchievements);
        }

        /// <summary>
        /// Three coins that fly to the balance after a reward; active from the start, so the manager
        /// stores their places before any reward.
        /// </summary>
        private static RewardAnimationManager RewardCoins(GameObject canvas)
        {
            var reward = ScreenTemplates.Ui(canvas.transform, "RewardCoins", typeof(RewardAnimationManager)).GetComponent<RewardAnimationManager>();
            reward.rewardCoinPosition = ScreenTemplates.Ui(reward.transform, "CoinBalance").transform;
            // The target the coins fly toward, placed at (-400, 800) relative to the RewardCoins
            // object.
            reward.rewardCoinPosition.localPosition = new Vector3(-400f, 800f, 0f);
            reward.coins = new Transform[3];
            for (int i = 0; i < reward.coins.Length; i++)
            {
                var coin = ScreenTemplates.Ui(reward.transform, "RewardCoin" + (i + 1), typeof(Image), typeof(CoinsMove));
                coin.GetComponent<CoinsMove>().rewardCoinPosition = reward.rewardCoinPosition;
                // Staggered per coin: coin 1 gets 0.1, coin 2 gets 0.2 and coin 3 gets 0.3.
                coin.GetComponent<CoinsMove>().timers = 0.1f * (i + 1);
                // x = 100 * (i - 1) lines the coins up at -100, 0 and 100 around the container's
                // centre.
                coin.transform.localPosition = new Vector3(100f * (i - 1), 0f, 0f);
                // Each coin stays off until a reward uses it, while the container itself stays on.
                coin.SetActive(false);
                reward.coins[i] = coin.transform;
            }
            return reward;
        }

        private static SevendayManager Sevenday(GameObject canvas, BasePanelManager panels, RewardAnimationManager reward)
        {
            var go = ScreenTemplates.Ui(canvas.transform, "SevendayPanel", typeof(SevendayManager));
            var sevenday = go.GetComponent<SevendayManager>();
            var panel = ScreenTemplates.Ui(go.transform, "Panel");
            sevenday.normalDaySprite = new Sprite { name = "NormalDay" };
            sevenday.currentSignDaySprite = new Sprite { name = "CurrentDay" };
            sevenday.normalSprite_special = new Sprite { name = "NormalDay7" };
            sevenday.currentSprite_special = new Sprite { name = "CurrentDay7" };
            // One count per day for the seven items below: days 1 to 6 run from 10 to 60 and day 7
            // pays 100, and the two special sprites above are named for day 7.
            sevenday.rewardCounts = new[] { 10, 20, 30, 40, 50, 60, 100 };
            sevenday.sevenDayItems = new GameObject[7];
            sevenday.item_Animators = new Animator[7];
            sevenday.rewardTexts = new TextMeshProUGUI[7];
            // Index i is day i + 1, and the three arrays share that index, so sevenDayItems[i],
            // item_Animators[i] and rewardTexts[i] always describe the same day.
            for (int i = 0; i < 7; i++)
            {
                var item = ScreenTemplates.Ui(panel.transform, "Day" + (i + 1), typeof(Image), typeof(Animator));
                sevenday.sevenDayItems[i] = item;
                sevenday.item_Animators[i] = item.GetComponent<Animator>();
                // The text is the count prefixed with x, so day 1 shows x10 and day 7 shows x100.
                sevenday.rewardTexts[i] = ScreenTemplates.Label<TextMeshProUGUI>(item, "Reward_text", "x" + sevenday.rewardCounts[i]);
                ScreenTemplates.Label<TextMeshProUGUI>(item, "Finish_image", "已签到");
                ScreenTemplates.Ui(item.transform, "Mark_image", typeof(Image));
            }
            sevenday.currentCoinsTxt = ScreenTemplates.Label<TextMeshProUGUI>(panel, "SevendayCoins", "0");
            sevenday.mRewardAnimationManager = reward;
            // SevendayManager adds the sign-in listener itself.
            ScreenTemplates.AddButton(panel, "SignIn_Btn", null);
            ScreenTemplates.AddButton(panel, "SevendayCloseButton", panels.CloseSevendayPanel);
            // Turned off only after every reference is set, so the panel starts closed.
            go.SetActive(false);
            return sevenday;
        }

        private static MissionManager Mission(GameObject canvas, BasePanelManager panels, RewardAnimationManager reward)
        {
            var go = ScreenTemplates.Ui(canvas.transform, "MissionPanel", typeof(MissionManager));
            var mission = go.GetComponent<MissionManager>();
            // Both arrays hold seven entries, so the i-th level value sits beside the i-th reward:
            // index 3 pairs level 10 with 200.
            mission.levelLists = new[] { 1, 3, 5, 10, 20, 30, 50 };
            mission.reward_counts = new[] { 50, 100, 150, 200, 300, 400, 500 };
            mission.des_TextMeshProUGUI = ScreenTemplates.Label<TextMeshProUGUI>(go, "MissionGoal", string.Empty);
            mission.level_finish_TextMeshProUGUI = ScreenTemplates.Label<TextMeshProUGUI>(go, "MissionLevels", string.Empty);
            mission.level_Process_Slider = ScreenTemplates.Ui(go.transform, "MissionProgress", typeof(Slider)).GetComponent<Slider>();
            mission.reward_text = ScreenTemplates.Label<TextMeshProUGUI>(go, "MissionReward", string.Empty);
            mission.continueText = ScreenTemplates.Label<TextMeshProUGUI>(go, "MissionContinue", "继续加油");
            mission.currentCoinsTxt = ScreenTemplates.Label<TextMeshProUGUI>(go, "MissionCoins", "0");
            // The chest itself is tappable too; before the goal a tap only logs.
            mission.giftBox = ScreenTemplates.AddButton(go, "GiftBox", mission.WatchVideoToSignDay).GetComponent<Image>();
            // Two sprites, named for a closed box and an open box, in that order.
            mission.boxSprites = new[] { new Sprite { name = "BoxClosed" }, new Sprite { name = "BoxOpen" } };
            // MissionManager adds the claim listener itself.
            mission.watchVideoBtn = ScreenTemplates.AddButton(go, "MissionVideoButton", null).GetComponent<Button>();
            mission.mRewardAnimationManager = reward;
            // Closing goes through BasePanelManager, as it does for the other two panels.
            ScreenTemplates.AddButton(go, "MissionCloseButton", panels.CloseMissionPanel);
            go.SetActive(false);
            return mission;
        }

        /// <summary>
        /// Sectors at 0, 300, 240, 180, 120 and 60 degrees; the first four pay coinAmounts[0..3].
        /// </summary>
        private static LuckyWheelManager LuckyWheel(GameObject canvas, BasePanelManager panels, RewardAnimationManager reward)
        {
            var go = ScreenTemplates.Ui(canvas.transform, "LuckyWheelPanel", typeof(LuckyWheelManager));
            var wheel = go.GetComponent<LuckyWheelManager>();
            var panel = ScreenTemplates.Ui(go.transform, "Panel");
            // Six angles step down by 60 degrees after 0, against only four coin amounts, so
            // sectors beyond index 3 have no coinAmounts entry.
            wheel.sectorsAngles = new[] { 0f, 300f, 240f, 180f, 120f, 60f };
            wheel.coinAmounts = new[] { 50, 100, 200, 500 };
            // Five rising values that end at 100, with steps of 30, 25, 20, 15 and 10.
            wheel.RateControls = new[] { 30, 55, 75, 90, 100 };
            wheel.Circle = ScreenTemplates.Ui(panel.transform, "Circle", typeof(Image));
            wheel.coinsDelyaText = ScreenTemplates.Label<TextMeshProUGUI>(panel, "CoinsDelayText", string.Empty);
            wheel.CurrentCoinsText = ScreenTemplates.Label<TextMeshProUGUI>(panel, "WheelCoins", "0");
            wheel.mRewardAnimationManager = reward;
            // LuckyWheelManager adds the spin listener itself.
            ScreenTemplates.AddButton(panel, "Turn_Wheel_Btn", null);
            ScreenTemplates.AddButton(panel, "LuckyWheelCloseButton", panels.CloseLuckyWheelPanel);
            go.SetActive(false);
            return wheel;
        }
    }
}
