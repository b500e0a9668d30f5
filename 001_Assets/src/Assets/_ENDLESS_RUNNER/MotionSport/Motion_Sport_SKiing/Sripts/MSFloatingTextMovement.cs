using UnityEngine;

/// <summary>
/// A floating score text: rises while it lives; its label takes positiveColor for a gain and
/// negativeColor for a loss.
/// </summary>
public class MSFloatingTextMovement : MonoBehaviour
{
    public Color positiveColor = Color.green;
    public Color negativeColor = Color.red;

    /// <summary>
    /// Rise in UI units per second.
    /// </summary>
    public float riseSpeed = 60f;

    void Update()
    {
        transform.localPosition += Vector3.up * (riseSpeed * Time.deltaTime);
    }
}
