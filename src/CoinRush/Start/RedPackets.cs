using CoinRush.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Start
{
    /// <summary>
    /// Red packets and cash-out on the main-menu canvas: the packet panel (open page with its
    /// close-button countdown, receive page), the cash-out panel, the packet and cash-out buttons on
    /// the start menu (shown as a run's start menu comes up, hidden when it is tapped), the packet
    /// buttons of the failed menu and the shop, and the packet spawn point of the boost segment's area.
    /// </summary>
    internal static class RedPackets
    {
        internal static void Build(LevelInterfaceManager ui, RunManager run, Transform prefabs)
        {
            var red = Object.FindObjectOfType<RedMoneyManager>();
            // Four balance tiers, each with its range of amounts; past the top tier a packet gives 0.
            red.moneyLists = new[] { 5f, 10f, 15f, 19f };
            red.giveMoneyRanges = new[] { 1f, 2f, 0.5f, 1f, 0.2f, 0.5f, 0.01f, 0.1f };
            red.maxMoney = 20f;
            red.ShopMaxMoney = 15f;
            red.shopGiveMoney = 0.5f;
            red.hide_timers = 3f;
            red.not_receive_today_Sprite = new Sprite { name = "HongbaoToday" };
            red.receive_today_Sprite = new Sprite { name = "HongbaoTaken" };

            red.RedMoneyPanel = ScreenTemplates.Ui(red.transform, "RedMoneyPanel");
            red.openPanel = ScreenTemplates.Ui(red.RedMoneyPanel.transform, "HongbaoOpenPage");
            red.timer_Text = Label(red.openPanel, "HongbaoTimer");
            ScreenTemplates.AddButton(red.openPanel, "HongbaoOpenButton", red.OpenReceiveHongbao);
            red.open_red_panel_close_btn = ScreenTemplates.AddButton(red.openPanel, "HongbaoOpenCloseButton", red.CloseOpenHongBao);
            red.receivePanel = ScreenTemplates.Ui(red.RedMoneyPanel.transform, "HongbaoReceivePage");
            red.receive_Money_Text = Label(red.receivePanel, "HongbaoAmount");
            red.user_Money_Text = Label(red.receivePanel, "HongbaoStillNeeded");
            ScreenTemplates.AddButton(red.receivePanel, "HongbaoTixianButton", red.OpenTixianPanel);
            red.receive_red_panel_close_btn = ScreenTemplates.AddButton(red.receivePanel, "HongbaoReceiveCloseButton", red.CloseReceiveHongbao);
            red.RedMoneyPanel.SetActive(false);

            var menu = ui.StartRunMenu;
            red.openHongbaoBtn = ScreenTemplates.AddButton(menu, "OpenHongbaoButton", red.OpenHongbaoPanelByMainMenu, typeof(Animator));
            red.receive_btn_image = red.openHongbaoBtn.GetComponent<Image>();
            red.tixianBtn = ScreenTemplates.AddButton(menu, "TixianButton", red.OpenTixianPanel, typeof(Animator));
            red.total_Money_Text = Label(red.tixianBtn, "UserMoney");
            run.RunInitialized += (sender, args) => red.ShowHongbaoBtn();
            menu.GetComponent<OnTouchDown>().TouchDown.AddListener(red.HideHongbaoBtn);

            ScreenTemplates.AddButton(ui.LevelFailedMenu, "FailedHongbaoButton", () => red.OpenHongbaoPanel(RedOpenType.GameOver));
            ScreenTemplates.AddButton(ui.SkinsScreen, "ShopHongbaoButton", () => red.OpenHongbaoPanel(RedOpenType.Shop));

            Tixian(red, red.GetComponent<RMBMoneyManager>());
            PacketSpawnPoint(prefabs);
        }

        /// <summary>
        /// The cash-out panel MenuPanels made: six amounts (each TixianItem adds its own click
        /// listener), the withdraw button with its notice, the record page and the way back.
        /// </summary>
        private static void Tixian(RedMoneyManager red, RMBMoneyManager rmb)
        {
            var panel = red.transform.Find("TixianPanel").gameObject;
            red.TixianMoneyPanel = panel;
            rmb.tixianPanel = panel;
            rmb.normal_Sprite = new Sprite { name = "TixianItem" };
            rmb.select_Sprite = new Sprite { name = "TixianItemSelected" };
            var amounts = new[] { 1, 5, 20, 50, 100, 500 };
            rmb.mTixianItemString = new string[amounts.Length];
            rmb.mTixianItems = new TixianItem[amounts.Length];
            for (int i = 0; i < amounts.Length; i++)
            {
                rmb.mTixianItemString[i] = amounts[i] + "元";
                var item = ScreenTemplates.AddButton(panel, "TixianItem" + amounts[i], null, typeof(TixianItem));
                Label(item, "MoneyText");
                Label(item, "NoticeText");
                rmb.mTixianItems[i] = item.GetComponent<TixianItem>();
                rmb.mTixianItems[i].mTianxianItemType = (TixianItemType)i;
            }
            rmb.notEnough = ScreenTemplates.Ui(panel.transform, "TixianNotEnough");
            Label(rmb.notEnough, "TixianNotEnoughText");
            rmb.notEnough.SetActive(false);
            ScreenTemplates.AddButton(panel, "TixianWithdrawButton", rmb.ShowNotEnough);
            ScreenTemplates.AddButton(panel, "TixianRecordButton", rmb.GotoTixianRecordPanel);
            ScreenTemplates.AddButton(panel, "TixianBackButton", rmb.BackToMainMenu);
            rmb.tixianRecordPanel = ScreenTemplates.Ui(panel.transform, "TixianRecordPanel");
            ScreenTemplates.AddButton(rmb.tixianRecordPanel, "TixianRecordBackButton", rmb.BackToTixianPanel);
            rmb.tixianRecordPanel.SetActive(false);
        }

        /// <summary>
        /// A spawn point whose collectable is a red packet, placed as the first coin of the boost
        /// segment's area; the first level, made of basic segments only, has none.
        /// </summary>
        private static void PacketSpawnPoint(Transform prefabs)
        {
            var packet = SegmentTemplates.Collectable(prefabs, "CollectableHongBao", typeof(CollectableHongBao));
            packet.GetComponent<CollectableHongBao>().collectableCoinBody = packet.transform.Find("Body").gameObject;
            var point = SegmentTemplates.SpawnPointTemplate(prefabs, "SpawnPointHongBao", typeof(SpawnPointHongBao), packet);
            prefabs.Find("Accelerator").GetComponentInChildren<SpawnArea>(true).spawnPoint_HongBao = point;
        }

        private static TextMeshProUGUI Label(GameObject parent, string name)
        {
            return ScreenTemplates.Label<TextMeshProUGUI>(parent, name, string.Empty);
        }
    }
}
