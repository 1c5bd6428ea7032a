using CoinRush.Components;
using UnityEngine;

/// <summary>
/// The quit prompt the back key opens on the start menu: confirm leaves the app through the
/// channel's exit, cancel closes the prompt.
/// </summary>
public class QuitHud : MonoBehaviour
{
    public void ConfirmClicked()
    {
        CalralorSDKManager.instance.OnExit();
        Application.Quit();
    }

    public void CancelClicked()
    {
        LevelInterfaceManager.Instance.PopScreen();
    }
}
