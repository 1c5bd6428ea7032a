using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// The "no connection" popup: shown while there is no connection and gone once it is back.
    /// PSDKWrapper holds its ready event while popUpActive.
    /// </summary>
    public class ConnectionErrorScreen : SingletonCreate<ConnectionErrorScreen>
    {
        /// <summary>
        /// Optional: a screen made on demand by SingletonCreate has none.
        /// </summary>
        public GameObject popUp;

        public bool popUpActive;

        private void OnEnable()
        {
            Refresh();
        }

        private void Update()
        {
            Refresh();
        }

        private void Refresh()
        {
            popUpActive = !SingletonCreate<NetworkCheck>.Instance.HasInternetConnection();
            if (popUp != null)
                popUp.SetActive(popUpActive);
        }
    }
}
