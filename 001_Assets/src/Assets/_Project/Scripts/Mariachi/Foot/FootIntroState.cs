/*
 * Runs the foot game's countdown: each frame ResolveNextState advances the timer and shows each
 * new countdown value once, then hands over to play after countdownDelay + 1 seconds.
 */
using UnityEngine;

/// <summary>
/// The foot intro (1001): the keeper is reset, the countdown 3, 2, 1, GO is announced, then the play.
/// </summary>
internal class FootIntroState : IntroState
{
	private const int STATE_PLAY = 1002;

	public int countdownDelay = 3;

	private float m_timer;

	private int m_countdown;

	private FootGameMode m_gameMode;

	internal override void EnterState()
	{
		base.EnterState();
		m_timer = 0f;
		// -1 matches no countdown value, so the first frame always shows one.
		m_countdown = -1;

		m_gameMode = GetComponent<FootGameMode>();
		m_gameMode.OnIntroStateEnter();
	}

	internal override int ResolveNextState()
	{
		m_timer += Time.deltaTime;
		if (m_timer > countdownDelay + 1f)
		{
			return OutState ? OutState.StateId : STATE_PLAY;
		}

		// With countdownDelay 3, timer 0.5 gives 3, timer 3.2 gives 0.
		int countdown = Mathf.Max(0, (int)(countdownDelay - m_timer + 1f));
		if (countdown != m_countdown)
		{
			m_countdown = countdown;
			m_gameMode.ShowCountdown(m_countdown);
		}
		return StateId;
	}

	internal override void LeaveState()
	{
		base.LeaveState();
		// -1 clears the countdown display.
		m_gameMode.ShowCountdown(-1);
		m_gameMode.OnIntroStateExit();
	}
}
