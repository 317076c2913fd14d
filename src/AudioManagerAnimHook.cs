/*
 * Plays the "Appear" sound through AudioManager, which adds a new AudioSource to this object.
 */
using UnityEngine;

public class AudioManagerAnimHook : MonoBehaviour
{
    public void PlayAppear()
    {
        AudioManager.Instance.Play(this, "Appear");
    }
}
