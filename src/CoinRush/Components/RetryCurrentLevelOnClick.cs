using CoinRush.Components;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// Button to retry the current level.
    /// </summary>
    public class RetryCurrentLevelOnClick : MonoBehaviour
    {
        /// <summary>
        /// Start component.
        /// </summary>
        public void Awake()
        {
            this.GetComponent<Button>().onClick.AddListener( HandleClick );
        }

        /// <summary>
        /// Enable button.
        /// </summary>
        public void OnEnable()
        {
            GetComponent<Button>().interactable = true;
        }

        /// <summary>
        /// Handles the click.
        /// </summary>
        private void HandleClick()
        {
            // Disabled before the retry starts so that repeated taps cannot start it twice;
            // OnEnable restores it when the button is shown again.
            GetComponent<Button>().interactable = false;
            RunManager.Instance.InitializeRetryRun();
        }
    }
}
