/*
 * Checks the rules that the story stages rest on, each test starting from a freshly loaded scene:
 * how TerminalManager.Send acts for each pair of event types, how AudioManager reports a missing
 * sound, cleans up a finished one-shot and fades music, and how singletons behave when a second
 * copy appears or the scene loads again. The asserted console lines fix the order and wording of
 * each effect.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The rules that the jobs rest on: the terminal's Send, the sound's errors and cleanup, the music,
/// and the singletons across a scene load.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void SendRefusesNoneAndRunsEachPairsEffects()
    {
        TerminalManager terminal = TerminalManager.Instance;

        terminal.Send(EventTypes.Windmills, EventTypes.None);
        // An event type of None is expected only to print this error and change nothing.
        Assert.EndsWith("None event type found. this should not happen\n", Screen);

        terminal.Send(EventTypes.App, EventTypes.Rotate);
        Assert.True(terminal.approtate);
        // App with Rotate sets approtate, starts the camera animation, stops the windmills and
        // keeps the kraken away.
        Assert.EndsWith("Main Camera: Start\nWindmills: StopRotate\nKraken: Disappeared\n", Screen);

        terminal.Send(EventTypes.App, EventTypes.Tickle);
        // Approtate and tickling exclude each other: choosing Tickle clears approtate.
        Assert.False(terminal.approtate);
        Assert.True(terminal.tickling);
        Assert.NotNull(GameObject.Find("TicklePlane"));

        terminal.Send(EventTypes.Windmills, EventTypes.Quit);
        Assert.False(terminal.tickling);
        Assert.EndsWith("TicklePlane hidden\nWindmills: Disappear\nKraken: Disappeared\n", Screen);
        // Quit on the windmills only removes things; only App with Quit sets the exit code, to 1.
        Assert.Null(Application.exitCode);

        terminal.Send(EventTypes.App, EventTypes.Quit);
        Assert.Equal(1, Application.exitCode);
    }

    [Fact]
    public void OneShotsPlayByNameOrIdAndReportWhatIsMissing()
    {
        AudioManager audio = AudioManager.Instance;
        GameManager sender = GameManager.Instance;

        Assert.Null(audio.PlayGetAudioSource(sender, "Thunder"));
        // An unknown name gives null and an error line, not an exception.
        Assert.EndsWith("Error: There is no Audio called \"Thunder\" in the Audio database!\n", Screen);

        var registered = AudioDatabase.Instance.DatabaseAsset.RegisteredAudio;
        registered.Find(entry => entry.Name == "Appear").AudioClip = null;
        Assert.Null(audio.PlayGetAudioSource(sender, "Appear"));
        // A registered entry that has no clip is reported separately from a missing name.
        Assert.EndsWith("Error: There is no AudioClip assigned for the Audio called \"Appear\"!\n", Screen);

        int fire = registered.FindIndex(entry => entry.Name == "Fire");
        Assert.Equal("Fire", audio.PlayGetAudioSource(sender, fire).clip.name);
        Assert.EndsWith("GameManager plays Fire\n", Screen);
        // By index, the lookup goes straight into RegisteredAudio, so an index equal to Count
        // throws as list indexing does.
        Assert.Throws<ArgumentOutOfRangeException>(() => audio.Play(sender, registered.Count));
    }

    [Fact]
    public void AOneShotGoesWithItsCallbackWhenItsClipEndsAndALoopStays()
    {
        AudioManager audio = AudioManager.Instance;
        bool ended = false;
        AudioSource shot = audio.PlayGetAudioSource(GameManager.Instance, "Hover", onEndPlaying: () => ended = true);
        AudioSource loop = audio.PlayGetAudioSource(GameManager.Instance, "Game", loop: true);

        // The Hover clip is expected to end between 0.9 and 1.1 seconds; only then does the
        // callback run, and the source is destroyed and removed from PlayingAudioSources, while
        // the looping source stays.
        Play("wait 0.9");
        Assert.False(ended);
        Assert.Contains(audio.PlayingAudioSources, playing => playing.Source == shot);

        Play("wait 0.2");
        Assert.True(ended);
        Assert.False(shot);
        Assert.DoesNotContain(audio.PlayingAudioSources, playing => playing.Source == shot);
        Assert.True(loop);
    }

    [Fact]
    public void MusicCrossFadesAndDimsInCutsceneMode()
    {
        AudioManager audio = AudioManager.Instance;
        AudioSource theme = Music(audio, "Theme");
        Assert.Equal(0.25f, theme.volume);

        // No wait is played, so the cross-fade is expected to have set both volumes at once.
        Play("start");
        AudioSource game = Music(audio, "GameTheme");

        Assert.Equal(0, theme.volume);
        Assert.Equal(1, game.volume);

        // Cutscene mode lowers only the playing music to CutsceneModeVolume, and turning it off
        // brings that music back to 1.
        audio.SetAtmosphereCutsceneMode(true);
        Assert.Equal(0, theme.volume);
        Assert.Equal(audio.CutsceneModeVolume, game.volume);

        audio.SetAtmosphereCutsceneMode(false);
        Assert.Equal(0, theme.volume);
        Assert.Equal(1, game.volume);
    }

    /// <summary>
    /// Last picks the most recently started source when one clip has been started more than once.
    /// </summary>
    static AudioSource Music(AudioManager audio, string clip) =>
        audio.PlayingAudioSources.Where(playing => playing.IsAtmospheric).Select(playing => playing.Source).Last(source => source.clip.name == clip);

    [Fact]
    public void TheFirstSingletonWinsAndOnlyTheKeptOnesOutliveASceneLoad()
    {
        AudioManager audio = AudioManager.Instance;
        GameManager story = GameManager.Instance;
        var secondAudio = new GameObject("SecondAudio");
        secondAudio.AddComponent<AudioManager>();
        var secondStory = new GameObject("SecondStory");
        secondStory.AddComponent<GameManager>();
        // Within 0.05 seconds each second copy is expected to be destroyed, and the first
        // instances stay.
        Play("wait 0.05");

        Assert.False(secondAudio);
        Assert.False(secondStory);
        Assert.Same(audio, AudioManager.Instance);
        Assert.Same(story, GameManager.Instance);

        SceneManager.LoadScene(0);
        Play("wait 0.1");

        // After the reload the AudioManager is kept, but the GameManager is replaced by the new
        // scene's one.
        Assert.Same(audio, AudioManager.Instance);
        Assert.False(story);
        Assert.True(GameManager.Instance);
    }
}
