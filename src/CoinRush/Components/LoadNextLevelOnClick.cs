using CoinRush.Components;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// Button to load the next level.
    /// </summary>
    public class LoadNextLevelOnClick : MonoBehaviour
    {

        /// <summary>
        /// Gets the Run manager.
        /// </summary>
        /// <value>The Run.</value>
        public static RunManager Run => RunManager.Instance;

        /// <summary>
        /// Start component.
        /// </summary>
        public void Awake()
        {
            // Requires a Button on the same GameObject; without one GetComponent returns null and
            // this line throws.
            GetComponent<Button>().onClick.AddListener( HandleClick );
        }

        /// <summary>
        /// Enable button.
        /// </summary>
        public void OnEnable()
        {
            // Turned back on each time the button is shown, since a click leaves it disabled.
            GetComponent<Button>().interactable = true;
        }

        /// <summary>
        /// Handles the click.
        /// </summary>
        private void HandleClick()
        {
            LevelInterfaceManager.Instance.PopScreen();
            Debug.LogFormat ("Loading Next Level");
            // Disabling the button stops a second click from starting another level before this
            // one loads.
            GetComponent<Button>().interactable = false;

            Run.StartNextLevel();
        }
    }
}
