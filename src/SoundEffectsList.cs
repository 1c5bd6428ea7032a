/*
 * Asset of named clips, each with its own volume. Every lookup scans the list in order, so when
 * names repeat the first entry wins. A missing name logs an error and returns null for a clip, or
 * 1 for a volume.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SoundEffectsList", menuName = "SoundEffectsList", order = 5)]
public class SoundEffectsList : ScriptableObject
{
    /// <summary>
    /// List of Sound Clips
    /// </summary>
    public List<SoundFile> soundsList;

    public AudioClip GetAudioClip(string name)
    {
        for (int i = 0; i < soundsList.Count; i++)
        {
            if (soundsList[i].soundName == name)
            {
                return soundsList[i].audioClip;
            }
        }
        
        Debug.LogError($"SoundEffectsList - Audio Effect {name} missing!!!");
        return null;
    }
    
    public AudioClip GetRandomAudioClip(string name, int randomMaxValue)
    {
        // The integer overload excludes its upper bound. With a randomMaxValue of 4 it picks 1, 2
        // or 3 and looks up, for example, CoinRoll2. A value of 1 always gives the suffix 1.
        int random = UnityEngine.Random.Range(1, randomMaxValue);
        string nameWithRandom = name + random;
        
        for (int i = 0; i < soundsList.Count; i++)
        {
            if (soundsList[i].soundName == nameWithRandom)
            {
                return soundsList[i].audioClip;
            }
        }
        
        // The error shows the base name, not the suffixed name that was searched.
        Debug.LogError($"SoundEffectsList - Audio Effect {name} missing!!!");
        return null;
    }

    public float GetVolumeValue(string name)
    {
        for (int i = 0; i < soundsList.Count; i++)
        {
            if (soundsList[i].soundName == name)
            {
                return soundsList[i].volume;
            }
        }
        
        Debug.LogError($"SoundEffectsList - Audio Effect {name} missing!!!");
        return 1f;
    }
}

[Serializable]
public class SoundFile
{
    public string soundName;
    public AudioClip audioClip;
    /// <summary>
    /// Used as the AudioSource volume by PlaySound; it defaults to full volume.
    /// </summary>
    public float volume = 1f;
}
