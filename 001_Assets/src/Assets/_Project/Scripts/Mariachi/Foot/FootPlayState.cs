using UnityEngine;

/// <summary>
/// The foot play state (1002): each ball the keeper blocks scores, each junk hit costs (the score never
/// goes below 0); after its duration the score is handed to the mode and the outro follows.
/// </summary>
internal class FootPlayState : GamePlayState
{
	private const int STATE_OUTRO = 1004;

	/// <summary>
	/// Seconds of play.
	/// </summary>
	public float duration = 60f;

	public int pointsPerBall = 15;

	public int malusPerJunk = 30;

	private float m_timer;

	private int m_score;

	private FootGameMode m_gameMode;

	internal override void EnterState()
	{
		base.EnterState();
		pausesImmediately = true;
		m_timer = 0f;
		m_score = 0;

		m_gameMode = GetComponent<FootGameMode>();
		m_gameMode.StartCooldown();
		m_gameMode.DisplayScore(m_score);
		m_gameMode.OnPlayStateEnter();
	}

	internal override int ResolveNextState()
	{
		m_timer += Time.deltaTime;
		if (m_timer < duration)
		{
			return StateId;
		}

		m_gameMode.SetScore(m_score);
		return OutState ? OutState.StateId : STATE_OUTRO;
	}

	internal override void LeaveState()
	{
		base.LeaveState();
		m_gameMode.OnPlayStateExit();
	}

	internal void addBallToPlayState(GameObject go)
	{
		m_score += pointsPerBall;
		m_gameMode.DisplayScore(m_score);
	}

	internal void addJunkToPlayState(GameObject go)
	{
		m_score = Mathf.Max(0, m_score - malusPerJunk);
		m_gameMode.DisplayScore(m_score);
	}
}
