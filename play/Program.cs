/*
 * Drives the game from text commands. Main builds the scene, then hands each input line to Do
 * until input ends or an exit code is set. Do turns the first word into a simulated press,
 * dropdown choice, mouse fire, hover or click, runs the frames, and prints the subtitle only when
 * its text differs from the last one printed. Press and Choose find only objects active in the
 * hierarchy, and print a notice instead of acting when a target is missing.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: builds scene 0, then turns each command on standard input into the player's act and
/// runs the frames.
/// </summary>
public static class Program
{
    /// <summary>
    /// Last subtitle text printed. It starts empty, so an empty subtitle is never reported.
    /// </summary>
    static string subtitle = "";

    public static int Main()
    {
        Scene.Load();
        string line;
        // The check on exitCode ends the loop as soon as something sets it, even if more input
        // lines are waiting.
        while (Application.exitCode == null && (line = Console.ReadLine()) != null)
        {
            Do(line);
        }
        // When input simply runs out, no exit code was set, so the program returns 0.
        return Application.exitCode ?? 0;
    }

    /// <summary>
    /// Runs one command and one frame (wait S: S seconds of frames), then prints the subtitle's
    /// text where it changed.
    /// </summary>
    public static void Do(string command)
    {
        // Repeated spaces yield no empty words; a blank line yields no words, so FirstOrDefault
        // gives null and the default case reports it.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case "start":
                Press("StartButton", _ => MainMenuController.Instance.StartGame());
                break;
            case "quit":
                Press("QuitButton", _ => MainMenuController.Instance.Quit());
                break;
            case "next":
                Press("ProgressButton", button =>
                {
                    // The button's own click runs first, then the game manager is told of the
                    // click.
                    button.GetComponent<Click>().Clickz();
                    GameManager.Instance.SetClicked();
                });
                break;
            case "terminal":
                Press("TerminalButton", _ => TerminalManager.Instance.Toggle());
                break;
            case "choose":
                // "choose 2 2" gives the options {2, 2}; any word that is not an integer makes
                // int.Parse throw.
                Choose(words.Skip(1).Select(int.Parse).ToArray());
                break;
            case "fire":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                Input.PressButton("Fire1");
                break;
            case "over":
                Press("TerminalCorner", element => element.GetComponent<IPointerEnterHandler>().OnPointerEnter(new PointerEventData(EventSystem.current)));
                break;
            case "out":
                Press("TerminalCorner", element => element.GetComponent<IPointerExitHandler>().OnPointerExit(new PointerEventData(EventSystem.current)));
                break;
            case "click":
                Press(words[1], target => target.SendMessage("OnMouseDown"));
                break;
            case "wait":
                // Seconds become a frame count, e.g. "wait 1" at a deltaTime of 0.02 gives 50
                // frames; "wait 0" runs none.
                frames = (int)Math.Round(Number(words[1]) / Time.deltaTime);
                break;
            default:
                Console.WriteLine("Unknown command: " + command);
                break;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
        if (Scene.Subtitle.text != subtitle)
        {
            subtitle = Scene.Subtitle.text;
            Console.WriteLine("Subtitle: " + subtitle);
        }
    }

    /// <summary>
    /// The player's click on the named object, if it is shown.
    /// </summary>
    static void Press(string name, Action<GameObject> act)
    {
        GameObject target = GameObject.Find(name);
        if (target)
        {
            act(target);
        }
        else
        {
            Console.WriteLine(name + " is not shown");
        }
    }

    /// <summary>
    /// Picks the options in the shown dropdown (one option) or dropdowns (two), then runs their
    /// value-changed handler.
    /// </summary>
    static void Choose(int[] options)
    {
        // One option means the single dropdown; any other count uses the pair, reading only
        // options[0] and options[1].
        string[] names = options.Length == 1 ? new[] { "Dropdown" } : new[] { "FirstDropdown", "SecondDropdown" };
        GameObject[] dropdowns = names.Select(GameObject.Find).ToArray();
        // The bool test treats a null or destroyed object as missing, so nothing is set unless
        // every dropdown is shown.
        if (dropdowns.Any(dropdown => !dropdown))
        {
            Console.WriteLine(string.Join(" and ", names) + " not shown");
            return;
        }
        for (int i = 0; i < names.Length; i++)
        {
            dropdowns[i].GetComponent<Dropdown>().value = options[i];
        }
        // The handler runs once, after every value is set, so it sees both choices together.
        TerminalManager.Instance.EvaluateDropdownInput();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
