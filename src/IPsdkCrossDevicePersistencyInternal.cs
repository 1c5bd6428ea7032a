/*
 * Declares a single parameterless notification, OnSignedInToGooglePlayServices; through it,
 * implementers receive no sign-in data.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public interface IPsdkCrossDevicePersistencyInternal
{
    void OnSignedInToGooglePlayServices();
}
