/*
 * Debug panel for jumping to a level typed as a 1-based number. SetLevel clamps the input to at
 * least 1, stores it zero-based in GamePrefs and on the funnel's LevelList, refreshes the label,
 * then calls DebugLevelRefresh.Perform.
 */
using CoinRush.Data;
using CoinRush.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    public class DebugLevelSelection : MonoBehaviour
    {
        public InputField LevelInput;

        public Text CurrentLevelDisplay;

        public void OnEnable()
        {
            RefreshText();
        }

        public void SetLevel()
        {
            // int.Parse throws on empty or non-numeric text.
            var level = int.Parse(LevelInput.text);
            if (level <= 1)
                level = 1;
            GamePrefs.SetCurrentLevel(level - 1);
            RefreshText();
            RunManager.Instance.GetComponent<LevelFunnelManager>().LevelList.CurrentLevel = level - 1;
            DebugLevelRefresh.Perform();
        }

        private void RefreshText()
        {
            var current_level = GamePrefs.GetCurrentLevel() + 1;
            CurrentLevelDisplay.text = string.Format("Current Level: {0}", current_level);
            LevelInput.text = current_level.ToString();
        }
    }
}
