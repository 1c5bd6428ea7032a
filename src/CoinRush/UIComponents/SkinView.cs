/*
 * Shows one skin as a selectable tile: its frame, icon, lock overlay and lock text follow the
 * SkinConfig in Data, and while selected the tile also loads that skin into a spinning-coin
 * preview. SetData, ToggleSelected, Start and OnEnable all lead to RefreshView, which needs Data
 * to be set. Clicks on the tile's Button raise CoinClicked with this view and leave selection to
 * the listeners.
 */
using CoinRush.Components.GameComponents;
using CoinRush.Data;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.UIComponents
{
    public class SkinView : MonoBehaviour
    {
        public SkinConfig Data;
        public GameObject spinningCoin;
        public GameObject spinningCoinSecondFace;
        public TextMeshProUGUI selectedCoinText;
        GameObject currentSkinState;
        public Image icon;
        public Image frame;
        public Image lockImage;
        public GameObject lockBlocker;
        public TextMeshProUGUI lockText;
        public TextMeshProUGUI premiumlockText;
        public Sprite selectedFrame;
        public Sprite lockSprite;
        public GameObject regularInfo;
        public GameObject premiumInfo;
        public GameObject raysImage;
        /// <summary>
        /// Picked again by each SetFrameView call, regular or premium, and then written by
        /// SetLockedInfo, so SetFrameView has to run first.
        /// </summary>
        TextMeshProUGUI activeLockText;
        /// <summary>
        /// Holds the blocker Image's colour from the first refresh, so that later refreshes can
        /// undo the dimmed premium colour.
        /// </summary>
        Color? lockBlockerColor;

        bool _selected;
        /// <summary>
        /// Starting with an empty delegate lets OnClick raise the event even when nothing has
        /// subscribed.
        /// </summary>
        public event System.Action<SkinView> CoinClicked = delegate { };

        public void SetData(SkinConfig data)
        {
            this.Data = data;
            _selected = false;
            RefreshView();
        }

        void Start()
        {
            if (this.Data != null)
            {
                RefreshView();
            }
        }

        void OnEnable()
        {
            if (this.Data != null)
            {
                RefreshView();
            }
            // Adding the listener here and removing it in OnDisable keeps a single OnClick
            // listener, however often the tile is enabled.
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        void OnDisable()
        {
            GetComponent<Button>().onClick.RemoveListener(OnClick);
        }

        void ActivateState(GameObject state)
        {
            if (currentSkinState != null)
            {
                currentSkinState.SetActive(false);
            }
            currentSkinState = state;
            currentSkinState.SetActive(true);
        }

        public void RefreshView()
        {
            SetFrameView();
            SetIconView();
            SetLockedInfo();
            SetSpinningCoinMesh();
        }

        void SetFrameView()
        {
            // Selection wins: a selected skin gets the gold frame even when locked. Otherwise the
            // frame is white when unlocked and dark grey when locked.
            var frameColor = _selected ?
                new Color(1.0f,0.85f,0.06f,1) :
                this.Data.Unlocked ?
                    new Color(1, 1, 1, 1) :
                    new Color(0.27f, 0.27f, 0.26f, 1) ;

            // Reset to the regular layout on every refresh so a reused view does not keep premium
            // settings, the lock icon and the blocker's own colour included.
            premiumInfo.SetActive(false);
            regularInfo.SetActive(true);
            activeLockText = lockText;
            lockBlockerColor = lockBlockerColor ?? lockBlocker.GetComponent<Image>().color;
            lockBlocker.GetComponent<Image>().color = lockBlockerColor.Value;
            lockImage.gameObject.SetActive(true);

            if (this.Data.isPremium && !this.Data.Unlocked)
            {
                activeLockText = premiumlockText;

                var totalCoins = GameCurrencyManager.Instance.CurrentAmount;
                // A locked premium skin whose condition the current currency total already meets
                // loses its lock icon, and its blocker turns a light 25%-alpha black.
                if (this.Data.condition.IsComplete(totalCoins))
                {
                    lockImage.gameObject.SetActive(false);
                    lockBlocker.GetComponent<Image>().color = new Color(0, 0, 0, 0.25f);
                }

                premiumInfo.SetActive(true);
                regularInfo.SetActive(false);
            }

            // The rays follow isPremium alone, whether the skin is locked or not.
            raysImage.SetActive(this.Data.isPremium);

            frame.color = frameColor;
        }

        void SetIconView()
        {
            icon.sprite = this.Data.icon;

            // Locked icons show at about a third of full opacity.
            float targetAlpha = this.Data.Unlocked ? 1.0f : 0.34f;

            var color = icon.color;

             // The "Hongbao" skin is special-cased: its icon alpha ignores the lock state, and it
             // gets a fixed 167 by 250 size.
             if (this.Data.id.Equals("Hongbao"))
             {
                color.a = 255;
                icon.GetComponent<RectTransform>().sizeDelta = new Vector2(167, 250);
             }
             else
             {
                 color.a = targetAlpha;
             }
            
            icon.color = color;
        }

        void SetLockedInfo()
        {
            if (!this.Data.Unlocked)
            {
                lockImage.sprite = lockSprite;
            }

            if (this.Data.id.Equals("Hongbao"))
            {
                lockBlocker.SetActive(false);
            }
            else
            {
                lockBlocker.SetActive(!this.Data.Unlocked);
            }

            // Unlocked skins clear the text, so a reused view never keeps an old condition
            // description.
            activeLockText.text = this.Data.Unlocked ? string.Empty : this.Data.condition.description;
        }

        public void ToggleSelected(bool isSelected)
        {
            _selected = isSelected;
            RefreshView();
        }

        public void OnClick()
        {
            CoinClicked(this);
        }

        public bool GetSelected() { return _selected; }
        public bool GetSkinState() { return this.Data.Unlocked; }

        public void SetSpinningCoinMesh()
        {
            // Only a selected view writes to the preview, so the preview shows the skin of
            // whichever selected view refreshed last.
            if (_selected == true)
            {
                spinningCoin.GetComponent<MeshFilter>().mesh = this.Data.mesh;
                spinningCoin.GetComponent<MeshRenderer>().material = this.Data.material;
                selectedCoinText.text = this.Data.name;
                spinningCoinSecondFace.SetActive(this.Data.isDoubleSidedSkin);
            }
        }

        /// <summary>
        /// Rebinds the preview objects this view writes to when selected; the change only shows
        /// after the next refresh.
        /// </summary>
        public void SetSpinningCoin(GameObject _spinningCoin, TextMeshProUGUI _selectedCoinText, GameObject _spinningCoinSecondFace)
        {
            spinningCoin = _spinningCoin;
            selectedCoinText = _selectedCoinText;
            spinningCoinSecondFace = _spinningCoinSecondFace;
        }
    }
}
