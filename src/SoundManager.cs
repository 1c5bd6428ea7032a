/*
 * Central audio and haptics service reached through its singleton Instance. Awake seeds default
 * preferences, loads the saved flags and caches vibration support. Later calls play named clips
 * from SoundEffectsList on three effect sources, or mute them. The sound flag is a field mirrored
 * to PlayerPrefs, while the haptics flag is read back from PlayerPrefs on every check. PlaySound,
 * PlayLoopSound and RandomizeSfx all use sfxSource, so each one cuts off whatever is playing
 * there.
 */
using System;
using CoinRush.Components;
using MoreMountains.NiceVibrations;
using UnityEngine;

public class SoundManager : SingletonLoad<SoundManager> {

    [Header("Audio Sources")]
    public AudioSource musicSource;
    public AudioSource sfxSource;
    public AudioSource additionalSfxSource;
    public AudioSource overlappingSfxSource;
    
    /// <summary>
    /// The flags are stored as the integers 1 or 0 to match PlayerPrefs, and only 1 counts as
    /// enabled.
    /// </summary>
    private int isMusicEnabled;
    private int isSoundEnabled;
    private int isHapticsEnabled;
    private int isVibrateEnabled;
    private bool isVibrationSupported;
    private AudioSource[] audioSources;
        
    public SoundEffectsList soundsList;

    [Header("Audio Pitch Range")] 
    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;

    public override void Init()
    {
    }

    public override void Awake()
    {
        Initialize();
    }

    public AudioSource GetAudioSource()
    {
        return sfxSource;
    }  
    
    private void Initialize()
    {
        base.Awake();
        
        // PlayerPrefs.GetInt without a default returns 0 for a missing key. Both flags are
        // therefore seeded to 1 first, so a fresh install starts with sound and haptics on.
        if (!PlayerPrefs.HasKey("is_sound_enabled"))
        {
            PlayerPrefs.SetInt("is_sound_enabled", 1);
        }
        
        if (!PlayerPrefs.HasKey("is_haptics_enabled"))
        {
            PlayerPrefs.SetInt("is_haptics_enabled", 1);
        }
        
        LoadInitInfo();

        isVibrationSupported = IsVibrationSupported ();
	}

    public void PlayVibration(HapticTypes hapticType)
    {
        // Both the saved preference and the support cached in Initialize must hold, or the call
        // does nothing.
        if (GetIsHapticsEnabled() && isVibrationSupported)
        {
            MMVibrationManager.Haptic(hapticType);
        }
    }
    
    public bool IsVibrationSupported () {
        bool result = false;
        // Android needs SDK level 26 or higher, and iOS must report haptics support; any other
        // platform returns false.
        if (MMVibrationManager.Android()) {
        
            if (MMVibrationManager.AndroidSDKVersion() >= 26) {
                result = true;
                Debug.Log ("Haptics supported on Android (26+).");
            }
        } else if (MMVibrationManager.iOS()) {

            if (MMVibrationManager.HapticsSupported()) {
                result = true;
                Debug.Log ("Haptics supported on iOS.");
            }
        }

        return result;
    }
    
    private void LoadInitInfo()
    {
        isMusicEnabled = TTPlayerPrefs.GetInt ("musicEnabled", 0);
        isSoundEnabled = PlayerPrefs.GetInt("is_sound_enabled");
        isHapticsEnabled = PlayerPrefs.GetInt("is_haptics_enabled");
        isVibrateEnabled = TTPlayerPrefs.GetInt ("vibrateEnabled", 0);

        // Applies a saved off state to the sources at startup. DisableSounds also writes 0 back to
        // PlayerPrefs.
        if (!GetIsSoundEnabled())
        {
            DisableSounds();
        }
    }

    public void PlaySound(string name)
    {
        // The source returned is always sfxSource, so this replaces any clip playing there, a loop
        // included.
        AudioSource audioSource = GetAudioSourceForConflictingSound(name);
        
        // Loop and volume are reset because PlayLoopSound may have left sfxSource looping at 0.8.
        audioSource.loop = false;
        audioSource.clip = soundsList.GetAudioClip(name);
        audioSource.volume = soundsList.GetVolumeValue(name);
        audioSource.Play();
    }

    public void PlayLoopSound(string name)
    {
        sfxSource.clip = soundsList.GetAudioClip(name);
        sfxSource.loop = true;
        sfxSource.volume = 0.8f;
        sfxSource.Play();
    }
    
    public void StopSound(string name)
    {
        // The name only sets the clip; whatever sfxSource is playing stops.
        sfxSource.clip = soundsList.GetAudioClip(name);
        sfxSource.loop = false;
        sfxSource.Stop();
    }
    
    public void SetSourcePitch(float value)
    {
        // The pitch stays on sfxSource for every later clip there, including pitches set by
        // RandomizeSfx, until it is set again.
        sfxSource.pitch = value;
    }
    
    private AudioSource GetAudioSourceForConflictingSound(string name)
    {
        return sfxSource;
    }
    
    public void PlayRandomSound(string name, int randomRangeMax)
    {
        additionalSfxSource.clip = soundsList.GetRandomAudioClip(name, randomRangeMax);
        additionalSfxSource.Play();
    }

    public void PlayConflictingSound(string name)
    {
        additionalSfxSource.clip = soundsList.GetAudioClip(name);
        additionalSfxSource.Play();
    }

    public void PlayOverlappingSound(string name)
    {
        overlappingSfxSource.clip = soundsList.GetAudioClip(name);
        overlappingSfxSource.Play();
    }

    public void ResumeBackgroundMusic()
    {
        // These music methods only mute musicSource and set the field; nothing is saved to
        // preferences.
        isMusicEnabled = 1;
        musicSource.mute = false;
    }

    public void StopBackgroundMusic()
    {
        isMusicEnabled = 0;
        musicSource.mute = true;
    }

    /// <summary>
    /// Mutes or unmutes all three effect sources and saves the flag, leaving musicSource as it is.
    /// </summary>
    public void EnableSounds()
    {
        isSoundEnabled = 1;
        PlayerPrefs.SetInt("is_sound_enabled", isSoundEnabled);
        
        sfxSource.mute = false;
        additionalSfxSource.mute = false;
        overlappingSfxSource.mute = false;
    }

    public void DisableSounds()
    {
        isSoundEnabled = 0;
        PlayerPrefs.SetInt("is_sound_enabled", isSoundEnabled);
        
        sfxSource.mute = true;
        additionalSfxSource.mute = true;
        overlappingSfxSource.mute = true;
    }

    public void DisableHaptics()
    {
        // Only the preference changes, because GetIsHapticsEnabled rereads it on each call.
        PlayerPrefs.SetInt("is_haptics_enabled", 0);
    }

    public void EnableHaptics()
    {
        PlayerPrefs.SetInt("is_haptics_enabled", 1);
    }

    public void EnableVibrate()
    {
        isVibrateEnabled = 1;
    }

    public void DisableVibrate()
    {
        isVibrateEnabled = 0;
    }

    public bool GetIsSoundEnabled()
    {
        return isSoundEnabled == 1;
    }

    public bool GetIsHapticsEnabled()
    {
        isHapticsEnabled = PlayerPrefs.GetInt("is_haptics_enabled");
        return isHapticsEnabled == 1;
    }

    public bool GetIsMusicEnabled()
    {
        return isMusicEnabled == 1;
    }    

    /// <summary>
    /// Returns true if device is identified as iPhoneX, false otherwise.
    /// Checks based on aspect ratio.
    /// </summary>
    /// <returns></returns>
    public bool IsiPhoneXGeneration()
    {
        // Height over width, with both bounds exclusive. A 1080 by 2340 screen gives about 2.17
        // and returns true, while 1080 by 1920 gives 1.78 and returns false.
        float aspectRatio = (float)Screen.height / (float)Screen.width;

        if (aspectRatio > 2.1 && aspectRatio < 2.2)
        {
            return true;
        }
        
        return false;
    }

    public void RandomizeSfx (params AudioClip[] clips)
    {
        // The clips array must hold at least one clip. With none, the index is 0 and clips[0]
        // throws.
        var randomIndex = UnityEngine.Random.Range(0, clips.Length);
        var randomPitch = UnityEngine.Random.Range(lowPitchRange, highPitchRange);
		
        sfxSource.pitch = randomPitch;
        sfxSource.clip = clips[randomIndex];
        sfxSource.Play();
    }

    public void PauseSoundEffects()
    {
        // Each source is null-checked so an unassigned one is skipped, and the music is paused
        // along with the effects.
        if (musicSource != null)
        {
            musicSource.Pause();
        }

        if (sfxSource != null)
        {
            sfxSource.Pause();
        }

        if (additionalSfxSource != null)
        {
            additionalSfxSource.Pause();
        }

        if (overlappingSfxSource != null)
        {
            overlappingSfxSource.Pause();
        }
    }
    
    public void UnPauseSoundEffects()
    {
        if (musicSource != null)
        {
            musicSource.UnPause();
        }

        if (sfxSource != null)
        {
            sfxSource.UnPause();
        }
        
        if (additionalSfxSource != null)
        {
            additionalSfxSource.UnPause();
        }

        if (overlappingSfxSource != null)
        {
            overlappingSfxSource.UnPause();
        }
    }
}
