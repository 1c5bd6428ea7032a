/*
 * Opens the skin screen on click and keeps the previous screen active beneath it.
 */
using CoinRush.Components;
using CoinRush.Enums;
using TMPro;
using UnityEngine;

public class SkinsButton : MonoBehaviour
{
    public GameState gameState;

    public void SkinsButtonClicked()
    {
        LevelInterfaceManager.Instance.HandleSkinScreen(ScreenPushMode.KeepPreviousActive);
    }
}
