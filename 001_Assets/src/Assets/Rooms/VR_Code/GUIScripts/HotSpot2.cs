using UnityEngine;

/// <summary>
/// A camera-motion hot spot: a rectangle of the camera preview that the tracking plug-in (MotionSkeleton)
/// watches; it is Triggering while the activity inside reaches ActivityThreshold.
/// </summary>
class HotSpot2 : MonoBehaviour
{
    public enum EHotSpotState { Available, Triggering }

    public enum EHotSpotGenre { Rumbly }

    /// <summary>
    /// Rectangle watched, in preview coordinates from 0 to 1 (x, y, width, height).
    /// </summary>
    public Rect Area = new Rect(0f, 0f, 0.2f, 0.2f);

    /// <summary>
    /// Activity from which the hot spot triggers.
    /// </summary>
    public float ActivityThreshold = 0.5f;

    internal EHotSpotGenre hotSpotGenre;

    internal EHotSpotState HotSpotStatus { get; set; }

    private int m_id = -1;
    private bool m_registered = false;

    /// <summary>
    /// Id of the hot spot in the plug-in; setting -1 removes it (it is added again at the next Update).
    /// </summary>
    internal int HotSpotID
    {
        get { return m_id; }
        set
        {
            if (m_registered && value != m_id)
            {
                MotionSkeleton.removeHotSpot(m_id);
                m_registered = false;
            }
            m_id = value;
        }
    }

    /// <summary>
    /// Adds the rectangle to the plug-in's hot spots, once it runs.
    /// </summary>
    internal void InitializeHotSpot()
    {
        if (m_registered || !MotionSkeleton.isActive())
        {
            return;
        }
        m_id = MotionSkeleton.addHotSpot(Area.x, Area.y, Area.x + Area.width, Area.y + Area.height);
        m_registered = true;
    }

    public virtual void Update()
    {
        InitializeHotSpot();
        if (m_registered)
        {
            HotSpotStatus = MotionSkeleton.testHotSpot(m_id) >= ActivityThreshold ? EHotSpotState.Triggering : EHotSpotState.Available;
        }
    }

    void OnDestroy()
    {
        HotSpotID = -1;
    }
}
