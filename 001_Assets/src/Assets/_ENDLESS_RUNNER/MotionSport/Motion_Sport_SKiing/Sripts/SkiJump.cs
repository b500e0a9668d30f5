/*
 * Moves a skis object through a jump relative to its parent. LockHeight pins its world y to the
 * parent's current height. Launch releases the pin and applies an upward impulse under gravity.
 * Update calls Land once the skis are 2 units below the parent, which zeroes velocity, turns
 * gravity off and snaps them back to the parent's origin.
 */
using UnityEngine;

public class SkiJump : MonoBehaviour
{
    private Rigidbody m_rigidbody;
    private Transform m_transform;

    internal float JumpHeight;

    private bool isDownAttempt = false;
    private bool isUpAttempt = false;
    private float m_yPos;

    void Awake()
    {
        m_rigidbody = gameObject.GetComponent<Rigidbody>();
        m_transform = transform;
    }

    internal void LockHeight()
    {
        // The height is captured once, so the skis keep it while the parent moves until Launch
        // clears the flag.
        m_yPos = m_transform.parent.position.y;
        isDownAttempt = true;
    }

    internal void Launch()
    {
        isDownAttempt = false;
        
        m_rigidbody.AddForce(new Vector3(0f, 5f, 0f), ForceMode.Impulse);
        m_rigidbody.useGravity = true;
        isUpAttempt = true;
    }

    internal void Land()
    {

        m_rigidbody.useGravity = false;
        m_rigidbody.velocity = Vector3.zero;
        m_transform.localPosition = Vector3.zero;
        
        isUpAttempt = false;
    }

    void Update()
    {
        if (isUpAttempt)
        {
            // if the skii is lower than the ground
            if (m_transform.position.y <= m_transform.parent.position.y - 2f)
            {
                // stop the attempt
                Land();
            }
        }

        if (isDownAttempt)
        {
            //the skis are following the player 
            m_transform.position = new Vector3(m_transform.position.x, m_yPos, m_transform.position.z);
        }

    }
}
