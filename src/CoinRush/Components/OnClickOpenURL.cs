using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components
{
    /// <summary>
    /// When the component is clicked, load the set URL in a new browser.
    /// </summary>
    public class OnClickOpenURL : MonoBehaviour 
    {
        /// <summary>
        /// Address.
        /// </summary>
        public string Address;

        /// <summary>
        /// Awake, add delegate.
        /// </summary>
        public void Awake()
        {
            // Requires a Button on the same GameObject; without one GetComponent returns null and
            // this line throws.
            GetComponent<Button>().onClick.AddListener(OpenBrowser);
        }

        /// <summary>
        /// Opens the browser.
        /// </summary>
        void OpenBrowser()
        {
            Application.OpenURL(Address);
        }
    }
}
