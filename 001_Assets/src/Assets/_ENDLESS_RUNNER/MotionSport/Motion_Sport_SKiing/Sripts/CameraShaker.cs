using UnityEngine;

/// <summary>
/// Shakes its object (the camera rig) for a moment, then puts it back.
/// </summary>
public class CameraShaker : MonoBehaviour
{
    public float duration = 0.3f;
    public float magnitude = 0.15f;

    private float m_timeLeft;
    private Vector3 m_offset = Vector3.zero;

    internal void Shake()
    {
        m_timeLeft = duration;
    }

    void LateUpdate()
    {
        transform.localPosition -= m_offset;
        m_offset = Vector3.zero;

        if (m_timeLeft > 0f)
        {
            m_timeLeft -= Time.deltaTime;
            m_offset = new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0f);
            transform.localPosition += m_offset;
        }
    }
}
