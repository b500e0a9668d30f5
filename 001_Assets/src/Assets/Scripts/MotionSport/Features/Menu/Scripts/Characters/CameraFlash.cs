using UnityEngine;

/// <summary>
/// White flash over the screen when a photo is taken: plays its tween (e.g. a TweenAlpha from 1 to 0).
/// </summary>
public class CameraFlash : MonoBehaviour
{
    public UITweener flashTween;

    static CameraFlash s_instance;

    void Awake()
    {
        s_instance = this;
    }

    void OnDestroy()
    {
        if (s_instance == this)
            s_instance = null;
    }

    /// <summary>
    /// Plays the flash of the scene's CameraFlash (if any).
    /// </summary>
    public static void PerformCameraFlash()
    {
        if (s_instance != null && s_instance.flashTween != null)
        {
            s_instance.flashTween.Reset();
            s_instance.flashTween.PlayForward();
        }
    }
}
