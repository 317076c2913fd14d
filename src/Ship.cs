/*
 * A singleton that shows the ship and plays its sink and unsink animations. The sunk flag makes
 * repeated Sink or Unsink calls do nothing.
 */
using UnityEngine;

public class Ship : Singleton.Singleton<Ship>
{
    [SerializeField] GameObject shipGameObject;
    [SerializeField] Animator shipAnmAnimator;


    /// <summary>
    /// Starts false, so Unsink does nothing until Sink has run.
    /// </summary>
    bool sunk;

    public void Activate()
    {
        shipGameObject.SetActive(true);
    }

    public void Sink()
    {
        if(sunk)
        {
            return;
        }

        sunk = true;
        shipAnmAnimator.SetTrigger("Sink");
    }

    public void Unsink()
    {
        if(!sunk)
        {
            return;
        }

        sunk = false;
        shipAnmAnimator.SetTrigger("Unsink");
    }

}
