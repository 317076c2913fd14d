/*
 * On a mouse click on this object, plays the "Giggle" sound from it through AudioManager and
 * starts the "tickle" animator state.
 */
using UnityEngine;

public class AppTickle : MonoBehaviour
{
    [SerializeField] AudioSource tickle;
    [SerializeField] Animator tickanim;

    public void OnMouseDown()
    {
        print("enter");
        AudioManager.Instance.Play(this,"Giggle");
        tickanim.Play("tickle");
            

    }
}
