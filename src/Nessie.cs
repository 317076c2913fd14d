/*
 * A singleton for Nessie. Activate shows it, Hurt counts Health down and fires the Die trigger at
 * 0, and SelfDestruct ends the first minigame and destroys this object. LoseHead/GetHead and
 * SetRotate/UndoRotate are paired toggles guarded by headlost and rotating, so each trigger fires
 * only when that state actually changes.
 */
using UnityEngine;

public class Nessie : Singleton.Singleton<Nessie>
{
    [SerializeField] GameObject nessieGameObject;
    [SerializeField] Animator nessAnimator;

    public int Health = 3;

    public bool rotating;
    public bool headlost;

    public void Activate()
    {
        nessieGameObject.SetActive(true);
    }

    /// <summary>
    /// SelfDestructHandler.Start calls this, so starting an object with that handler is what ends
    /// minigameOne.
    /// </summary>
    public void SelfDestruct()
    {
        GameManager.Instance.minigameOne = false;
        Destroy(gameObject);
    }

    public void Hurt()
    {
        Health--;
        print("HURT");
        // Health 3 means three bullet hits. Each hit after that fires the Die trigger again.
        if (Health <= 0)
        {
            nessAnimator.SetTrigger("Die");
        }
    }

    public void LoseHead()
    {
        if(headlost)
        {
            return;
        }

        headlost = true;
        nessAnimator.SetTrigger("LoseHead");
    }

    public void GetHead()
    {
        if(!headlost)
        {
            return;
        }

        headlost = false;
        nessAnimator.SetTrigger("UnloseHead");

        Debug.Log("unlose head");
    }

    public void SetRotate()
    {
        if(rotating)
        {
            return;
        }

        rotating = true;
        nessAnimator.SetTrigger("Rotate");
    }

    public void UndoRotate()
    {
        if(!rotating)
        {
            return;
        }

        rotating = false;
        nessAnimator.SetTrigger("Unrotate");
    }
}
