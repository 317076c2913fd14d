/*
 * Menu button handlers. Quit exits the application. StartGame opens the curtains, starts the
 * GameManager story and hides the buttons through an animator trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : Singleton.Singleton<MainMenuController>
{
    [SerializeField] Animator buttonAnimator;

    public void Quit()
    {
        Application.Quit();
    }

    public void StartGame()
    {
        Curtains.Instance.Open();
        GameManager.Instance.StartGame();
        HideButtons();
    }

    public void HideButtons()
    {
        buttonAnimator.SetTrigger("Hide");
    }
    
    public void ShowButtons()
    {
        buttonAnimator.SetTrigger("Show");
    }
}
