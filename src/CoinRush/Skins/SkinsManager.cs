/*
 * Builds and runs the skin gallery. Each skin data entry is turned into a view in either a normal
 * or a premium grid. Awake gathers these views into allViews, normal first and then premium, and
 * routes each view's click to SkinView_OnClick. A click selects an unlocked skin, leaves the shop,
 * or opens a purchase or condition screen. currentIndex, set on each click, is what SelectSkin
 * highlights. OnEnable re-syncs the highlight, the progress display and the new-skins flag each
 * time the gallery is shown.
 */
using System.Collections.Generic;
using TMPro;
using System.Linq;
using CoinRush.Components;
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Logging;
using CoinRush.UIComponents;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Skins
{
    public class SkinsManager : MonoBehaviour
    {
        public SkinsData skinsData;
        public GameObject spinningCoin;
        public GameObject spinningCoinSecondFace;
        public TextMeshProUGUI selectedCoinText;
        public GameObject skinPrefab;
        public GameObject promotedSkinPrefab;
        public RectTransform skinViewParent;
        public RectTransform premiumSkinViewParent;
        public SkinConditionView skinInfoView;
        public ProgressUIDisplay progressDisplay;
        public ScrollRectSnap scrollSnap;

        /// <summary>
        /// Data index whose view uses promotedSkinPrefab instead of skinPrefab; with 10, the
        /// eleventh entry of skinsData.list gets the promoted prefab.
        /// </summary>
        public int promotedSkinIndex = 10;

        private bool _seenNewSkinsNotification;
        private List<SkinView> _skinViews;
        private int skinsCount;

        /// <summary>
        /// Game objects of the collected views, filled in the same order as allViews so
        /// RefreshPremiumSkinView can find the "Hongbao" view by name.
        /// </summary>
        private List<GameObject> allViewObjects;

        /// <summary>
        /// Collects the SkinView children of skinViewParent on first use. If there are none yet,
        /// the grid is built with LoadToGrid and the children are read again. The list is then
        /// cached, so later changes to the grid are not picked up.
        /// </summary>
        private List<SkinView> skinViews
        {
            get
            {
                if (_skinViews== null)
                {
                    _skinViews = skinViewParent.GetComponentsInChildren<SkinView>().ToList();

                    if (_skinViews.Count == 0)
                    {
                        LoadToGrid();
                        _skinViews = skinViewParent.GetComponentsInChildren<SkinView>().ToList();
                    }
                }
                return _skinViews;
            }
        }

        private List<SkinView> _premiumSkinViews;
        /// <summary>
        /// Same lazy pattern as skinViews, applied to premiumSkinViewParent.
        /// </summary>
        private List<SkinView> premiumSkinViews
        {
            get
            {

                if (_premiumSkinViews == null)
                {
                    _premiumSkinViews = premiumSkinViewParent.GetComponentsInChildren<SkinView>().ToList();

                    if ( _premiumSkinViews.Count == 0)
                    {
                        LoadToGrid();
                         _premiumSkinViews = premiumSkinViewParent.GetComponentsInChildren<SkinView>().ToList();
                    }
                }
                return  _premiumSkinViews;
            }
        }

        private List<SkinView> allViews;
        /// <summary>
        /// Position in allViews of the last clicked view; SelectSkin highlights this index.
        /// </summary>
        private int currentIndex;

        [ContextMenu("LoadSkins")]
        public void LoadToGrid()
        {
            // Every data entry gets one instantiated view, first parented under skinViewParent;
            // premium entries are then moved under premiumSkinViewParent.
            for (int i = 0; i < skinsData.Count; i++)
            {
                var go = Instantiate(i == promotedSkinIndex?promotedSkinPrefab:skinPrefab,skinViewParent);
                //如果是高级皮肤 就放在 高级皮肤的下面
                if (skinsData.list[i].isPremium)
                {
                    // The "Hongbao" entry ends up under the premium parent and inactive in every
                    // branch, whatever the stored money value.
                    if (skinsData.list[i].id.Equals("Hongbao"))
                    {
                        go.transform.SetParent(premiumSkinViewParent);
                        go.SetActive(false);
                        
                        if (PlayerPrefs.GetFloat("UserMoney")>15)
                        {
                            Debug.Log("红包金额大于15元了");
                            go.transform.SetParent(premiumSkinViewParent);
                            go.SetActive(false);   
                        }
                        else
                        {
                            go.transform.SetParent(premiumSkinViewParent);
                        }
                    }
                    else
                    {
                        go.transform.SetParent(premiumSkinViewParent);
                    }
                }

                // The view gets the shared spinning coin objects and label before its data. The
                // object is named after the skin id, which RefreshPremiumSkinView matches on.
                var skinView = go.GetComponent<SkinView>();
                var skinData = skinsData.list[i];
                skinView.SetSpinningCoin(spinningCoin,selectedCoinText,spinningCoinSecondFace);
                skinView.SetData(skinData);
                go.name = skinData.id;
            }
        }

        private void Awake()
        {
            allViewObjects= new List<GameObject>();
            allViews = new List<SkinView>();
            // Order matters: normal views come first, then premium, and every index into allViews
            // follows that order.
            allViews.AddRange(skinViews);
            allViews.AddRange(premiumSkinViews);

            skinsCount = allViews.Count;
            foreach (var skinView in allViews)
            {
                allViewObjects.Add(skinView.gameObject);
                skinView.CoinClicked += SkinView_OnClick;
            }
            //刚开始进来隐藏红包
            RefreshPremiumSkinView();
        }
        
        /// <summary>
        /// Hides the "Hongbao" view when it is listed (LoadToGrid already leaves it inactive and
        /// unlisted). Removing from allViews but not allViewObjects shifts every later index in
        /// allViews by one relative to allViewObjects.
        /// </summary>
        public void RefreshPremiumSkinView()
        {
            int hongbaoIndex = allViewObjects.FindIndex(view => view.name == "Hongbao");
            if (hongbaoIndex < 0)
                return;
            allViews.RemoveAt(hongbaoIndex);
            allViewObjects[hongbaoIndex].SetActive(false);
        }

        private void OnEnable()
        {
            // Each view redraws from its data before the current skin is highlighted.
            foreach (var skinView in allViews)
            {
                skinView.RefreshView();
            }

            // The current skin's data index is turned into its place in allViews, whose order is
            // normal then premium views, less a removed "Hongbao" view.
            SelectIndex(allViews.FindIndex(view => view.Data == skinsData.list[skinsData.CurrentSkinIndex]));

            if (progressDisplay != null)
                progressDisplay.Set(skinsData.UnlockedCount, skinsData.Count);

            // A pending new-skins flag scrolls the gallery back to its first page, then the flag
            // is cleared, so this only happens on the first opening after new skins arrive.
            _seenNewSkinsNotification = SkinsState.instance.HasNewSkins;
            if (_seenNewSkinsNotification)
                scrollSnap.SetFirstPage();
            SkinsState.instance.HasNewSkins = false;
          
            GetNumberOfUnlockedSkins();
        }

        private void SkinView_OnClick(SkinView skinView)
        {
            // Stored for SelectSkin; IndexOf returns -1 for a view that is not in allViews.
            currentIndex = allViews.IndexOf(skinView);
             
            // Clicking an unlocked skin that is already selected leaves the shop, and clicking any
            // other unlocked skin selects it. Locked premium skins go to the currency check, and
            // other locked skins show their unlock condition.
            if(skinView.Data.Unlocked)
            {
                if(skinView.GetSelected())
                {
                    ExitShop();
                }
                else
                {
                    SelectSkin(skinView);
                }
                return;
            }

            if (skinView.Data.isPremium)
            {
                ShowPremiumConditionView(skinView);

                return;
            }

            ShowConditionView(skinView.Data);
        }

        public void SelectSkin(SkinView skinView)
        {
            // SelectIndex uses currentIndex from the last click rather than looking up skinView,
            // so the highlight follows whichever view was clicked most recently.
            SkinsData.CurrentSkinId = skinView.Data.id;
            SelectIndex(currentIndex);

            // The id is also stored in PlayerPrefs and the player is reloaded, so the chosen skin
            // is applied straight away.
            PlayerPrefs.SetString("selected_screen", skinView.Data.id);
            //选择皮肤后 马上改变皮肤
            RunManager.Instance.LoadPlayer();
        }

        private void ShowConditionView(SkinConfig skinData)
        {
            LevelInterfaceManager.Instance.HandleSkinConditionScreen(ScreenPushMode.KeepPreviousActive);
            LevelInterfaceManager.Instance.SkinConditionScreen
                .GetComponent<SkinConditionView>()
                .Show(skinData);
        }

        private void ShowPremiumConditionView(SkinView skinView)
        {
            // With enough currency for condition.value the purchase screen opens. Otherwise the
            // same condition screen as for non-premium skins is pushed, with the gallery kept
            // active.
            if (GameCurrencyManager.Instance.HasEnoughCurrency(skinView.Data.condition.value))
            {
                Debug.Log("金币足够");
                LevelInterfaceManager.Instance.HandlePurchaseSkinScreen();
                LevelInterfaceManager.Instance.PurchaseSkinScreen
                    .GetComponent<PurchaseSkinScreen>()
                    .Show(skinView);
            }
            else
            {
                Debug.Log("金币不足");
                LevelInterfaceManager.Instance.HandleSkinConditionScreen(ScreenPushMode.KeepPreviousActive);
                LevelInterfaceManager.Instance.SkinConditionScreen
                    .GetComponent<SkinConditionView>()
                    .Show(skinView.Data);
            }
            
        }
    
        private void SelectIndex(int index)
        {
            // Only the view at index is marked selected and every other view is cleared. An index
            // of -1, as when the current skin has no view in allViews, leaves none selected.
            for (int i = 0; i < allViews.Count; i++)
            {
                allViews[i].ToggleSelected(i == index);
            }
        }

        public int GetNumberOfUnlockedSkins()
        {
            int unlocked = 0;
            // Counts views whose GetSkinState() returns true. A removed "Hongbao" view is not
            // counted, since it is no longer in allViews.
            foreach (var skinView in allViews)
            {
                if (skinView.GetSkinState() ) 
                    unlocked++;
            }

            return unlocked;
        }

        public int GetTotalNumberOfSkins()
        {
            // Counts allViews after RefreshPremiumSkinView, so a removed "Hongbao" view is
            // excluded.
            return allViews.Count;
        }

        public void ExitShop()
        {
            Debug.Log("离开商店");
            //离开皮肤商店的时候 开展伴屏广告
            CalralorSDKManager.instance.ShowfullVideo();
            
            // A default event with "nothing" fields and the current currency amount is logged only
            // when no visit-shop event is pending. Pending events are then sent before the gallery
            // screen is popped.
            int moneyAmount = GameCurrencyManager.Instance.CurrentAmount;

            if (!SendDeltaEvent.HasVisitShopEventsPending())
                SendDeltaEvent.LogVisitShop("nothing", "nothing",
                    moneyAmount, 0, "nothing", "skinsGallery", "mainMenu", string.Empty);
            SendDeltaEvent.SendVisitShopEvents();
            
            LevelInterfaceManager.Instance.PopScreen();
        }
    }
}
