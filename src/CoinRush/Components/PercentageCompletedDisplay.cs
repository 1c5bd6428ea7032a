using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using CoinRush.Extensions;
using CoinRush.Widgets;

namespace CoinRush.Components
{
    /// <summary>
    /// Display the percent a level has been completed.
    /// </summary>
    public class PercentageCompletedDisplay : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// The display UI, must have a text element.
        /// </summary>
        public GameObject Display ;

        /// <summary>
        /// Gets the Run manager.
        /// </summary>
        /// <value>The Run.</value>
        public RunManager Run => RunManager.Instance;

        private int levelPercentage;

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public void Initialize()
        {
            // Failures are not displayed until Initialize is called, and each call adds another
            // subscription.
            Run.RunFailed += HandleRunFailed;
        }

        /// <summary>
        /// Handles the run failed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Arguments.</param>
        private void HandleRunFailed(object sender, EventArgs args)
        {
            // The cast truncates rather than rounds, so a progress of 0.987 shows as 98%.
            levelPercentage = (int)(RunManager.Instance.currentLevelProgress * 100f);
            Display.GetComponent<TextMeshProUGUI>().text = string.Format("{0}%", levelPercentage);
        }

        /// <summary>
        /// Returns the value from the most recent failure, or 0 if no failure has been handled yet.
        /// </summary>
        public int GetLevelPercentage()
        {
            return levelPercentage;
        }
    }
}
