using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lives across scene loads. It plays one-shot effects on the caller's object and cross-fades music
/// between two sources of its own.
/// </summary>
public class AudioManager : SingletonDontDestroyOnLoad<AudioManager>
{
    /// <summary>
    /// Contains all currently playing AudioSources.
    /// </summary>
    public List<PlayingAudio> PlayingAudioSources = new List<PlayingAudio>();

    /// <summary>
    /// How much the volume changes per second during a volume fade.
    /// </summary>
    public int VolumeChangePerSecond = 15;

    /// <summary>
    /// How long volume changes should take in atmospheric situations.
    /// </summary>
    public float FadeDuration = 0.1f;

    /// <summary>
    /// How loud the atmospheric music should be while in cutscene mode.
    /// </summary>
    public float CutsceneModeVolume = 0.2f;

    /// <summary>
    /// Two music sources take turns: one fades out while the other fades in.
    /// </summary>
    AudioSource[] atmosphericSources = new AudioSource[2];
    IEnumerator[] fader = new IEnumerator[2];

    public void PlayGameSound()
    {
        PlayAtmosphere("Game");

    }

    const float DEFAULT_VOLUME = 1;

    /// <summary>
    /// Index of the source that holds the current music. It alternates between 0 and 1.
    /// </summary>
    int activeSource = 0;

    /// <summary>
    /// Plays the audio with the given name at the given object's location.
    /// </summary>
    public AudioSource PlayGetAudioSource(Component sender, string name,
        bool loop = false, float volume = DEFAULT_VOLUME, bool spatial = true, Action onEndPlaying = null
        , float radius = 500)
    {
        AudioDatabase audioDb = AudioDatabase.Instance;
        Audio audio = audioDb.AccessAudio(name);

        if (audio == null)
        {
            Debug.LogError("There is no Audio called \"" + name + "\" in the Audio database!");
            return null;
        }

        if (!audio.AudioClip)
        {
            Debug.LogError("There is no AudioClip assigned for the Audio called \"" + name + "\"!");
            return null;
        }

        // Each call adds a new AudioSource to the sender. A non-looping source is destroyed once
        // its clip ends; a looping one stays on the sender.
        AudioSource source = sender.gameObject.AddComponent<AudioSource>();
        if (spatial)
        {
            source.spatialBlend = 1f;
        }
        source.clip = audio.AudioClip;
        source.maxDistance = radius;
        // Exactly 1 means "use the database volume", so 1 cannot be forced. For example, the
        // default with an entry Volume of 0.5 plays at 0.5.
        source.volume = volume == DEFAULT_VOLUME ? audio.Volume : volume;
        source.loop = loop;
        source.Play();

        // Registers the source in PlayingAudioSources and schedules its cleanup.
        StartCoroutine(AudioClipStarted(source, false, onEndPlaying));
        return source;
    }

    /// <summary>
    /// Plays the audio with the given ID at the given object's location.
    /// </summary>
    public AudioSource PlayGetAudioSource(Component sender, int id,
        bool loop = false, float volume = DEFAULT_VOLUME, bool spatial = true, Action onEndPlaying = null
        , float radius = 500)
    {
        AudioDatabase audioDb = AudioDatabase.Instance;
        Audio audio = audioDb.AccessAudio(id);

        if (audio == null)
        {
            Debug.LogError("There is no Audio with ID \"" + id + "\" in the Audio database!");
            return null;
        }

        if (!audio.AudioClip)
        {
            Debug.LogError("There is no AudioClip assigned for the Audio with ID \"" + id + "\"!");
            return null;
        }

        // Same steps as the name overload, but the entry is looked up by list index.
        AudioSource source = sender.gameObject.AddComponent<AudioSource>();
        if (spatial)
        {
            source.spatialBlend = 1f;
        }
        source.clip = audio.AudioClip;
        source.maxDistance = radius;
        source.volume = volume == DEFAULT_VOLUME ? audio.Volume : volume;
        source.loop = loop;
        source.Play();

        StartCoroutine(AudioClipStarted(source, false, onEndPlaying));
        return source;
    }

    /// <summary>
    /// Plays the audio with the given name at the given object's location.
    /// </summary>
    public void Play(Component sender, string name,
        bool loop = false, float volume = DEFAULT_VOLUME, bool spatial = true, Action onEndPlaying = null)
    {
        PlayGetAudioSource(sender, name, loop, volume, spatial, onEndPlaying);
    }

    /// <summary>
    /// Plays the audio with the given ID at the given object's location.
    /// </summary>
    public void Play(Component sender, int id,
        bool loop = false, float volume = DEFAULT_VOLUME, bool spatial = true, Action onEndPlaying = null)
    {
        PlayGetAudioSource(sender, id, loop, volume, spatial, onEndPlaying);
    }

    /// <summary>
    /// Plays an atmospheric music with the given name. Switches between two AudioSources to fade into the new song while the previous fades out.
    /// </summary>
    public void PlayAtmosphere(string name, float volume = DEFAULT_VOLUME)
    {
        AudioDatabase audioDb = AudioDatabase.Instance;
        Audio audio = audioDb.AccessAudio(name);

        // Prepaing for fading: choosing which song fades in and which one fades away
        PlayingAudio currentPlaying = null;
        PlayingAudio nextPlaying = null;

        if (audio == null)
        {
            Debug.LogError("There is no Audio called \"" + name + "\" in the Audio database!");
            return;
        }

        if (!audio.AudioClip)
        {
            Debug.LogError("There is no AudioClip assigned for the Audio called \"" + name + "\"!");
            return;
        }

        #region Setting up AudioSources

        // Both sources are created on the first call, with volume 0 and looping on.
        if (atmosphericSources[0] == null || atmosphericSources[1] == null)
        {
            atmosphericSources[0] = SetupSource();
            atmosphericSources[1] = SetupSource();
        }

        #endregion
        #region Letting the current atmospheric song fade away

        currentPlaying = new PlayingAudio(atmosphericSources[activeSource], Time.realtimeSinceStartup, true);

        // Fade out the current song only if it's not playing at 0% volume
        if (atmosphericSources[activeSource].volume > 0)
        {
            PlayingAudioSources.Add(currentPlaying);
            fader[0] = FadeAudioSource( // sets 0% as target volume for the fade effect
                atmosphericSources[activeSource],
                FadeDuration,
                0,
                () =>
                {
                    fader[0] = null;
                    PlayingAudioSources.Remove(currentPlaying);
                }
            );
            StartCoroutine(fader[0]);
        }

        #endregion
        #region Letting the next atmospheric song fade in

        // Increase the atmospheric sources counter
        int newSource = (activeSource + 1) % atmosphericSources.Length;

        atmosphericSources[newSource].clip = audio.AudioClip;
        // Starts at the volume the source already has and then ramps towards the target.
        atmosphericSources[newSource].Play();
        nextPlaying = new PlayingAudio(atmosphericSources[newSource], Time.realtimeSinceStartup, true);
        PlayingAudioSources.Add(nextPlaying);

        fader[1] = FadeAudioSource(
            atmosphericSources[newSource],
            FadeDuration,
            volume, // sets the given volume as target volume for the fade effect
            () =>
            {
                fader[1] = null;
                PlayingAudioSources.Remove(currentPlaying);
            }
        );
        StartCoroutine(fader[1]);

        #endregion

        // Update the ID of the new active (playing) AudioSource
        activeSource = newSource;
    }

    /// <summary>
    /// Sets all currently active atmosphere music's volumes to 20% or 100%.
    /// </summary>
    public void SetAtmosphereCutsceneMode(bool active)
    {
        // Call only after PlayAtmosphere has created the sources. A source faded out to 0% stays
        // silent.
        for (int i = 0; i < atmosphericSources.Length; i++)
        {
            if (atmosphericSources[i].volume > 0)
            {
                atmosphericSources[i].volume = active ? CutsceneModeVolume : DEFAULT_VOLUME;
            }
        }
    }

    /// <summary>
    /// Coroutine that tracks the started AudioClip's playing time and removes it after being done.
    /// </summary>
    IEnumerator AudioClipStarted(AudioSource source, bool isAtmospheric = false, Action onEnd = null)
    {
        PlayingAudio audio = new PlayingAudio(source, Time.realtimeSinceStartup, isAtmospheric);
        PlayingAudioSources.Add(audio);

        // Waits one clip length in scaled game time.
        yield return new WaitForSeconds(source.clip.length);

        // A source already gone with its object is cleaned up too. A looping source that is still
        // there is never cleaned up here.
        if (!source || !source.loop)
        {
            AudioClipEnded(audio, onEnd);
        }
    }

    /// <summary>
    /// Method that's called as soon as a AudioClip stops playing. Destroys the played source and removes it from the list of currently playing AudioSources.
    /// </summary>
    void AudioClipEnded(PlayingAudio playing, Action onEnd)
    {
        // Removes only the AudioSource component; the sender's GameObject stays.
        Destroy(playing.Source);

        if (!PlayingAudioSources.Remove(playing))
        {
            Debug.LogWarning(string.Format("AudioManager couldn't find AudioSource playing {0} on GameObject {1}!",
                playing.Source.clip, playing.Source.gameObject.name));
        }

        onEnd?.Invoke();
    }

    /// <summary>
    /// Fades the given AudioSource to the target volume.
    /// </summary>
    IEnumerator FadeAudioSource(AudioSource player, float duration, float targetVolume, Action onFinished)
    {
        // 15 per second over 1 s gives 15 steps of 1/15 s. The default 0.1 s gives 1 step, so the
        // loop is skipped and the target volume is set at once.
        int Steps = (int)(VolumeChangePerSecond * duration); // amount of iterations loop will execute
        float StepTime = duration / Steps; // when doing all steps (ms amount), the total duration (ms duration) should be reached
        float StepSize = (targetVolume - player.volume) / Steps; // each step will be diveded in a little size (duration / steps), the player has to travel from start to end

        for (int i = 1; i < Steps; i++)
        {
            player.volume += StepSize; // new volume = volume the player has at the moment +  one increment

            yield return new WaitForSeconds(StepTime);
        }

        // Snaps to the exact target so no rounding from the steps is left over.
        player.volume = targetVolume;
        onFinished?.Invoke();
    }

    /// <summary>
    /// Creates an AudioSource with the AudioManager standard behaviours.
    /// </summary>
    AudioSource SetupSource()
    {
        // Added to the manager's own object so the music survives scene loads.
        AudioSource source = gameObject.AddComponent<AudioSource>();

        source.playOnAwake = false;
        source.volume = 0;
        source.loop = true;

        return source;
    }
}

/// <summary>
/// One entry in PlayingAudioSources. Time is realtimeSinceStartup at the moment of creation.
/// </summary>
[Serializable]
public class PlayingAudio
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public PlayingAudio(AudioSource source, float instantiationTime, bool isAtmospheric = false)
    {
        Source = source;
        Time = instantiationTime;
        IsAtmospheric = isAtmospheric;
    }

    public AudioSource Source;
    public float Time;
    public bool IsAtmospheric;
}
