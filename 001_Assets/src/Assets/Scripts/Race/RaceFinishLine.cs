using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Finish-line trigger of a race: each racer crossing it is reported once to its race game, then told.
/// </summary>
class RaceFinishLine : MonoBehaviour
{
    private List<ARacerMotor> m_arrivedRacers = new List<ARacerMotor>();

    void OnTriggerEnter(Collider other)
    {
        ARacerMotor racer = other.GetComponent<ARacerMotor>();
        if (racer == null || racer.RaceGame == null || m_arrivedRacers.Contains(racer))
            return;

        m_arrivedRacers.Add(racer);
        racer.RaceGame.NotifyFinishLineTriggered(racer.gameObject);
        racer.OnFinishLineTrigger();
    }
}
