/*
 * Asset holding named audio entries, a rain entry and conditions, looked up by name or at random.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using UnityEngine;

[CreateAssetMenu(menuName = "AudioContainer")]
public class AudioContainer : ScriptableObject
{
    public AudioData[] audio;
    public AudioData raindAudio;
    public List<ConditionNode> condition = new List<ConditionNode>();

    public AudioClip GetClip(string name)
    {
        return GetAudioData(name).clip;
    }
    
    public AudioData GetAudioData(string name)
    {
        // No match returns a default AudioData, whose clip is null.
        return audio.FirstOrDefault(e => e.name == name);
    }
    
    public AudioClip GetRandomClip()
    {
        return GetRandomAudioData().clip;
    }
    
    public AudioData GetRandomAudioData()
    {
        // Integer Range excludes the upper bound: with 3 entries, index 0, 1 or 2.
        return audio[Random.Range(0, audio.Length)];
    }
}
