/*
 * Copies chosen parts of another object's transform onto this one each frame. Local position and
 * world Euler angles are multiplied per axis by 0/1 masks built from the toggles, and each scale
 * axis is either copied or kept. Until a target exists it searches for the Player tag, and on a
 * match it takes that object's parent so local positions share one space.
 */
using UnityEngine;

public class Skybox_attach : MonoBehaviour {

    #region
    [SerializeField]
    private GameObject m_followedObj;
    [SerializeField]
    private bool  x = true;
    [SerializeField]
    private bool y = true;
    [SerializeField]
    private bool z = true;
    [SerializeField]
    private bool X = true;
    [SerializeField]
    private bool Y = true;
    [SerializeField]
    private bool Z = true;
    [SerializeField]
    private bool scale_x = true;
    [SerializeField]
    private bool scale_y = true;
    [SerializeField]
    private bool scale_z = true;

    private Vector3 followedMask = Vector3.one;
    private Vector3 followedMask_rotation = Vector3.zero;
    #endregion

	// Update is called once per frame
	void Update ()
    {
        // The masks are rebuilt every frame, so toggles changed in the Inspector take effect at
        // once.
        followedMask = new Vector3( (x == true) ? 1:0,
                                    (y == true) ? 1:0,
                                    (z == true) ? 1:0);
        followedMask_rotation = new Vector3((X == true) ? 1 : 0,
                                            (Y == true) ? 1 : 0,
                                            (Z == true) ? 1 : 0);
        if (m_followedObj != null)
        {
            transform.localPosition = Vector3.Scale(m_followedObj.transform.localPosition, followedMask);
            // Masked rotation axes become zero rather than keeping this object's own angles: with
            // only Y on, (10, 90, 0) becomes (0, 90, 0).
            transform.eulerAngles = Vector3.Scale(m_followedObj.transform.eulerAngles, followedMask_rotation);
            transform.localScale = new Vector3((scale_x == true) ? m_followedObj.transform.localScale.x : transform.localScale.x,
                                                (scale_y == true) ? m_followedObj.transform.localScale.y : transform.localScale.y,
                                                (scale_z == true) ? m_followedObj.transform.localScale.z : transform.localScale.z);
        }
        else
        {
            GameObject gameObj = GameObject.FindWithTag("Player");
            if (gameObj != null)
            {
                m_followedObj = gameObj;
                transform.parent = gameObj.transform.parent;
            }
        }
	}
}
