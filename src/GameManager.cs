/*
 * Runs the whole story as one coroutine. StartGame sets IsRunning and starts Game, which steps
 * through subtitles, timed waits and player clicks, and calls the other singletons to show the
 * ship, Nessie, the cannon, the Windrad and the ending. IsRunning gates scrolling in Dynamic and
 * spawning in DynamicsSpawner, so the scenery stops while a monster is met. At four points Game
 * sets a flag (First, minigameOne, Second, minigameTwo) and waits until other code clears it;
 * Nessie.SelfDestruct clears minigameOne and Kraken.Hurt clears minigameTwo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton.Singleton<GameManager>
{
    /// <summary>
    /// Read every frame by Dynamic and DynamicsSpawner. True lets the scenery move and spawn, and
    /// false freezes both.
    /// </summary>
    public bool IsRunning = false;
    /// <summary>
    /// Set by SetClicked and consumed by WaitForInputClicked.
    /// </summary>
    public bool Clicked = false;

    /// <summary>
    /// Hold Game at the two repair steps until other code sets them back to false.
    /// </summary>
    public bool First = false;
    public bool Second = false;

    /// <summary>
    /// While minigameOne is true, Cannon may fire. Each of the two flags holds Game in a loop until
    /// it turns false.
    /// </summary>
    public bool minigameTwo = false;
    public bool minigameOne = false;

    [SerializeField] GameObject cannon;
    [SerializeField] GameObject oldTermContent;
    [SerializeField] GameObject newTermContent;

    /// <summary>
    /// Runs each time this component is enabled and crossfades the atmosphere to "Theme" at a
    /// quarter volume. AudioManager.Instance must already be set by its Awake, or this call throws.
    /// </summary>
    private void OnEnable()
    {
        AudioManager.Instance.PlayAtmosphere("Theme", 0.25f);
    }
    /// <summary>
    /// Called by MainMenuController.StartGame. Each call starts a separate Game coroutine.
    /// </summary>
    public void StartGame()
    {
        IsRunning = true;
        StartCoroutine(Game());
    }

    public void SetClicked()
    {
        Clicked = true;
    }


    public IEnumerator Game()
    {
        // The ship appears first, and the scenery is already moving because StartGame set
        // IsRunning.
        Ship.Instance.Activate();
        yield return new WaitForSeconds(1);
        Subtitles.Instance.DisplayTextFirst("Let me tell you a story of honorable seamen...");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("...sailing to find the treasures of their dreams.");
        yield return WaitForInputClicked();
        Subtitles.Instance.EndText();
        yield return new WaitForSeconds(5);
        Subtitles.Instance.DisplayTextFirst("They sailed beyond the sunset...");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("...nothing could have disturbed their peace.");
        // Nessie shows up while the scenery still moves. IsRunning goes false three seconds later,
        // stopping the scroll as the monster is met.
        Nessie.Instance.Activate();
        yield return new WaitForSeconds(3);
        Subtitles.Instance.DisplayText("Wait! What's that?!", 0.05f);
        IsRunning = false;
        yield return new WaitForSeconds(2);
        Subtitles.Instance.DisplayText("Oh no, it was the living nightmare! The epic NESSIE!");
        yield return new WaitForSeconds(3);
        // Nessie.headlost guards this call, so the LoseHead trigger fires only the first time.
        Nessie.Instance.LoseHead();
        yield return new WaitForSeconds(4);

        Subtitles.Instance.DisplayText("Uh... This is not epic.");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("Seems that our programmer got something wrong there...");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("Would you mind repairing the code little quick please?");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("You can access the code window in the top right corner!");
        // The terminal button appears here, and the subtitle is cleared four seconds later before
        // Game waits on First.
        TerminalManager.Instance.ShowActivateTerminalButton();

        yield return new WaitForSeconds(4);
        Subtitles.Instance.EndText();

        // Checks once per frame until other code sets First back to false.
        First = true;
        while(First)
        {
            yield return new WaitForEndOfFrame();
        }

        // Activates both the serialized cannon object and the Cannon singleton's own object.
        // Cannon fires only once minigameOne is set below.
        cannon.SetActive(true);
        Cannon.Instance.Enable();                                         

        yield return new WaitForSeconds(2);
        Subtitles.Instance.DisplayText("I think we got that! Nice!");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("Back to the story...");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("The mighty monster Nessie blocked their way to the treasure!");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("Luckiy they've got their cannon with them! Shoot, little fellows, shoot!");

        // Cannon shooting is enabled only while this flag is true. Nessie.SelfDestruct sets it
        // false, which ends the loop.
        minigameOne = true;
        while (minigameOne)
        {
            yield return new WaitForEndOfFrame();
        }

        // After the fight, the disappear trigger gets three seconds to play before the Cannon's
        // GameObject is destroyed.
        yield return new WaitForSeconds(2);
        Cannon.Instance.Disable();

        yield return new WaitForSeconds(3);
        Destroy(Cannon.Instance.gameObject);

        // The scenery resumes scrolling for the next part of the story.
        IsRunning = true;
        Subtitles.Instance.DisplayText("Ha! What a heroic fight!");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("After that exhausting fight, they carried on living normal lives.");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("...trying to take possession of the sea's treasures!");
        yield return new WaitForSeconds(7);
        Subtitles.Instance.DisplayText("So they continued to sail.");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("Through the most beautiful seas the knew.");


        yield return new WaitForSeconds(5);
        Subtitles.Instance.DisplayText("...I mean come on, it was such a nice view!");


        yield return new WaitForSeconds(1);
        // The Windrad shows up while the scenery still moves, and the scroll stops two seconds
        // later.
        Kraken.Instance.EnableWindrad();

        yield return new WaitForSeconds(2);
        IsRunning = false;
        Subtitles.Instance.DisplayText("Wait... what is this?");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("Okay. Uh. I guess the artist had not enough sleep.");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("Or it was just some kind of... misunderstanding?");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("Whatever... Could you? You know... Fix it again?");

        yield return new WaitForSeconds(1);
        // For the second repair, shows the terminal button and terminal and swaps the old terminal
        // content for the new, then waits until Second is cleared.
        TerminalManager.Instance.ShowActivateTerminalButton();
        TerminalManager.Instance.Enable();
        oldTermContent.SetActive(false);
        newTermContent.SetActive(true);

        Second = true;
        while (Second)
        {
            yield return new WaitForEndOfFrame();
        }

        TerminalManager.Instance.HideActivateTerminalButton();
        TerminalManager.Instance.Disable();

        Subtitles.Instance.DisplayText("And yet again, an strong enemy blocked their way!");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("But they found out that the mighty kraken's weak spot...");
        yield return new WaitForSeconds(4);
        Subtitles.Instance.DisplayText("...was it being ticklish!");

        // Kraken.Hurt clears this flag once its Health reaches 0.
        minigameTwo = true;
        while (minigameTwo)
        {
            yield return new WaitForEndOfFrame();
        }

        IsRunning = true;

        Subtitles.Instance.DisplayText("So they managed to tickle it away!");
        yield return new WaitForSeconds(4);

        SunDown.Instance.Execute();

        Subtitles.Instance.DisplayText("After all those adventures, the crew sat together...");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("...drank some wine and celebrated all...");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("...the thrilling time they had together.");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("This is the end of the story.");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("Probably they are still out there...");
        yield return WaitForInputClicked();
        Subtitles.Instance.DisplayText("...battling with sea... or C... #.");


        yield return new WaitForSeconds(5);
        Subtitles.Instance.DisplayText("No. The story does not end, because there was no time left.");
        yield return new WaitForSeconds(3);
        Subtitles.Instance.DisplayText("Definitely not.");
        // The curtains close, and three seconds later scene 0 is loaded. AudioManager and
        // AudioDatabase survive the load as DontDestroyOnLoad singletons.
        Curtains.Instance.Close();
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Shows the progress button after a one-second delay and returns once Clicked is true, hiding
    /// the button again. Clicked is reset at the start, so a click from before the call is dropped,
    /// but a click during that first second still counts.
    /// </summary>
    IEnumerator WaitForInputClicked()
    {
        Clicked = false;
        yield return new WaitForSeconds(1);
        Subtitles.Instance.ShowProgressButton();

        // WaitForEndOfFrame makes this a once-per-frame poll of the flag.
        while (!Clicked)
        {
            yield return new WaitForEndOfFrame();
        }
        Clicked = false;
        Subtitles.Instance.HideProgressButton();
    }
}
