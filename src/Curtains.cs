/*
 * A singleton that opens and closes the stage curtains with animator triggers, and IsOpen makes
 * repeated Open or Close calls do nothing. Opening plays its sound through AudioManager and
 * switches the atmosphere track. Closing plays a clip on its own AudioSource.
 */
using UnityEngine;

public class Curtains : Singleton.Singleton<Curtains>
{
    [SerializeField] Animator animator;
    [SerializeField] AudioSource source;
    [SerializeField] AudioClip curtainSound;

    public bool IsOpen = false;
    
    public void Open()
    {
        if (!IsOpen)
        {           
            IsOpen = true;
            animator.SetTrigger("Open");
            AudioManager.Instance.Play(GameManager.Instance,"Curtains");
            // Crossfades the looping atmosphere to "GameTheme" at the default volume.
            AudioManager.Instance.PlayAtmosphere("GameTheme");
        }
    }

    public void Close()
    {
        if (IsOpen)
        {
            IsOpen = false;
            animator.SetTrigger("Close");
            source.clip = curtainSound;
            source.Play();
        }
    }
}
