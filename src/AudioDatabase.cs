/*
 * A scene-persistent singleton that looks up Audio entries in its assigned DatabaseAsset, either
 * by name or by list index.
 */
using UnityEngine;

public class AudioDatabase : SingletonDontDestroyOnLoad<AudioDatabase>
{
    public Audio AccessAudio(string name)
    {
        // List.Find returns null when no name matches. For duplicate names, the first match wins.
        return DatabaseAsset.RegisteredAudio.Find(audio => audio.Name == name);
    }

    public Audio AccessAudio(int id)
    {
        // An index outside the list throws ArgumentOutOfRangeException instead of returning null.
        return DatabaseAsset.RegisteredAudio[id];
    }

    public AudioDatabaseAsset DatabaseAsset;
}
