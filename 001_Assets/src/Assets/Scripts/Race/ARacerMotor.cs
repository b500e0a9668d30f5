/*
 * Base for a single racer. It holds the racer's Animator, its current speed factor and a reference
 * back to the ARaceGame, and declares the enter and exit hooks that the game calls on every racer
 * for each phase. ApplySpeed copies a requested speed to both the factor and the animator unless
 * the speed is locked.
 */
using UnityEngine;

abstract class ARacerMotor : MonoBehaviour
{
    /// <summary>
    /// This class never assigns racerAnimator. ApplySpeed writes to it, so a subclass must set it
    /// first.
    /// </summary>
    protected Animator racerAnimator;

    protected float speedFactor = 0;

    /// <summary>
    /// While this is true, ApplySpeed ignores requests, so both speedFactor and the animator speed
    /// stay at their last values.
    /// </summary>
    protected bool isSpeedLocked = false;

    protected IRaceController raceController;

    protected ARaceGame raceGame;

    public abstract void OnFinishLineTrigger();

    public Animator animator
    {
        get
        {
            return this.racerAnimator;
        }
    }

    internal abstract void PrepareRace();
    internal abstract void StopRace();
    internal abstract void StartRace();
    internal abstract void OnIntroEnter();
    internal abstract void OnPlayEnter();
    internal abstract void OnOutroEnter();
    internal abstract void OnResultEnter();
    internal abstract void OnPauseEnter();
    internal abstract void OnIntroExit();
    internal abstract void OnPlayExit();
    internal abstract void OnOutroExit();
    internal abstract void OnResultExit();
    internal abstract void OnPauseExit();

    /// <summary>
    /// Set by ARaceGame during EnterMode.
    /// </summary>
    internal ARaceGame RaceGame
    {
        set
        {
            this.raceGame = value;
        }
        get
        {
            return this.raceGame;
        }
    }

    internal float speed
    {
        get
        {
            return this.speedFactor;
        }
    }

    internal virtual void ApplySpeed(float parAnimSpeed)
    {
        if (!this.isSpeedLocked)
        {
            speedFactor = parAnimSpeed;
            racerAnimator.speed = speedFactor;
        }
    }
}
