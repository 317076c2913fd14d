/*
 * A singleton for the Kraken stage. EnableWindrad and DisableWindrad switch the Windrad through
 * the milling flag, so repeated calls do nothing. Hurt counts Health down, and at 0 it triggers
 * the Kraken's disappear animation and ends the second minigame.
 */
using UnityEngine;

public class Kraken : Singleton.Singleton<Kraken>
{
    public Animator kraken;

    [SerializeField] Animator windradAnimator;
    public GameObject Windrad;
    public int Health = 3;

    public bool milling;

    public void EnableWindrad()
    {
        if(milling)
        {
            return;
        }

        milling = true;
        Windrad.SetActive(true);
    }

    public void DisableWindrad()
    {
        if(!milling)
        {
            return;
        }

        milling = false;
        windradAnimator.SetTrigger("Disappear");
    }

    public void Hurt()
    {
        Health--;
        print("HURT");
        // With Health 3, the third Hurt ends the minigame. Later calls push Health below 0 and
        // repeat the trigger and the flag.
        if (Health <= 0)
        {
            kraken.SetTrigger("Disappear");
            GameManager.Instance.minigameTwo = false;
        }
    }
}
