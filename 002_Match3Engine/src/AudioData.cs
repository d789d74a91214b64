/*
 * Named clip with a volume scale passed to PlayOneShot.
 */
using System;
using UnityEngine;

[Serializable]
public struct AudioData
{
    public string name;
    public AudioClip clip;
    public float volumeScale;

    public AudioData(AudioClip _clip)
    {
        clip = _clip;
        name = _clip.name;
        // Full volume by default.
        volumeScale = 1;
    }

}
