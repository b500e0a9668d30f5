/*
 * Base for race modes with four racers. It passes every state-machine phase (intro, play, outro,
 * result and pause, on enter and on exit) to each racer and feeds the UI manager the countdown,
 * timer, ranking and result. EnterMode must run first: it builds the racer list, gives each racer
 * a reference back to this game, records the start and podium poses and finds the UI manager, and
 * the phase methods rely on all of these. Each finish-line crossing is counted and the racer is
 * added to finishedRacers in crossing order. The crossing is then passed on to the current game
 * state if that state handles it. When the player finishes, their time and place are stored and
 * compared with the best score saved in the profile.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameCore;

abstract class ARaceGame : MSAGameMode, IFinishLineCallBack, IStateManager
{
    public GameObject podium;

    public ARacerMotor racerOne;
    public ARacerMotor racerTwo;
    public ARacerMotor racerThree;
    public ARacerMotor racerFour;

    protected int finishPlace;
    protected float finishTime;
    protected bool isNewBest;
    /// <summary>
    /// Counts finish-line crossings since the last intro. It is reset in OnIntroStateEnter, and the
    /// play state reads it through FinishCount to work out the rank.
    /// </summary>
    protected int finishCount;

    /// <summary>
    /// Both lists are filled by index in racerList order, and ResetRacersPositions and
    /// SetRacersPositionsOnPodium read them by the same index.
    /// </summary>
    protected List<Vector3> racerStartPositions = new List<Vector3>();
    protected List<Vector3> podiumPositions = new List<Vector3>();

    protected List<ARacerMotor> racerList;
    /// <summary>
    /// Holds racers in the order they crossed the line. It is recreated each time play starts, so
    /// finishers from an earlier race do not carry over.
    /// </summary>
    protected List<ARacerMotor> finishedRacers;

    /// <summary>
    /// The number of seconds the activity warning stays visible after ShowActivityWarning(true).
    /// cheatingTimer counts this down in Update.
    /// </summary>
    public float cheatTime = 3f;

    protected IRaceUIManager uiManager;

    protected Quaternion racerStartRotation;
    protected Quaternion podiumRotation;

    private float cheatingTimer;

    internal int FinishCount
    {
        get
        {
            return this.finishCount;
        }
    }

    internal List<ARacerMotor> Racers
    {
        get
        {
            return this.racerList;
        }
    }

    internal override void EnterMode()
    {
        base.EnterMode();

        SeekRacers();

        NotifyRacersGameMode();

        SaveRacerStartPosition();
        SaveRacerPodiumPosition();

        // Looks for the component on the same GameObject that implements IRaceUIManager.
        uiManager = (IRaceUIManager)GetComponent(typeof(IRaceUIManager));

        if (uiManager == null)
        {
            enabled = false;
            Debug.LogError("NO UIMANAGER FOUND IN THIS GAME OBJECT");
        }
    }

    protected override void Update()
    {
        // Example: with cheatTime 3, the timer runs down over about three seconds of frames and
        // the warning is hidden once, on the frame it drops below zero. At zero or below the timer
        // is idle.
        if (cheatingTimer > 0)
        {
            cheatingTimer -= Time.deltaTime;
            if (cheatingTimer < 0)
            {
                uiManager.EnableActivityWarning(false);
            }
        }

        base.Update();
    }

    internal override void LeaveMode()
    {
        base.LeaveMode();
    }

    //different states
    public virtual void OnRaceStart()
    {
        foreach (ARacerMotor racer in racerList)
        {
            racer.StartRace();
        }
    }

    public virtual void OnIntroStateEnter()
    {
        //turn off all the motors
        foreach (ARacerMotor racer in racerList)
        {
            racer.OnIntroEnter();
        }

        // Cancels any warning countdown still running from a previous race.
        cheatingTimer = 0f;

        ResetRacersPositions();
        finishCount = 0;
        isNewBest = false;
    }

    public virtual void OnPlayStateEnter()
    {
        //start the game
        foreach (ARacerMotor racer in racerList)
        {
            racer.OnPlayEnter();
        }

        // A fresh list for each race, filled by NotifyFinishLineTriggered.
        finishedRacers = new List<ARacerMotor>();
    }

    public virtual void OnOutroStateEnter()
    {
        ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("SFX_End");

        foreach (ARacerMotor racer in racerList)
        {
            racer.OnOutroEnter();
        }
    }

    public virtual void OnResultStateEnter()
    {
        foreach (ARacerMotor racer in racerList)
        {
            racer.OnResultEnter();
        }

        // The podium is shown here and hidden again in OnResultStateExit.
        podium.SetActive(true);

        PlayPlacementAudio();
        SetRacersPositionsOnPodium();
    }

    public virtual void OnPauseStateEnter()
    {
        foreach (ARacerMotor racer in racerList)
        {
            racer.OnPauseEnter();
        }
    }

    public virtual void OnIntroStateExit()
    {
        foreach (ARacerMotor racer in racerList)
        {
            racer.OnIntroExit();
        }
    }

    public virtual void OnPlayStateExit()
    {
        foreach (ARacerMotor racer in racerList)
        {
            racer.OnPlayExit();
        }
    }

    public virtual void OnOutroStateExit()
    {
        foreach (ARacerMotor racer in racerList)
        {
            racer.OnOutroExit();
        }
    }

    public virtual void OnResultStateExit()
    {
        foreach (ARacerMotor racer in racerList)
        {
            racer.OnResultExit();
        }
        if (podium)
            podium.SetActive(false);
    }

    public virtual void OnPauseStateExit()
    {
        foreach (ARacerMotor racer in racerList)
        {
            racer.OnPauseExit();
        }
    }

    internal void ShowCountdownCue(int parCountDown)
    {
        // Look up the countdown sounds
        switch (parCountDown)
        {
            case 0:     // GO!
                ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("SFX_Go");
                ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("VO_Go");
                break;
            case 1:     // One
                ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("VO_One");
                break;
            case 2:     // Two
                ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("VO_Two");
                break;
            case 3:     // Three
                ServiceLocator<GameContext>.Instance.SoundManager.PlayOnce("VO_Three");
                break;
        }
        uiManager.UpdateCountdown(parCountDown);
    }

    internal void ReportRaceProgress(float parRaceTime, int parPosition, bool isHighScore)
    {
    }

    internal void PlayPlacementAudio()
    {
        // After ambientSong, a placement sound is chosen by finishPlace, and Invoke calls the
        // matching voice method by name two seconds later. Places outside 1–4 get neither.
        ServiceLocator<GameContext>.Instance.SoundManager.PlaySound(ambientSong, true);
        switch (finishPlace)
        {
            case 1:     // 1st
                ServiceLocator<GameContext>.Instance.SoundManager.PlaySound("SFX_First", false, true);
                Invoke("PlayFirstVO", 2f);
                break;
            case 2:     // 2nd
                ServiceLocator<GameContext>.Instance.SoundManager.PlaySound("SFX_Second_Third", false, true);
                Invoke("PlaySecondVO", 2f);
                break;
            case 3:     // 3rd
                ServiceLocator<GameContext>.Instance.SoundManager.PlaySound("SFX_Second_Third", false, true);
                Invoke("PlayThirdVO", 2f);
                break;
            case 4:     // 4th
                ServiceLocator<GameContext>.Instance.SoundManager.PlaySound("SFX_Fourth", false, true);
                Invoke("PlayFourthVO", 2f);
                break;
        }

        uiManager.UpdateResult(finishTime, finishPlace, isNewBest);
        StartCoroutine("DelayAndAmbient");
    }

    internal void ShowRaceTimer(float parTimer)
    {
        uiManager.UpdateTimer(parTimer);
    }

    internal void ShowRanking(int parPosition)
    {
        uiManager.UpdateRanking(parPosition);
    }

    internal void ShowActivityWarning(bool enable)
    {
        // Only enabling restarts the timer. Passing false does nothing here, so the warning is
        // hidden only when the countdown in Update runs out.
        if (enable)
        {
            cheatingTimer = cheatTime;
            uiManager.EnableActivityWarning(enable);
        }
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

    internal virtual void OnPlayerFinished(float parPlayerTime)
    {
        finishTime = parPlayerTime;
        // finishCount already includes the player, because NotifyFinishLineTriggered increments it
        // before passing the crossing on. Example: two racers are already across, then the player
        // crosses, so the count is 3 and the place is 3.
        finishPlace = finishCount;
        HandleNewScore();
    }

    protected virtual void ResetRacersPositions()
    {
        for (int i = 0; i < racerList.Count; i++)
        {
            racerList[i].transform.position = racerStartPositions[i];
            racerList[i].transform.rotation = racerStartRotation;
        }
    }

    protected virtual void SetRacersPositionsOnPodium()
    {
        // Podium slot i gets the i-th racer to finish. The loop runs to racerList.Count, so it
        // expects finishedRacers to hold at least that many entries.
        for (int i = 0; i < racerList.Count; i++)
        {
            finishedRacers[i].transform.rotation = podiumRotation;
            finishedRacers[i].transform.position = podiumPositions[i];
        }
    }

    protected virtual void SeekRacers()
    {
        // The list is built only if none exists yet, so a later EnterMode, or a subclass that
        // fills racerList first, keeps the existing list.
        if (racerList == null)
        {
            racerList = new List<ARacerMotor>();
            racerList.Add(racerOne);
            racerList.Add(racerTwo);
            racerList.Add(racerThree);
            racerList.Add(racerFour);
        }
    }

    protected virtual void SaveRacerStartPosition()
    {
        foreach (ARacerMotor racer in racerList)
            racerStartPositions.Add(racer.transform.position);

        // All racers share one start rotation, taken from the first racer.
        racerStartRotation = racerList[0].transform.rotation;
    }

    protected virtual void SaveRacerPodiumPosition()
    {
        podiumRotation = podium.transform.rotation;

        // The offsets follow the podium's own up and right axes. Slot 0 sits centred 0.7 up, slot
        // 1 is 1.0 right at 0.6 up, slot 2 is 1.0 left at 0.35 up, and slot 3 is 2.25 right at
        // base height.
        Vector3 finish1 = podium.transform.position + podium.transform.up * 0.7f;
        podiumPositions.Add(finish1);

        Vector3 finish2 = podium.transform.position + podium.transform.up * 0.6f + podium.transform.right * 1.0f;
        podiumPositions.Add(finish2);

        Vector3 finish3 = podium.transform.position + podium.transform.up * 0.35f + podium.transform.right * -1.0f;
        podiumPositions.Add(finish3);

        Vector3 finish4 = podium.transform.position + podium.transform.right * 2.25f;
        podiumPositions.Add(finish4);
    }

    protected virtual void HandleNewScore()
    {
        GameModeState profile = ServiceLocator<GameContext>.Instance.Profile.GetGameModeState();
        String modeName = ServiceLocator<GameContext>.Instance.Modes.GetCurrentModeName();
        // Profile records are looked up by the name of the current mode.
        ProfileRecord racingMode = profile.byGameMode[modeName];
        ScoreEntry bestScore = racingMode.bestScore;
        // An empty string means no best is saved yet. The time is stored as text and parsed back,
        // and a lower time wins. Example: a saved "42.5" against a finish time of 40.1 records a
        // new best and saves the profile.
        if (bestScore.m_scoreStr.Equals(string.Empty) || float.Parse(bestScore.m_scoreStr) > finishTime)
        {
            isNewBest = true;
            racingMode.bestScore = new ScoreEntry(finishTime.ToString(), finishPlace);
            ServiceLocator<GameContext>.Instance.Profile.Save();
        }
        else
        {
            isNewBest = false;
        }
    }

    private void NotifyRacersGameMode()
    {
        foreach (ARacerMotor racer in racerList)
        {
            racer.RaceGame = this;
        }
    }

    public int NotifyFinishLineTriggered(GameObject other)
    {
        // The count is raised and the racer recorded before the crossing is passed on, so the
        // state and OnPlayerFinished see a count that includes this racer.
        finishCount++;

        finishedRacers.Add(other.GetComponent<ARacerMotor>());

        // A state that does not implement IFinishLineCallBack makes the cast throw
        // InvalidCastException. The exception is caught, so the crossing is still counted. The
        // forwarded call's return value is not used.
        try
        {
            ((IFinishLineCallBack)GetCurrentGameState()).NotifyFinishLineTriggered(other);
        }
        catch (InvalidCastException) { }

        return finishCount;
    }
}
