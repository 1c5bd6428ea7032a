namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// The "no connection" state: popUpActive while there is no connection, cleared once it is
    /// back. PSDKWrapper holds its ready event while popUpActive.
    /// </summary>
    public class ConnectionErrorScreen : SingletonCreate<ConnectionErrorScreen>
    {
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
        }
    }
}
