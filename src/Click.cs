/*
 * Plays the "Hover" sound, attaching its AudioSource to the GameManager object rather than to this
 * one.
 */
using UnityEngine;

public class Click : MonoBehaviour
{
    public void Clickz()
    {
        AudioManager.Instance.Play(GameManager.Instance, "Hover");
    }
}
