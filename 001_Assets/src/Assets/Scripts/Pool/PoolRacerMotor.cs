using UnityEngine;
using GameCore;

/// <summary>
/// A swimmer: swims forward while the race runs, the one tagged "Player" at the speed of the player's
/// Activity input, the others at their set speed; stops at the finish line.
/// </summary>
class PoolRacerMotor : ARacerMotor
{
    /// <summary>
    /// Metres per second at full speed.
    /// </summary>
    public float maxSpeed = 2f;

    /// <summary>
    /// Speed (0..1 of maxSpeed) of a swimmer that is not the player.
    /// </summary>
    public float aiSpeed = 0.7f;

    private bool m_racing;

    void Awake()
    {
        // The Animator may be on this object or on any child.
        racerAnimator = GetComponentInChildren<Animator>();
    }

    void Update()
    {
        if (!m_racing)
            return;

        // The player's Activity value is clamped to 0..1 before ApplySpeed, as is every other
        // value it gets here.
        if (tag.Equals("Player"))
            ApplySpeed(Mathf.Clamp01(ServiceLocator<GameContext>.Instance.Input.GetAction(ServiceLocator<GameContext>.Instance.Input.ActivePlayer, EInputAction.Activity).GetValue()));
        else
            ApplySpeed(aiSpeed);

        // Example: speedFactor 0.5 and maxSpeed 2 move the swimmer 1 metre a second along its
        // facing.
        transform.position += transform.forward * (speedFactor * maxSpeed * Time.deltaTime);
    }

    public override void OnFinishLineTrigger()
    {
        StopRace();
        ApplySpeed(0f);
        // Locked after the zero is set. PrepareRace and OnResultEnter unlock it before setting a
        // new speed.
        isSpeedLocked = true;
    }

    /// <summary>
    /// Back at the start: still, free to take a speed.
    /// </summary>
    internal override void PrepareRace()
    {
        m_racing = false;
        isSpeedLocked = false;
        ApplySpeed(0f);
    }

    /// <summary>
    /// The start signal: swim.
    /// </summary>
    internal override void StartRace()
    {
        m_racing = true;
    }

    internal override void StopRace()
    {
        m_racing = false;
    }

    internal override void OnIntroEnter()
    {
        PrepareRace();
    }

    /// <summary>
    /// On the podium: still, the animation at its normal speed.
    /// </summary>
    internal override void OnResultEnter()
    {
        StopRace();
        // Unlocked before ApplySpeed, as the finish line left it locked. m_racing stays false, so
        // Update never moves the swimmer here.
        isSpeedLocked = false;
        ApplySpeed(1f);
    }

    internal override void OnPlayEnter() { }
    internal override void OnOutroEnter() { }
    internal override void OnPauseEnter() { }
    internal override void OnIntroExit() { }
    internal override void OnPlayExit() { }
    internal override void OnOutroExit() { }
    internal override void OnResultExit() { }
    internal override void OnPauseExit() { }
}
