using UnityEngine;
using GameCore;

/// <summary>
/// Script which allow the tween alpha effect
/// </summary>
public class DisclaimerPage : MonoBehaviour
{
    // tween alpha of the component
    private TweenAlpha m_tweenAlpha;
    // indicate if the page is appearing
    private bool m_isAppearing = false;

    /// <summary>
    /// function executed at the stating of the component
    /// </summary>
    void Awake()
    {
        // we add the alpha tween component
        m_tweenAlpha = gameObject.AddComponent<TweenAlpha>();

        m_tweenAlpha = GetComponent<TweenAlpha>();
        // Fades from opaque to transparent over TransitionTime. It is kept disabled so it only
        // plays from Disappear.
        m_tweenAlpha.from = 1f;
        m_tweenAlpha.to = 0f;
        m_tweenAlpha.method = UITweener.Method.EaseIn;
        m_tweenAlpha.duration = ServiceLocator<GameSettings>.Instance.TransitionTime;
        m_tweenAlpha.onFinished.Add(new EventDelegate(this.FinishedTweener));
        m_tweenAlpha.enabled = false;
    }

    /// <summary>
    /// function executed when the component is enabled
    /// </summary>
    void OnEnable()
    {
     
    }

    //function executed when the component is destroyed
    void OnDestroy()
    {
        // Drops the delegate to this page when it is destroyed.
        m_tweenAlpha.onFinished.Clear();
    }

    /// <summary>
    /// function which desapeared the alpha tween effect
    /// </summary>
    public void Disappear()
    {
        m_isAppearing = false;

        // Disappear the disclaimer
        m_tweenAlpha.enabled = true;
        // Plays forward, so alpha goes from 1 to 0.
        m_tweenAlpha.Play(true);
    }

    /// <summary>
    /// function called when the tweener is finish, we move the object in outside of the screen.
    /// </summary>
    private void FinishedTweener()
    {
        // After the fade, parents get PageFinishedAppearing and the page is moved 1024 units below
        // its origin.
        if (!m_isAppearing)
        {
            base.SendMessageUpwards("PageFinishedAppearing");
            base.transform.localPosition = new Vector3(0f, -1024f, 0f);
        }
    }
}
