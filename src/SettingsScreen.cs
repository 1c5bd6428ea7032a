/*
 * Keeps the settings toggles in step with SoundManager. On enable it switches a toggle off if its
 * saved setting is disabled, and hides the haptics toggle where vibration is unsupported. On each
 * click it flips the toggle's look and tells SoundManager to enable or disable that setting, which
 * saves it.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class SettingsScreen : MonoBehaviour
{
    public ToggleButton soundsButton;
    public ToggleButton hapticsButton;
    
    private void OnEnable()
    {
        if (!SoundManager.Instance.GetIsSoundEnabled() && soundsButton.isOn)
        {
            soundsButton.Toggle();
        }

        hapticsButton.gameObject.SetActive(SoundManager.Instance.IsVibrationSupported());
        if (!SoundManager.Instance.GetIsHapticsEnabled() && hapticsButton.isOn)
        {
            hapticsButton.Toggle();
        }
    }

    private void OnDisable()
    {
      
    }
    
    public void OnHapticButtonClicked()
    {
        ToggleHaptics();
    }

    public void OnSoundButtonClicked()
    {
        ToggleSounds();
    }

    private void ToggleSounds()
    {
        // The branch is chosen from the toggle's state before the flip, so the button and the
        // saved setting change together.
        if (soundsButton.isOn)
        {
            soundsButton.Toggle();
            SoundManager.Instance.DisableSounds();
        }
        else
        {
            soundsButton.Toggle();
            SoundManager.Instance.EnableSounds();
        }
    }

    private void ToggleHaptics()
    {
        if (hapticsButton.isOn)
        {
            hapticsButton.Toggle();
            SoundManager.Instance.DisableHaptics();
        }
        else
        {
            hapticsButton.Toggle();
            SoundManager.Instance.EnableHaptics();
        }
    }
}
