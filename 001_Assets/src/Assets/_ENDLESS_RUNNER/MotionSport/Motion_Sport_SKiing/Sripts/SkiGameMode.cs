/*
 * Runs the ski game mode. It keeps a combo multiplier clamped between 1 and maxCombo and a score
 * that never goes below zero, and pushes both to SkiUIManager. RefreshScore maps the score to a
 * rank from 1 (gold) to 4 (below bronze) and saves a strictly higher best to the profile.
 * OnResultStateEnter shows that rank and fires the matching trigger, so RefreshScore must run
 * first. Pause and resume stash and restore the vehicle's multipliers and switch its engine sound.
 */
using UnityEngine;
using GameCore;

internal class SkiGameMode : MSAGameMode, IStateManager
{
    public UIRoot UIroot;
    public CameraShaker shaker;
    float cachedSpeedMultiplier;
    float cachedTurnMultiplier;
    SkiUIManager m_uiManager;

    internal int Score
    {
        get { return m_score; }
    }

    internal SkiUIManager UiManager { get { return m_uiManager; } }

    #region variable
    public int bronzeMedalScore = 300;
    public int silverMedalScore = 450;
    public int goldMedalScore = 600;

    public int maxCombo = 5;
    public int comboPerFlag = 1;
    public int pointsPerFlag = 50;
    public int malusPerTree = 20;
    int mult = 1;
    public Vehicle playerVehicle;

    //Private variable
    int m_score = 0;//0 
    int selectedMedal = 0;
    bool isNewHighScore = false;
    #endregion



    internal override int ModeId { get { return 1; } }

    internal override void EnterMode()
    {
        base.EnterMode();

        m_uiManager = GetComponent<SkiUIManager>();
        // Seeds Unity's random generator from real time since startup times frames rendered,
        // integer-divided by 1000, so runs started at different moments get different seeds.
        Random.seed = (int)(Time.realtimeSinceStartup * Time.renderedFrameCount) / 1000;

    }

    protected override void Update()
    {
        base.Update();
    }

    internal override void LeaveMode()
    {
        base.LeaveMode();
    }

    internal void ChangeCombo(int _addedMult)
    {
        // Example with maxCombo 5: a mult of 4 plus 3 gives 7, which is clamped to 5; any result
        // below 1 is raised to 1.
        mult += _addedMult;

        if (mult > maxCombo)
        {
            mult = maxCombo;
        }
        else if (mult < 1)
        {
            mult = 1;
        }

        m_uiManager.UpdateComboLabel(mult);
    }

    internal void AddScore(int _addedScore)
    {
        // The floating text shows the multiplied amount (50 at x3 shows +150) and is shown before
        // the zero floor, so a penalty displays in full even when the score bottoms out.
        ShowFloatingScore(_addedScore * mult);

        m_score += _addedScore * mult;
        

        // Example: a score of 10 with a -20 penalty at x1 would become -10 and is floored to 0.
        if (m_score <= 0)
        {
            m_score = 0;
        }

        m_uiManager.UpdateScore(m_score);
    }

    internal void RefreshScore()
    {
        HandleNewScore();
    }

    private void HandleNewScore()
    {
        // Thresholds are tested from the bottom up: with 300/450/600, a score of 500 is not below
        // 450 but is below 600, so it gets rank 2.
        if (m_score < bronzeMedalScore)
        {
            selectedMedal = 4;
        }
        else if (m_score < silverMedalScore)
        {
            selectedMedal = 3;
        }
        else if (m_score < goldMedalScore)
        {
            selectedMedal = 2;
        }
        else
        {
            selectedMedal = 1;
        }

        GameModeState profile = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        string modeName = ServiceLocator<GameContext>.Instance.Modes.GetCurrentModeName();
        ScoreEntry currentScore = profile.byGameMode[modeName].bestScore;

        // An empty stored best counts as no record; otherwise the string is parsed as a float and
        // only a strictly higher score replaces it, so a tie leaves isNewHighScore false and skips
        // the save.
        if (currentScore.m_scoreStr.Length == 0 || float.Parse(currentScore.m_scoreStr) < m_score)
        {
            isNewHighScore = true;

            profile.byGameMode[modeName].bestScore = new ScoreEntry(m_score.ToString(), selectedMedal);

            ServiceLocator<GameContext>.Instance.Profile.Save();
        }
        else
        {
            isNewHighScore = false;
        }
    }

    public virtual void OnIntroStateEnter() { }

    public virtual void OnPlayStateEnter()
    { 
    }

    public virtual void OnOutroStateEnter()
    {
        ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("SFX_End");
    }

    public virtual void OnResultStateEnter()
    {
        ServiceLocator<GameContext>.Instance.SoundManager.StopSound(ambientSoundId, true);

        m_uiManager.UpdateResult(m_score, isNewHighScore, selectedMedal);

        // Ranks 1 to 3 have their own triggers; any other value, including the initial 0 when no
        // score was handled, falls through to Fourth.
        switch (selectedMedal)
        {
            case 1:
                playerVehicle.animator.SetTrigger("First");
                break;
            case 2:
                playerVehicle.animator.SetTrigger("Second");
                break;
            case 3:
                playerVehicle.animator.SetTrigger("Third");
                break;
            default:
                playerVehicle.animator.SetTrigger("Fourth");
                break;
        }

        StartCoroutine("DelayAndAmbient");
    }

    public virtual void OnPauseStateEnter()
    { 
    }

    public virtual void OnIntroStateExit()
    { }

    public virtual void OnPlayStateExit() { }

    public virtual void OnOutroStateExit() { }

    public virtual void OnResultStateExit() { }

    public virtual void OnPauseStateExit() { }

    /// <summary>
    /// 3, 2 and 1 play voice lines and 0 plays both go sounds; other values such as -1 play nothing
    /// but still reach ShowCountdown, which hides the sprite on -1.
    /// </summary>
    internal void AnnounceCountdown(int _val)
    {
        switch (_val)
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
        m_uiManager.ShowCountdown(_val);
    }

    private void HandleNewScore(float a_newScore)
    {
        if (a_newScore < bronzeMedalScore)
        {
            selectedMedal = 4;
        }
        else if (a_newScore < silverMedalScore)
        {
            selectedMedal = 3;
        }
        else if (a_newScore < goldMedalScore)
        {
            selectedMedal = 2;
        }
        else
        {
            selectedMedal = 1;
        }
        GameModeState profile = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        string modeName = ServiceLocator<GameContext>.Instance.Modes.GetCurrentModeName();
        ScoreEntry currentScore = profile.byGameMode[modeName].bestScore;

        if (currentScore.m_scoreStr.Length == 0 ||
            float.Parse(currentScore.m_scoreStr) < a_newScore)
        {
            isNewHighScore = true;

            // Store the information.
            profile.byGameMode[modeName].bestScore = new ScoreEntry(a_newScore.ToString(), selectedMedal);
            ServiceLocator<GameContext>.Instance.Profile.Save();
        }
        else
        {
            isNewHighScore = false;
        }
    }

    internal void ShowFloatingScore(int _addedScore)
    {
        // The point one unit above the vehicle goes to viewport space (0 to 1), then is scaled
        // into UI units. Example: viewport (0.5, 0.5) at height 720 and aspect 16/9 gives x 640
        // and y 360 + 100 = 460.
        Vector3 pos = Camera.main.WorldToViewportPoint(playerVehicle.transform.position + Vector3.up);
        Vector3 textPosition = new Vector3(pos.x * Camera.main.aspect * UIroot.manualHeight, pos.y * UIroot.manualHeight + 100, 0);
        m_uiManager.DisplayFloatingText(_addedScore, textPosition);
    }

    public override void PauseGame()
    {
        // The multipliers are cached only when not already paused, so a second PauseGame cannot
        // overwrite them with the paused values.
        if (Time.timeScale != 0)//if the game isn't paused 
        {
            playerVehicle.engineSound.StopSound();

            //store the player speed before being pause
            cachedSpeedMultiplier = playerVehicle.speedMultiplier;
            cachedTurnMultiplier = playerVehicle.turnMultiplier;
        }
        base.PauseGame();
    }

    public override void ResumeGame()
    {
        base.ResumeGame();

        // Restarts the engine sound, then restores the multipliers cached by PauseGame; if no
        // pause came first they are set to the fields' default of 0.
        playerVehicle.engineSound.StartSound();

        //restore the player speed
        playerVehicle.speedMultiplier = cachedSpeedMultiplier;
        playerVehicle.turnMultiplier = cachedTurnMultiplier;
    }
}
