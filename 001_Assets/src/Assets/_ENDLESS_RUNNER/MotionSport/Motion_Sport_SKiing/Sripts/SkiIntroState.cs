/*
 * Drives the intro before a run. On entry it shows the intro camera and starts its Animator; after
 * cameraAnimDelay it announces a countdown through SkiGameMode and starts the vehicle animation at
 * 0. Once all three delays have passed it returns 1002. On leaving it rewinds and disables the
 * Animator, hides the intro camera and clears the countdown with -1.
 */
using UnityEngine;


internal class SkiIntroState : IntroState
{
    public GameObject cameraMover;
    public Camera cameraToActivate;
    public Camera cameraToDeactivate;
    public float cameraAnimDelay = 3f;
    public float startAnimDelay = 1f;
    public int countdownDelay = 5;

    private int m_countdownNb;
    private float timer;
    private SkiGameMode gameMode;
    internal override void EnterState()
    {
        base.EnterState();

        if (!cameraMover || !cameraToActivate || !cameraToDeactivate)
        {
            enabled = false;
            Debug.LogError("Unlinked properties");
        }
        else
        {
            //enable the cameraMover animator
            cameraToActivate.gameObject.SetActive(true);
            cameraMover.GetComponent<Animator>().enabled = true;
        }

        ResetVariables();

        gameMode = GetComponent<SkiGameMode>();
        gameMode.OnIntroStateEnter();
    }

    internal override int ResolveNextState()
    {
        timer += Time.deltaTime;

        //if Time.elapsedTime is superior to the total time of the animation 
        if (IsIntroFinished())
        {
            return 1002;
        }

        // if the camera has finished to move (end of the first animation)
        if (IsCameraAnimDone())
        {
            // The value is (int)(countdownDelay + cameraAnimDelay + 1 - timer). With the defaults
            // it reads 5 just after timer 3 and 0 once timer passes 8, and the intro ends after 9,
            // which leaves startAnimDelay for the go.
            if (m_countdownNb != (int)(countdownDelay - (timer - cameraAnimDelay) + 1f))
            {
                m_countdownNb = (int)(countdownDelay - (timer - cameraAnimDelay) + 1f);

                gameMode.AnnounceCountdown(m_countdownNb);

                if (m_countdownNb == 0)
                {
                    if (gameMode)
                    {
                        gameMode.playerVehicle.StartAnimation();
                    }
                }
            }
        }


        //continue in state
        return StateId;
    }

    internal override void LeaveState()
    {
        base.LeaveState();
        
        if (cameraMover != null)
        {
            if (cameraToDeactivate != null)
            {
                //Reset animator 
                Animator cameraAnim = cameraMover.GetComponent<Animator>();
                // Replays the current animator state from normalized time 0 before disabling it,
                // so the camera mover sits on its first frame for the next intro.
                cameraAnim.Play(cameraAnim.GetCurrentAnimatorStateInfo(0).nameHash, 0, 0f);
                cameraAnim.enabled = false;

                //disable the inti camera (no need to record the animation)
                cameraToDeactivate.gameObject.SetActive(false);
            }
        }

        gameMode.AnnounceCountdown(-1);
        gameMode.OnIntroStateExit();
    }

    internal bool IsIntroFinished() { return timer > cameraAnimDelay + countdownDelay + startAnimDelay; }
    internal bool IsCameraAnimDone() { return timer > cameraAnimDelay; }

    private void ResetVariables()
    {
        timer = 0f;
    }
}
