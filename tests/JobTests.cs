/*
 * Plays the game's story from the main menu to the falling curtains, one test per stage, through
 * the console commands that SceneTest passes to Program.Do. Each test gets a freshly loaded scene
 * and checks both object state and the text written to the console, where "Name: State" lines come
 * from the stub Animator and "Name plays Clip" lines from the stub AudioSource. Later stages are
 * reached through the ToStageOne, ToCannon, ToStageTwo and ToTickling helpers, so a change to an
 * early stage can also fail the tests of every later one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, played from the main menu as the start plays it.
/// </summary>
public class JobTests : SceneTest
{
    [Fact]
    public void StartOpensTheCurtainsAndBeginsTheStory()
    {
        Play("start");

        Assert.True(Curtains.Instance.IsOpen);
        Assert.True(GameManager.Instance.IsRunning);
        // The expected strings fix both the order of these animator and audio calls and their
        // exact wording, so renaming a state or a clip breaks this check.
        Assert.Contains("Curtains: Open\nGameManager plays Curtains\nAudioManager plays GameTheme\n", Screen);
        Assert.Contains("Buttons: Hide\nButtons hidden\n", Screen);
        Assert.Null(GameObject.Find("StartButton"));
    }

    [Fact]
    public void QuitFromTheMenuEndsTheStart()
    {
        // Standard input is read line by line, and "quit" comes first, so "start" is expected
        // never to run; Main returns 0 and the exit code is 0.
        Console.SetIn(new StringReader("quit\nstart\n"));

        Assert.Equal(0, Program.Main());
        Assert.Equal(0, Application.exitCode);
        Assert.DoesNotContain("Curtains: Open", Screen);
    }

    [Fact]
    public void TheStoryIsTypedAndGoesOnAtAClick()
    {
        // After 1.5 seconds the first line is only partly typed, so the click is expected to be
        // refused while the progress button is hidden.
        Play("start", "wait 1.5", "next");
        Assert.Contains("ProgressButton is not shown", Screen);
        Assert.StartsWith("Let me", Scene.Subtitle.text);

        // By 4 seconds in, the whole line is typed and the progress button is found again.
        Play("wait 2.5");
        Assert.Equal("Let me tell you a story of honorable seamen...", Scene.Subtitle.text);
        Assert.NotNull(GameObject.Find("ProgressButton"));

        Play("next", "wait 3");
        Assert.Contains("GameManager plays Hover", Screen);
        Assert.Equal("...sailing to find the treasures of their dreams.", Scene.Subtitle.text);
    }

    [Fact]
    public void TheFirstRepairLoadsTheCannonAndRefusesARepeatedChoice()
    {
        ToStageOne();

        // Choice 0 only prints "Losing head..." here; the checks that follow show that it does not
        // end stage one.
        Play("terminal", "choose 0");
        Assert.Contains("Losing head...", Screen);

        Play("terminal", "choose 1", "wait 3");
        Assert.True(Nessie.Instance.rotating);
        Assert.Contains("Nessie: UnloseHead", Screen);
        Assert.Equal("That looks... kinda alright? Maybe better try again...", Scene.Subtitle.text);
        Assert.Null(GameObject.Find("Window"));

        Play("terminal", "choose 0");
        Assert.True(Nessie.Instance.headlost);

        // Choosing 2 twice sinks the ship and reopens the window, and stage one still holds until
        // the right answer.
        Play("terminal", "choose 2", "terminal", "choose 2");
        Assert.Contains("Ship: Sink\nSink ship...\n", Screen);
        Assert.Contains("Window shown\nAlready logged in!\n", Screen);
        Assert.True(GameManager.Instance.First);

        // Choice 3 is the answer that ends stage one; within 0.1 seconds the terminal button is
        // gone and the cannon is there.
        Play("choose 3", "wait 0.1");
        Assert.False(GameManager.Instance.First);
        Assert.Null(GameObject.Find("TerminalButton"));
        Assert.NotNull(GameObject.Find("Cannon"));
    }

    [Fact]
    public void ThreeHitsOnNessieEndTheCannonMinigame()
    {
        ToCannon();

        // Pixel (960, 540) is the centre of the stub camera's 1920 by 1080 screen. While the
        // pointer is "over" something, a shot is expected not to fire at all.
        Play("over", "fire 960 540", "wait 1");
        Assert.Equal(3, Nessie.Instance.Health);
        Assert.DoesNotContain("Cannon plays Fire", Screen);

        // After "out" each shot is a hit, and one hit takes one point of health: 3, then 1 after
        // two hits, with the minigame still running.
        Play("out", "fire 960 540", "fire 960 540", "wait 1");
        Assert.Equal(1, Nessie.Instance.Health);
        Assert.True(GameManager.Instance.minigameOne);

        Play("fire 960 540", "wait 1");
        Assert.Contains("Nessie: Die\nExplosion shown\n", Screen);
        Assert.False(GameManager.Instance.minigameOne);
        // Assert.False on the instance expects the destroyed object to test false, as a destroyed
        // Unity object does.
        Assert.False(Nessie.Instance);

        Play("wait 5");
        Assert.Contains("Cannon: Disappear", Screen);
        Assert.False(Cannon.Instance);
    }

    [Fact]
    public void TheSecondRepairEndsWithATicklishKraken()
    {
        ToStageTwo();

        // In these tests the first number picks the target (0 windmills, 1 app, 2 kraken) and the
        // second the effect (0 rotate, 2 tickle).
        Play("choose 0 0", "terminal");
        Assert.Contains("Chose windmills", Screen);

        Play("choose 2 0");
        // Only one target rotates at a time: choosing the kraken stops the windmills.
        Assert.Contains("Chose kraken\nrotate\nWindmills: StopRotate\nKraken: Rotate\n", Screen);

        Play("terminal", "choose 2 0");
        Assert.Contains("Already logged in!", Screen);

        Play("choose 0 0");
        Assert.Contains("Chose windmills\nrotate\nWindmills: Rotate\n", Screen);
        Assert.True(GameManager.Instance.Second);

        // The kraken with tickle ends stage two, makes the kraken appear and arms tickling on the
        // tentacles.
        Play("terminal", "choose 2 2");
        Assert.False(GameManager.Instance.Second);
        Assert.Contains("Kraken: Appear\nKraken plays Appear\n", Screen);
        Assert.True(GameObject.Find("Tentacle4").GetComponent<WindTickle>().execute);
    }

    [Fact]
    public void TicklingGigglesAndThreeTicklesEndTheKraken()
    {
        ToStageTwo();
        Play("click Windmill1");
        // Before any tickle effect is chosen, clicking a windmill gives no giggle.
        Assert.DoesNotContain("Windmill1 plays Giggle", Screen);

        Play("choose 0 2", "click Windmill1", "terminal", "choose 1 2", "click TicklePlane");
        Assert.Contains("Windmill1 plays Giggle\nWindmill1: tickle\n", Screen);
        Assert.Contains("TicklePlane plays Giggle\nTicklePlane: tickle\n", Screen);

        Play("terminal", "choose 2 2");
        PlayUntil(() => GameManager.Instance.minigameTwo);
        Play("click Tentacle1", "click Tentacle2");
        // The kraken has 3 health, and each tentacle click takes one, so two clicks leave 1 and
        // the third ends the minigame.
        Assert.Equal(1, Kraken.Instance.Health);
        Assert.True(GameManager.Instance.minigameTwo);

        Play("click Tentacle3");
        Assert.False(GameManager.Instance.minigameTwo);
        Assert.Contains("Kraken: Disappear", Screen);
    }

    [Fact]
    public void TheSunGoesDownTheCurtainsCloseAndTheSceneStartsAgain()
    {
        ToTickling();
        Play("click Tentacle1", "click Tentacle2", "click Tentacle3");
        AudioManager audio = AudioManager.Instance;
        GameManager story = GameManager.Instance;

        PlayUntil(() => !Curtains.Instance.IsOpen);
        VolumeProfile profile = GameObject.Find("SunDown").GetComponent<Volume>().profile;
        // At the moment the curtains close, the sundown volume is expected near full strength:
        // vignette intensity about 0.5 and a colour filter red of about 134.
        Assert.InRange(profile.components.OfType<Vignette>().Single().intensity.value, 0.49f, 0.5f);
        Assert.InRange(profile.components.OfType<ColorAdjustments>().Single().colorFilter.value.r, 133, 135);
        Assert.Contains("Curtains: Close\nCurtains plays Curtains\n", Screen);

        Play("wait 3.1");
        // After 3.1 more seconds the scene is loaded again: the old GameManager is destroyed, a
        // new one is not running, the start button is back, and the same AudioManager plays Theme
        // after the last close.
        Assert.False(story);
        Assert.False(GameManager.Instance.IsRunning);
        Assert.NotNull(GameObject.Find("StartButton"));
        Assert.Same(audio, AudioManager.Instance);
        Assert.Contains("AudioManager plays Theme", Screen.Substring(Screen.LastIndexOf("Curtains: Close")));
    }

    [Fact]
    public void SceneryMovesWhileTheStoryRunsAndGoesAtTheDespawner()
    {
        Play("wait 3");
        // No scenery spawns before the story starts.
        Assert.Null(Scenery());

        Play("start", "wait 2.1");
        GameObject scenery = Scenery();
        float x = scenery.transform.position.x;
        Play("wait 1");
        // Scenery moves 4 units a second to the left, so x falls by 4 in one second, checked to 3
        // decimal places.
        Assert.Equal(x - 4, scenery.transform.position.x, 3);

        Play("wait 10");
        // Within 10 more seconds it reaches the despawner and is destroyed.
        Assert.False(scenery);

        PlayUntil(() => !GameManager.Instance.IsRunning);
        scenery = Scenery();
        x = scenery.transform.position.x;
        Play("wait 1");
        // Once the story has ended, newly found scenery stays where it is.
        Assert.Equal(x, scenery.transform.position.x);
    }

    /// <summary>
    /// Unity's Instantiate appends "(Clone)" to the name of the copy, so these names find spawned
    /// copies only.
    /// </summary>
    static GameObject Scenery() => GameObject.Find("Cloud(Clone)") ?? GameObject.Find("Island(Clone)");

    [Fact]
    public void TheTerminalButtonPulsesAndSpritesTakeShadows()
    {
        ToStageOne();
        Material outline = GameObject.Find("TerminalButton").GetComponent<Image>().material;
        var green = new List<float>();
        // Forty samples 0.05 seconds apart cover 2 seconds, which is expected to hold a full pulse
        // of the outline's green from near 0 to near 1.
        for (int i = 0; i < 40; i++)
        {
            Play("wait 0.05");
            green.Add(outline.GetColor("_OutlineColor").g);
        }

        Assert.InRange(green.Min(), 0, 0.1f);
        Assert.InRange(green.Max(), 0.9f, 1);
        Renderer sea = GameObject.Find("Sea").GetComponent<Renderer>();
        Assert.True(sea.receiveShadows);
        Assert.Equal(ShadowCastingMode.On, sea.shadowCastingMode);
    }
}
