/*
 * Button handlers for the pause screen that forward to the RunManager and LevelInterfaceManager
 * singletons.
 */
using CoinRush;
using CoinRush.Components;
using UnityEngine;

public class PauseHud : MonoBehaviour
{
    public GameObject settingsMenu;

    private void OnEnable()
    {
        // Restored on every enable, so the buttons respond each time the pause screen is shown.
        GetComponent<CanvasGroup>().interactable = true;
    }

    private void OnDisable()
    {
    }
    public void ResumeClicked()
    {
        Debug.Log("继续游戏");
        // The game is unpaused before the pause screen is popped.
        RunManager.Instance.PauseGame(false);
        LevelInterfaceManager.Instance.PopScreen();
    }
    public void RestartClicked()
    {
        Debug.Log("重新开始");
        // A full-screen video is requested before the run is retried.
        CalralorSDKManager.instance.ShowfullVideo();
        RunManager.Instance.RetryFromPause();
        LevelInterfaceManager.Instance.PopScreen();
    }

    public void MainMenuClicked()
    {
        Debug.Log("主菜单");
        CalralorSDKManager.instance.ShowfullVideo();
        RunManager.Instance.RetryFromPause();
        LevelInterfaceManager.Instance.PopScreen();
        RunManager.Instance.PauseGame(false);
        if (SingletonLoad<SoundManager>.Instance.sfxSource != null)
        {
            SingletonLoad<SoundManager>.Instance.sfxSource.enabled = false;
        }
    }

    public void SettingsClicked()
    {
        LevelInterfaceManager.Instance.HandleSettings();
    }
    public void CloseSkinScreen()
    {
        Debug.Log("CloseSkinScreen");
        LevelInterfaceManager.Instance.PopScreen();
    }
}
