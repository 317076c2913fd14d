using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adds a menu item for creating the list of audio entries as a project asset.
/// </summary>
[CreateAssetMenu(fileName = "AudioDatabase", menuName = "ProjectParanoid/Audio Database Asset")]
public class AudioDatabaseAsset : ScriptableObject
{
    /// <summary>
    /// The registered audio in ProjectParanoid.
    /// </summary>
    public List<Audio> RegisteredAudio;
}
