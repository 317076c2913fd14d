using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types the story's lines into the subtitle text, one letter at a time.
/// </summary>
public class Subtitles : Singleton.Singleton<Subtitles>
{
    [SerializeField] GameObject panel;
    [SerializeField] Text text;
    [SerializeField] GameObject progressButton;

    /// <summary>
    /// Seconds between two letters when the caller gives none.
    /// </summary>
    const float DEFAULT_DELAY = 0.03f;

    /// <summary>
    /// The line still typing. A new line stops it.
    /// </summary>
    IEnumerator typing;

    /// <summary>
    /// Shows the subtitle panel, then types the line.
    /// </summary>
    public void DisplayTextFirst(string line)
    {
        panel.SetActive(true);
        DisplayText(line);
    }

    public void DisplayText(string line, float delay = DEFAULT_DELAY)
    {
        if (typing != null)
        {
            StopCoroutine(typing);
        }
        typing = Type(line, delay);
        StartCoroutine(typing);
    }

    public void EndText()
    {
        panel.SetActive(false);
    }

    public void ShowProgressButton()
    {
        progressButton.SetActive(true);
    }

    public void HideProgressButton()
    {
        progressButton.SetActive(false);
    }

    IEnumerator Type(string line, float delay)
    {
        text.text = "";
        foreach (char letter in line)
        {
            text.text += letter;
            yield return new WaitForSeconds(delay);
        }
    }
}
