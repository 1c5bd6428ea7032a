/*
 * Shows a newly unlocked skin when this panel is enabled. SkinsState refreshes its unlock
 * conditions and returns a list; the last entry is shown in the button, or the button is hidden
 * when the list is null or empty. Clicking selects that skin, saves its id in PlayerPrefs, reloads
 * the player and opens the skin screen over the current one.
 */
using CoinRush.Components;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Skins;
using CoinRush.UIComponents;
using UnityEngine;

public class NewSkinUnlocked : MonoBehaviour
{
    public SkinUnlockedButton newSkinUnlocked;
    private SkinConfig unlockedSkin;

    public RunManager Run
    {
        get
        {
            return RunManager.Instance;
        }
    }

    public void OnEnable()
    {
        ShowUnlockedSkin();
    }

    private void ShowUnlockedSkin()
    {
        var skinConfigs = SkinsState.instance.RefreshUnlockConditions();
        if (skinConfigs != null && skinConfigs.Count > 0)
        {
            // Kept for the click handler. When the list is empty it is not cleared, so it keeps
            // any skin from an earlier enable.
            unlockedSkin = skinConfigs[skinConfigs.Count - 1];
            newSkinUnlocked.Show(skinConfigs[skinConfigs.Count - 1]);
        }
        else {
            newSkinUnlocked.Hide();
        }
    }
    public void NewSkinUnlockedClicked(UnityEngine.UI.Button button) {
        SkinsData.CurrentSkinId = unlockedSkin.id;
        PlayerPrefs.SetString("selected_screen",unlockedSkin.id);
        RunManager.Instance.LoadPlayer();
        LevelInterfaceManager.Instance.HandleSkinScreen(ScreenPushMode.KeepPreviousActive);
    }
}
