using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pool race: four swimmers race to the finish line; the player's time and place make the result.
/// </summary>
class PoolGameMode : ARaceGame
{
    internal override int ModeId
    {
        get { return 3481; }
    }

    /// <summary>
    /// The swimmers still in the water when the result comes are placed by how far they swam.
    /// </summary>
    public override void OnResultStateEnter()
    {
        List<ARacerMotor> swimming = racerList.FindAll(racer => !finishedRacers.Contains(racer));
        swimming.Sort((x, y) => y.transform.position.z.CompareTo(x.transform.position.z));
        foreach (ARacerMotor racer in swimming)
            NotifyFinishLineTriggered(racer.gameObject);

        base.OnResultStateEnter();
    }
}
