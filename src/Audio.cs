/*
 * A serializable audio database entry that holds a lookup name, a clip, and the volume
 * AudioManager uses when callers pass the default volume.
 */
using System;
using UnityEngine;

[Serializable]
public class Audio
{
    public string Name;
    public AudioClip AudioClip;
    public float Volume;
}
