/*
 * Makes this object follow the transform tagged Player every frame. The x position eases toward
 * the player plus CAMERA_OFFSET, while y and z snap to it straight away. The rotation eases toward
 * a pitch-only look at a point above the player, plus a clamped roll driven by the sideways gap.
 * ResetTransform puts back the local pose saved in Awake.
 */
using UnityEngine;
class SkiCameraTracking : MonoBehaviour {

    public float cameraSpeed = 5f;
    public float rotationSpeed = 5f;
    public float rotationStrength = 80f;
    public float maxRotation = 30f;
    public Vector3 CAMERA_OFFSET = new Vector3(0f,1.5f,1.5f);
    public Vector3 TARGET_OFFSET = new Vector3(0f, 1f, 0f);


    private Transform player;
    private Vector3 m_initialPos;
    private Quaternion m_initialRot;
     
    void Awake()
    {
        m_initialPos = transform.localPosition;
        m_initialRot = transform.localRotation;
    }

    // Use this for initialization
    void Start()
    {
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        player = playerObj ? playerObj.transform : null;
        if (!player)
        {
            Debug.LogError("No transform tagged player found.");
            enabled = false;
        }
    }

    void Update()
    {
        if (player)
        {
            //Cameras position
            Vector3 pos = player.position + CAMERA_OFFSET;
            // Only x is smoothed: with cameraSpeed 5 at 60 fps the factor is about 0.083, so each
            // frame closes roughly 8% of the sideways gap.
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, pos.x, cameraSpeed * Time.deltaTime), pos.y, pos.z);

            //Cameras rotation
            Vector3 worldTargetPosition = player.position + TARGET_OFFSET - transform.position;
            // Zeroing x keeps the look direction in the y-z plane, so the camera never yaws; the
            // check below skips LookRotation when the direction is zero.
            worldTargetPosition.x = 0;
            if (worldTargetPosition != Vector3.zero)
            {
                    Quaternion rotation = Quaternion.LookRotation(worldTargetPosition);


                    // Example: the player 0.5 to the right of the camera gives 0.5 * -80 = -40
                    // degrees of roll, which the clamp cuts to -30.
                    float hAngle = (player.position.x - transform.position.x) * -rotationStrength;

                    if (hAngle > maxRotation)
                        hAngle = maxRotation;
                    else if(hAngle < -maxRotation)
                        hAngle = -maxRotation;

                            rotation *= Quaternion.Euler(new Vector3(0f, 0f, hAngle));

                    transform.rotation = Quaternion.Lerp( transform.rotation, rotation, rotationSpeed * Time.deltaTime);
            }   
        }
    }

    internal void ResetTransform()
    {
        transform.localPosition = m_initialPos;
        transform.localRotation = m_initialRot;
    }
}
