/*
 * A countdown game state that announces each whole-second change through the static
 * OnValueChanged, plays the tick or go sound, and returns state id 1002 once the value reaches
 * zero.
 */
using UnityEngine;

internal class SkiCountDownState : AGameState
{

    public AudioSource countdownSound;
    public AudioSource goSound;

    private float m_timeLeft = 0;
    public float countDownDuration = 2f;
    private int m_value = -1;

    public delegate void CountdownTickHandler(int NewValue);
    public static CountdownTickHandler OnValueChanged = null;

    internal override int StateId { get { return 1001; } }

    internal override void EnterState()
    {
        base.EnterState();

        pausesImmediately = true;

        if (HudManager != null)
        {
            HudManager.SetTutoHudSeen(true);
        }

        ResetCountDown();
    }

    internal override int ResolveNextState()
    {
        m_timeLeft -= Time.deltaTime;
        // Adding 1 before truncating gives the count shown: 1.4 s left reads 2, 0.4 s reads 1, and
        // anything down to -1 reads 0.
        int t = (int)(m_timeLeft + 1f);
        if (t != m_value)
        {
            m_value = t;

            if(countdownSound != null && m_value > 0)
            {
                countdownSound.Play();
            }
            else if(goSound != null && m_value == 0)
            {
                goSound.Play();
            }

            if (OnValueChanged != null)
                OnValueChanged(m_value);
        }


        if (m_value > 0)
        {
            return base.ResolveNextState();
        }
        else
        {
            return 1002;
        }
    }

    internal override void LeaveState()
    {
    }

    private void ResetCountDown()
    {
        m_timeLeft = countDownDuration;
        // -1 differs from the value computed on a normal first frame, so the opening number counts
        // as a change and is announced.
        m_value = -1;
    }
}
