/*
 * Clickable tickle target. While Enable has set execute, a mouse press plays a giggle and the
 * tickle animation. During minigame two, an object tagged Nessie also hurts the Kraken.
 */
using UnityEngine;

public class WindTickle : MonoBehaviour
{
    [SerializeField] private AudioSource tickle;
    [SerializeField] private Animator tickanim;
    public bool execute;
    public void OnMouseDown()
    {
        if(!execute) return;
        if (CompareTag("Nessie") && GameManager.Instance.minigameTwo)
        {
            Kraken.Instance.Hurt();
        }
        print("enter");
        AudioManager.Instance.Play(this, "Giggle");
        tickanim.Play("tickle");
    }

    public void Disable()
    {
        execute = false;
    }

    public void Enable()
    {
        execute = true;
    }
}
