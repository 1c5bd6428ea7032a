namespace HyperCasual.PsdkSupport
{
    /// <summary>
    /// The session-start location: not loaded yet, or loaded and waiting to be shown.
    /// </summary>
    public enum SessionStateState
    {
        NotAvailable,
        PendingView,
    }
}
