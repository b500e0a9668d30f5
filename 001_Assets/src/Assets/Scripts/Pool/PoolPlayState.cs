/*
 * Runs the play phase of a pool race. On entry it clears the timer, rank and finish flag, puts the
 * tracking camera back at the position it had on the first entry, copies the race game's racer
 * list and tells the game that play has begun. Each frame ResolveNextState adds the frame time and
 * shows the timer. Once the player has crossed the finish line it returns the outro state; until
 * then it re-sorts the racers by z and shows the player's rank. EnterState must run before
 * ResolveNextState, because m_raceGame is only fetched there.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameCore;

class PoolPlayState : GamePlayState, IFinishLineCallBack
{
    /// <summary>
    /// ResolveNextState returns STATE_PLAY while the player has not finished and STATE_OUTRO once
    /// they have.
    /// </summary>
    const int STATE_PLAY = 1002;
    const int STATE_OUTRO = 1004;

    public Camera cameraToActivate;
    public Camera cameraToDeactivate;
    float totalTime;
    int finishPosition;
    List<ARacerMotor> m_sortedRacersList;
    bool m_playerFinished;
    ARaceGame m_raceGame;
    Vector3 originalCameraPos = Vector3.zero;

    /// <summary>
    /// Puts the racer with the largest z first, so index 0 is the one furthest along the course.
    /// </summary>
    IComparer<ARacerMotor> comparison = new RacerPositionComparer();

    internal override void EnterState()
    {
        base.EnterState();
        pausesImmediately = true;

        if (cameraToActivate == null || cameraToDeactivate == null)
        {
            enabled = false;
            Debug.LogError("Unlinked properties");
        }

        // Vector3.zero means "not captured yet", so the camera position is recorded on the first
        // entry and reused on later entries.
        if (originalCameraPos == Vector3.zero)
            originalCameraPos = cameraToActivate.transform.position;

        ResetVariables();

        cameraToActivate.GetComponent<SkiCameraTracking>().ResetTransform();

        cameraToActivate.transform.position = originalCameraPos;
        cameraToActivate.gameObject.SetActive(true);
        m_raceGame = GetComponent<ARaceGame>();
        // The racers are copied into a new list, so sorting in UpdatePlayerRank reorders only this
        // list and leaves the game's Racers list as it was.
        m_sortedRacersList = new List<ARacerMotor>(m_raceGame.Racers);
        m_raceGame.OnPlayStateEnter();
    }

    internal override int ResolveNextState()
    {
        totalTime += Time.deltaTime;
        m_raceGame.ShowRaceTimer(totalTime);
        // After the player finishes, the ranking is no longer recalculated.
        if (m_playerFinished)
        {
            return STATE_OUTRO;
        }
        UpdatePlayerRank();
        m_raceGame.ShowRanking(finishPosition);

        return STATE_PLAY;
    }

    internal override void LeaveState()
    {
        base.LeaveState();

        if (cameraToDeactivate != null)
            cameraToDeactivate.gameObject.SetActive(false);

        m_raceGame.OnPlayStateExit();
    }

    // IFinishLineCallBack
    public int NotifyFinishLineTriggered(GameObject other)
    {
        // Only the object tagged Player sets the finish flag here; other racers crossing the line
        // are counted by the race game.
        if (other.tag.Equals("Player"))
        {
            m_playerFinished = true;
            m_raceGame.OnPlayerFinished(totalTime);
        }

        return 0;
    }

    internal void UpdatePlayerRank()
    {
        // Example: with FinishCount 2, a player sorted at index 1 gives 1+1 ≤ 2, so the rank is 3;
        // a player at index 3 gives rank 4.
        m_sortedRacersList.Sort(comparison);

        for (int i = 0; i < m_sortedRacersList.Count; i++)
        {
            if (m_sortedRacersList[i].tag.Equals("Player"))
            {
                if (i + 1 <= m_raceGame.FinishCount)
                    finishPosition = m_raceGame.FinishCount + 1;
                else
                    finishPosition = i + 1;
            }
        }
    }

    void ResetVariables()
    {
        totalTime = 0f;
        finishPosition = 0;
        m_playerFinished = false;
    }

    public void OnReplayButtonPressed()
    {
        // While a cooldown is active, the cooldown screen for PoolGameMode is loaded and the pause
        // toggle is skipped.
        if (ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsCooldownActive())
        {
            ServiceLocator<GameContext>.Instance.Modes.LoadCooldown("PoolGameMode");
            return;
        }
        HudManager.TogglePause();
    }

    public void OnQuitReplayLock()
    {
        HudManager.GetType();
    }

    class RacerPositionComparer : IComparer<ARacerMotor>
    {
        /// <summary>
        /// Example: x.z = 10 and y.z = 5 returns -1, so x sorts ahead of y.
        /// </summary>
        public int Compare(ARacerMotor x, ARacerMotor y)
        {
            if (x.transform.position.z > y.transform.position.z)
            {
                return -1;
            }
            else if (x.transform.position.z < y.transform.position.z)
            {
                return 1;
            }
            return 0;
        }
    }
}
