using System.Collections;
using UnityEngine;
using GameCore;

/// <summary>
/// Base of the MotionSport game modes: the ambient song (played from the mode's start, back after the
/// result fanfare through DelayAndAmbient) and the cooldown that locks an unbought mode once played.
/// </summary>
abstract class MSAGameMode : GameMode
{
    /// <summary>
    /// Sound name of the mode's ambient song.
    /// </summary>
    public string ambientSong;

    /// <summary>
    /// Seconds DelayAndAmbient waits before the ambient song comes back.
    /// </summary>
    public float ambientDelay = 4f;

    /// <summary>
    /// Cooldown saved for an unbought mode once played (last value of GameModeState.SaveCooldown).
    /// </summary>
    public float Cooldown = 3600f;

    /// <summary>
    /// Sound id that PlaySound returned for the ambient song, -1 if none.
    /// </summary>
    protected int ambientSoundId = -1;

    internal override void EnterMode()
    {
        base.EnterMode();
        // Looped. Its id is kept so LeaveMode and DelayAndAmbient can find the song.
        ambientSoundId = ServiceLocator<GameContext>.Instance.SoundManager.PlaySound(ambientSong, true);
    }

    internal override void LeaveMode()
    {
        base.LeaveMode();
        // Only a valid id is stopped. Resetting it to -1 makes a second LeaveMode stop nothing.
        if (ambientSoundId >= 0)
            ServiceLocator<GameContext>.Instance.SoundManager.Stop(ambientSoundId);
        ambientSoundId = -1;
    }

    /// <summary>
    /// Locks the mode for its Cooldown when the profile says it is subject to one (not bought).
    /// </summary>
    internal void StartCooldown()
    {
        GameModeState state = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        // Only modes the profile marks as subject to a cooldown are locked, and the profile is
        // saved right away.
        if (state.IsCooldownAvailable(name))
        {
            state.SaveCooldown(name, 0d, 0d, 0d, Cooldown);
            ServiceLocator<GameContext>.Instance.Profile.Save();
        }
    }

    /// <summary>
    /// Waits ambientDelay, then plays the ambient song again unless it still plays.
    /// </summary>
    protected IEnumerator DelayAndAmbient()
    {
        yield return new WaitForSeconds(ambientDelay);

        // No id, no source, or a source no longer playing starts the song again and keeps the new
        // id. A playing song is left alone.
        AudioSource source = ambientSoundId >= 0 ? ServiceLocator<GameContext>.Instance.SoundManager.GetSource(ambientSoundId) : null;
        if (source == null || !source.isPlaying)
            ambientSoundId = ServiceLocator<GameContext>.Instance.SoundManager.PlaySound(ambientSong, true);
    }
}
