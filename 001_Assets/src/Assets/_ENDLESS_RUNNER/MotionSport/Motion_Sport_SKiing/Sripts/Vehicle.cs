using UnityEngine;
using GameCore;

/// <summary>
/// The skier: once started, slides down the slope (forward) steered by the Horizontal input. Gates
/// are met through triggers: a "Flag" scores and raises the combo, a "Tree" resets the combo and takes
/// the malus, a "Jump" launches the skis, the "Finish" ends the run.
/// </summary>
internal class Vehicle : MonoBehaviour
{
    public Animator animator;
    public SkiFxManager engineSound;
    public SkiJump skis;

    /// <summary>
    /// Metres per second down the slope.
    /// </summary>
    public float speed = 12f;

    /// <summary>
    /// Metres per second sideways at full steer.
    /// </summary>
    public float turnSpeed = 8f;

    public float speedMultiplier = 1f;
    public float turnMultiplier = 1f;

    private bool m_started;
    private bool m_finished;

    internal bool IsFinished
    {
        get { return m_finished; }
    }

    /// <summary>
    /// The start signal: the skier pushes off, skiing sound and snow on (once).
    /// </summary>
    internal void StartAnimation()
    {
        if (m_started)
            return;
        m_started = true;
        animator.SetTrigger("Start");
        engineSound.enabled = true;
        engineSound.StartFX();
    }

    void Update()
    {
        if (!m_started || m_finished)
            return;

        float steer = ServiceLocator<GameContext>.Instance.Input.GetAction(ServiceLocator<GameContext>.Instance.Input.ActivePlayer, EInputAction.Horizontal).GetValue() - 0.5f;
        transform.position += new Vector3(steer * 2f * turnSpeed * turnMultiplier, 0f, speed * speedMultiplier) * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!m_started || m_finished)
            return;

        SkiGameMode gameMode = ServiceLocator<GameContext>.Instance.Modes.GetCurrentMode<SkiGameMode>();
        switch (other.tag)
        {
            case "Flag":
                gameMode.AddScore(gameMode.pointsPerFlag);
                gameMode.ChangeCombo(gameMode.comboPerFlag);
                break;
            case "Tree":
                gameMode.ChangeCombo(-gameMode.maxCombo);
                gameMode.AddScore(-gameMode.malusPerTree);
                animator.SetTrigger("Fall");
                if (gameMode.shaker)
                    gameMode.shaker.Shake();
                break;
            case "Jump":
                animator.SetTrigger("Jump");
                skis.Launch();
                break;
            case "Finish":
                m_finished = true;
                engineSound.StopFX();
                break;
        }
    }
}
