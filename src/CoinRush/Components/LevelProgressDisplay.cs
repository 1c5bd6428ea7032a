/*
 * Drives a progress slider with the coin's z, plus an offset, divided by the layout's LevelSize,
 * and labels the current and next level numbers. Start subscribes to RunStarting, the coin's Died
 * event and the static CoinRevived event. After a death the slider freezes until the next run
 * start. The offset keeps a revived run's bar going on from the death point.
 */
using CoinRush.Extensions;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    // Display current run progresss with slider
    public class LevelProgressDisplay : MonoBehaviour
    {
        public GameObject CurrentDisplay;
        public GameObject NextDisplay;
        public Slider Slider;
        public LevelLayoutManager LayoutManager;

        private float levelSize;
        /// <summary>
        /// Added to the coin's z before dividing. It becomes the death z on failure, drops by 20 on
        /// revival, and resets to zero for New and Retry starts.
        /// </summary>
        private float lastCoinPos;
        private bool levelFailed;

        public static event Action<float> ReportCurrentProgress = progress => { };

        public RunManager Run => RunManager.Instance;

        public void Start()
        {
            levelFailed = false;
            LayoutManager = RunManager.Instance.GetComponent<LevelLayoutManager>();
            RunManager.CoinRevived += HandleCoinRevival;
            Run.RunStarting += InitializeForRun;
            Coin.Instance.Died += (sender, args)   =>
            {
                HandleRunFailed();
            };
            RunManager.Instance.RunStarting += (sender, args) =>
            {
                HandleRunStarting();
            };
            levelSize = LayoutManager.LevelSize;
        }

        private void HandleCoinRevival()
        {
            this.lastCoinPos -= 20;
        }

        private void HandleRunFailed()
        {
            levelFailed = true;
            lastCoinPos = RunManager.Instance.GetLastCoinPosition().z;
        }

        private void HandleRunStarting()
        {
            levelFailed = false;
        }

        private void InitializeForRun(object sender, EventArgs args)
        {
            Slider.value = 0;
            int current = Run.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel + 1;
            CurrentDisplay.GetComponent<TextMeshProUGUI>().text = current.ToString();
            int next = current + 1;
            NextDisplay.GetComponent<TextMeshProUGUI>().text = next.ToString();
            // Revive starts keep lastCoinPos and levelSize, so the bar continues from the death
            // offset.
            if (RunManager.Instance.StartType == CoinRush.Enums.RunStartType.New  || RunManager.Instance.StartType == CoinRush.Enums.RunStartType.Retry)
            {
                lastCoinPos = 0;
                levelSize = LayoutManager.LevelSize;
            }
        }

        private void OnDestroy()
        {
            // The static event outlives this object, so it is unsubscribed here.
            RunManager.CoinRevived -= HandleCoinRevival;
        }

        public void PauseBtnClicked()
        {
            if (!RunManager.Instance.IsPauseBlocked())
                RunManager.Instance.PauseGame(true);
        }

        public void Update()
        {
            if (!levelFailed)
            {
                // Example: lastCoinPos 30, coin z 20 and levelSize 100 give 0.5, which is also
                // broadcast through ReportCurrentProgress.
                float sliderVal = (this.lastCoinPos + Coin.Instance.transform.position.z) / this.levelSize;
                Slider.value = sliderVal;
                LevelProgressDisplay.ReportCurrentProgress(sliderVal);
            }
        }
    }
}
