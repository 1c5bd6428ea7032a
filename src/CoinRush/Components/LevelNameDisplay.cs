/*
 * Writes the level number into the Display text whenever the run manager raises RunStarting, once
 * Initialize has subscribed. The zero-based CurrentLevel is shown plus one, so level 0 shows as 1.
 */
using CoinRush.Extensions;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    // Displays name of current level
    public class LevelNameDisplay : MonoBehaviour, IInitializable
    {
        public GameObject Display;

        public RunManager Run => RunManager.Instance;

        public void Initialize()
        {
            Run.RunStarting += ShowLevelName;
        }

        private void ShowLevelName(object sender, EventArgs args)
        {
            int currentLevel = Run.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel;
            Display.GetComponent<TextMeshProUGUI>().text = $"等级 " + (currentLevel + 1);
        }
    }
}
