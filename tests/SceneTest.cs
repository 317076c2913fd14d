using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds scene 0 afresh, as the start does, and plays the start's commands on it; what
/// comes on the screen is kept.
/// </summary>
public abstract class SceneTest
{
    readonly StringWriter screen = new StringWriter();

    protected SceneTest()
    {
        Console.SetOut(screen);
        Scene.Load();
    }

    protected string Screen => screen.ToString();

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Do(command);
        }
    }

    /// <summary>
    /// Clicks on through the story, as a player would, until the condition holds.
    /// </summary>
    protected static void PlayUntil(Func<bool> condition)
    {
        for (int i = 0; i < 200 && !condition(); i++)
        {
            Play("next", "wait 1");
        }
        Assert.True(condition());
    }

    protected static void ToStageOne()
    {
        Play("start");
        PlayUntil(() => GameManager.Instance.First);
    }

    protected static void ToCannon()
    {
        ToStageOne();
        Play("terminal", "choose 3");
        PlayUntil(() => GameManager.Instance.minigameOne);
    }

    protected static void ToStageTwo()
    {
        ToCannon();
        Play("fire 960 540", "fire 960 540", "fire 960 540");
        PlayUntil(() => GameManager.Instance.Second);
    }

    protected static void ToTickling()
    {
        ToStageTwo();
        Play("choose 2 2");
        PlayUntil(() => GameManager.Instance.minigameTwo);
    }
}
