/*
 * Extension methods that let audio code set, apply, reset and read an AudioCategory on an
 * AudioSource. GetCategory returns AudioCategory.None for any source.
 */
using UnityEngine;

public static class AudioSourceExtensions
{
    #region Public Methods

    internal static void ApplyCategory(this AudioSource source, AudioCategory category)
    {
    }

    internal static void ResetCategory(this AudioSource source)
    {
    }

    internal static void SetCategory(this AudioSource source, AudioCategory category)
    {
    }

    internal static AudioCategory GetCategory(this AudioSource source)
    {
        return AudioCategory.None;
    }

    #endregion
}
