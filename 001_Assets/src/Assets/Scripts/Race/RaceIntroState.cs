/*
 * Runs the pre-race intro in this order: a camera animation, then a countdown, then the race
 * start, then the hand-off to play. The elapsed time is kept in currentTotalTime and compared
 * against sums of the three delays. With the defaults 3, 5 and 1, the countdown shows after 3
 * seconds, the racers start after 8 seconds and the play state is returned after 9 seconds. On
 * leaving, the camera animation is rewound and disabled, a cooldown may be saved, and -1 is sent
 * as the countdown value.
 */
using UnityEngine;
using GameCore;

class RaceIntroState : IntroState
{
    const int STATE_PLAY = 1002;

    public GameObject cameraMover;
    public Camera cameraToDeactivate;
    public Camera cameraToActivate;
    public float cameraAnimDelay = 3.0f;
    public float startAnimDelay = 1.0f;
    public int countdownDelay = 5;

    int countDownValue;
    float currentTotalTime;
    bool isRaceStart;
    ARaceGame m_raceGame;

    internal override void EnterState()
    {
        base.EnterState();

        if (cameraMover == null || cameraToActivate == null || cameraToDeactivate == null)
        {
            enabled = false;
            Debug.LogError("Unlinked properties");
        }

        cameraToActivate.gameObject.SetActive(true);
        cameraMover.GetComponent<Animator>().enabled = true;


        // isRaceStart is true only if an earlier intro reached the race start, so the timer is
        // reset on re-entry. The first entry only fetches m_raceGame.
        if (isRaceStart)
            ResetVariables();
        else
        {
            m_raceGame = GetComponent<ARaceGame>();
        }

        m_raceGame.OnIntroStateEnter();
    }

    internal override int ResolveNextState()
    {
        currentTotalTime += Time.deltaTime;

        // This is checked first, so the frame that completes the intro returns play without
        // sending any more countdown cues.
        if (IsIntroComplete())
            return STATE_PLAY;

        if (!isRaceStart)   // Behavior while PlayState/startDelay not started
        {
            if (IsRaceStartDue())
            {
                // Start the game when Play phase begins
                m_raceGame.OnRaceStart();
                isRaceStart = true;
            }
                
        }

        // Get Countdown value a subtrack from the total count a seconds passed since it's visible
        int currentCountDown = (int)(countdownDelay - (currentTotalTime - cameraAnimDelay) + 1f);
        // The cue is sent only when the whole-number value changes, so each step fires once.
        if (IsCountdownActive() && countDownValue != currentCountDown)
        {
            countDownValue = currentCountDown;
            m_raceGame.ShowCountdownCue(countDownValue);
        }

        return StateId;
    }

    internal override void LeaveState()
    {
        base.LeaveState();

        if (cameraMover != null)
        {
            if (cameraToDeactivate != null)
            {
                // Reset camerMover position a disable it
                Animator cameraAnimator = cameraMover.GetComponent<Animator>();
                // Rewinds the current layer-0 animation to time 0 before disabling it, so the next
                // intro plays the camera move from the start.
                cameraAnimator.Play(cameraAnimator.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0f);
                cameraAnimator.enabled = false;

                cameraToDeactivate.gameObject.SetActive(false);
            }
        }

        // When the profile reports a cooldown available for the race game's name, a cooldown entry
        // using the game's Cooldown value is saved and the profile is written.
        if (ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsCooldownAvailable(m_raceGame.name))
        {
            ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().SaveCooldown(this.name, 0d, 0d, 0d, m_raceGame.Cooldown);
            ServiceLocator<GameContext>.Instance.Profile.Save();
        }
        
        // -1 has no sound in ShowCountdownCue but still reaches the UI's countdown update.
        m_raceGame.ShowCountdownCue(-1);
        m_raceGame.OnIntroStateExit();
    }

    internal bool IsIntroComplete()
    {
        return currentTotalTime > (cameraAnimDelay + countdownDelay + startAnimDelay);
    }

    internal bool IsRaceStartDue()
    {
        return currentTotalTime > (cameraAnimDelay + countdownDelay);
    }

    internal bool IsCountdownActive()
    {
        return currentTotalTime > (cameraAnimDelay);
    }

    void ResetVariables()
    {
        currentTotalTime = 0.0f;
        isRaceStart = false;
    }
}
