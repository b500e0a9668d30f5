using UnityEngine;

/// <summary>
/// Told when a racer crosses the finish line.
/// </summary>
interface IFinishLineCallBack
{
    /// <summary>
    /// A racer (the GameObject carrying its ARacerMotor) crossed the line.
    /// </summary>
    int NotifyFinishLineTriggered(GameObject other);
}
