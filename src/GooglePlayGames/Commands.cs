namespace GooglePlayGames
{
    using System;

    // Class/Interface(s)
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
