/*
 * Signature for a handler told about a received invitation and whether it should be auto-accepted.
 */
namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi;
    using UnityEngine.SocialPlatforms;

    public delegate void InvitationReceivedDelegate(
        GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}
