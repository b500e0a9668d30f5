/*
 * Runs the goal-keeping mode through state callbacks. Leaving the intro starts the ball timer,
 * play enables the ball manager, and exiting play stops and disables it. The outro sets the
 * keeper's placement pose, and the result state plays the announcement. Blocked balls and junk
 * hits are forwarded to the current state. SetScore picks a medal from the thresholds and may
 * record a new best score in the profile. The outro and result calls then read that medal, so
 * SetScore has to run before them for the medal to match the score.
 */
using GameCore;
using UnityEngine;

internal class FootGameMode : MSAGameMode, IStateManager
{
	public FootBallManager ballManager;

	public FootGoalKeeperMotor goalKeeper;

	private int score;

	private int medal;

	/// <summary>
	/// Stays null until EnterMode runs, so countdown, score and result calls rely on EnterMode
	/// having run first.
	/// </summary>
	private SkiUIManager fUIManager;

	private bool newHighscoreAchived;

	/// <summary>
	/// These are the lowest scores for each medal. Medal numbers run from 1 for gold to 4 for below
	/// bronze.
	/// </summary>
	public int bronzeMedalScore = 300;

	public int silverMedalScore = 450;

	public int goldMedalScore = 600;

	internal override int ModeId
	{
		get
		{
			return 3482;
		}
	}

	internal int Score
	{
		get
		{
			return score;
		}
	}

	internal SkiUIManager UiManager
	{
		get
		{
			return fUIManager;
		}
	}

	internal override void EnterMode()
	{
		base.EnterMode();
		fUIManager = GetComponent<SkiUIManager>();
	}

	protected override void Update()
	{
		base.Update();
	}

	internal override void LeaveMode()
	{
		base.LeaveMode();
	}

	public virtual void OnIntroStateEnter()
	{
		goalKeeper.ResetKeeper();
	}

	public virtual void OnPlayStateEnter()
	{
		ballManager.enabled = true;
	}

	public virtual void OnOutroStateEnter()
	{
		ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("SFX_End");
		goalKeeper.PlayPlacementPose(medal);
	}

	public virtual void OnResultStateEnter()
	{
		PlayResultAnnouncement();
	}

	public virtual void OnPauseStateEnter()
	{
	}

	public virtual void OnIntroStateExit()
	{
		ballManager.StartBallTimer();
	}

	public virtual void OnPlayStateExit()
	{
		ballManager.StopBallToMinTimer();
		ballManager.enabled = false;
	}

	public virtual void OnOutroStateExit()
	{
	}

	public virtual void OnResultStateExit()
	{
	}

	public virtual void OnPauseStateExit()
	{
	}

	/// <summary>
	/// The cast throws if the current state is not a FootPlayState.
	/// </summary>
	internal void NotifyBallBlocked(GameObject go)
	{
		((FootPlayState)GetCurrentGameState()).addBallToPlayState(go);
	}

	internal void NotifyJunkHit(GameObject go)
	{
		((FootPlayState)GetCurrentGameState()).addJunkToPlayState(go);
	}

	/// <summary>
	/// 0 plays the go cues and 1 to 3 play their number. Any other value plays no sound but is
	/// still passed to the UI.
	/// </summary>
	internal void ShowCountdown(int a_countdown)
	{
		switch (a_countdown)
		{
		case 0:
			ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("SFX_Go");
			ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("VO_Go");
			break;
		case 1:
			ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("VO_One");
			break;
		case 2:
			ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("VO_Two");
			break;
		case 3:
			ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("VO_Three");
			break;
		}
		fUIManager.ShowCountdown(a_countdown);
	}

	internal void PlayResultAnnouncement()
	{
		ServiceLocator<GameContext>.Instance.SoundManager.PlaySound(ambientSong, true);
		// Medals 1 to 4 each schedule their matching voice method by name, two seconds later.
		switch (medal)
		{
		case 1:
			Invoke("PlayFirstVO", 2f);
			break;
		case 2:
			Invoke("PlaySecondVO", 2f);
			break;
		case 3:
			Invoke("PlayThirdVO", 2f);
			break;
		case 4:
			Invoke("PlayFourthVO", 2f);
			break;
		}
		fUIManager.UpdateResult(score, newHighscoreAchived, medal);
		StartCoroutine("DelayAndAmbient");
	}

	protected void PlayFirstVO()
	{
	}

	protected void PlaySecondVO()
	{
	}

	protected void PlayThirdVO()
	{
	}

	protected void PlayFourthVO()
	{
	}

	internal void DisplayScore(int s)
	{
		fUIManager.UpdateScore(s);
	}

	public void SetScore(int a_score)
	{
		HandleNewScore(a_score);
		score = a_score;
	}

	/// <summary>
	/// With the default thresholds, 450 is not below 450, so it earns medal 2, while 299 earns
	/// medal 4.
	/// </summary>
	private void HandleNewScore(float a_newScore)
	{
		if (a_newScore < bronzeMedalScore)
		{
			medal = 4;
		}
		else if (a_newScore < silverMedalScore)
		{
			medal = 3;
		}
		else if (a_newScore < goldMedalScore)
		{
			medal = 2;
		}
		else
		{
			medal = 1;
		}
		GameModeState state = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
		string gameName = ServiceLocator<GameContext>.Instance.Modes.GetCurrentModeName();
		ScoreEntry datas = state.byGameMode[gameName].bestScore;
		// An empty stored string counts as no best score. Otherwise the new score must be strictly
		// greater, so a tie keeps the old entry and clears newHighscoreAchived.
		if (datas.m_scoreStr.Length == 0 || float.Parse(datas.m_scoreStr) < a_newScore)
		{
			newHighscoreAchived = true;
			state.byGameMode[gameName].bestScore = new ScoreEntry(a_newScore.ToString(), medal);
			ServiceLocator<GameContext>.Instance.Profile.Save();
		}
		else
		{
			newHighscoreAchived = false;
		}
	}
}
