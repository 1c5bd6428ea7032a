namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi;
    using UnityEngine.SocialPlatforms;

    // Class/Interface(s)
    public delegate void InvitationReceivedDelegate(
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}
