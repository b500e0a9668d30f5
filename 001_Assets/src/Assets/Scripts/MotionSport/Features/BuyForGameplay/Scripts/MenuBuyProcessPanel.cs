/*
 * Runs one purchase attempt while showing a loader. After the opening tween it requests the single
 * store package and starts a timer. The first purchase event or focus loss settles the outcome: it
 * asks the profile whether the game is bought, then succeeds or goes back. If neither comes within
 * timeOut seconds, Update checks the profile itself and shows success or a timeout message.
 * Regaining focus or pausing stops the timer, and resuming restarts it.
 */
using GameCore;
using System;
using UnityEngine;

internal class MenuBuyProcessPanel : BasePanel
{
    public LoadingPopup loader;

    /// <summary>
    /// m_time starts the timeout window, m_listen gates the check in Update, m_bought records that
    /// an outcome was handled, and m_one_time_used limits the request to one per enable.
    /// </summary>
    private DateTime m_time;
    private bool m_listen = false;
    private bool m_bought = false;
    private bool m_one_time_used = false;
    public float timeOut = 6f;

    protected override void OnEnable()
    {
        ServiceLocator<GameContext>.Instance.PlatformMgr.EventGotFocus += OnGotFocus;
        ServiceLocator<GameContext>.Instance.PlatformMgr.EventLostFocus += OnLostFocus;
        ServiceLocator<StoreServices>.Instance.EventPurchase += OnPackageBought;
        // Flags reset on every enable, so each opening of the panel makes a fresh attempt.
        m_listen = false;
        m_bought = false;
        m_one_time_used = false;
        base.OnEnable();
        loader.SetLoading(Localization.Get("BUY_WAIT"));
    }

    protected override void OnDestroy()
    {
        ServiceLocator<GameContext>.Instance.PlatformMgr.EventGotFocus -= OnGotFocus;
        ServiceLocator<GameContext>.Instance.PlatformMgr.EventLostFocus -= OnLostFocus;
        ServiceLocator<StoreServices>.Instance.EventPurchase -= OnPackageBought;
        base.OnDestroy();
    }

    protected override void ForwardTweenFinished()
    {
        base.ForwardTweenFinished();

        // Only used once
        if (m_one_time_used == false)
        {
            m_one_time_used = true;

            // Launch request
            if (ServiceLocator<GameContext>.Instance.PlatformMgr.buying)
            {
                m_time = DateTime.Now;
                m_listen = true;
                // The request is sent only when exactly one package exists; with zero or several,
                // a log line is written and the timer or the events settle the attempt.
                if (ServiceLocator<StoreServices>.Instance.Packages.Count == 1)
                {
                    foreach (var _pkg in ServiceLocator<StoreServices>.Instance.Packages)
                        ServiceLocator<GameContext>.Instance.PlatformMgr.RequestPurchase(_pkg.Value.StoreProductID);
                }
                else
                {
                    DebugMgr.Log("No package to purchased to unlock the game");
                }
            }
            else
            {
                loader.SetDone(Localization.Get("BUY_ERROR_INTERNAL"));
            }
        }
    }

    public void OnPackageBought(string a_key)
    {
        // Ensure no double call
        if (m_bought == false)
        {
            if (ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought())
                OnPurchaseSucceed();
            else
                ErrorWhileBuying();
        }
        // Set after the check on every call, so only the first event acts.
        m_bought = true;
    }

    public void OnLostFocus()
    {
        // Ensure no double call
        if (m_bought == false)
        {
            if (ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought())
                OnPurchaseSucceed();
            else
                ErrorWhileBuying();
        }
        m_bought = true;
    }

    public void OnGotFocus()
    {
        m_listen = false;
    }

    void OnApplicationPause( bool pauseStatus )
    {
        // Test to see if we lost internet access
        if ( pauseStatus == false )
        {
            m_time = DateTime.Now;
            m_listen = true;
        }
        else if ( pauseStatus == true )
        {
            m_listen = false;
        }
    }

    void ErrorWhileBuying()
    {
        SendMessageUpwards("GoBack");
    }

    /// <summary>
    /// Under a menu root the buy prompt is removed from the stack; otherwise OnBought goes up the
    /// hierarchy. The loader shows the validated text either way.
    /// </summary>
    void OnPurchaseSucceed()
    {
        if (MenuRootInstance != null)
            MenuRootInstance.RemoveMenuInStack("MenuBuy");
        else
            SendMessageUpwards("OnBought");
        loader.SetDone(Localization.Get("BUY_VALIDATED"));
    }

    void NoPushed()
    {
        SendMessageUpwards("GoBack");
    }

    protected override void Update()
    {
        base.Update();

        // Check if we launch chronometer for potential
        // no-internet-access message.
        if (m_listen)
        {
            // With the default timeOut of 6, the first frame at least 6 seconds after m_time runs
            // this once, because m_listen is then cleared. This path leaves m_bought false, so a
            // later purchase or focus event is still handled.
            if ((DateTime.Now - m_time).TotalSeconds >= timeOut)
            {
                // Ensure no double call
                if (m_bought == false)
                {
                    if (ServiceLocator<GameContext>.Instance.Profile.GetGameModeState().IsBought())
                        OnPurchaseSucceed();
                    else
                        loader.SetDone(Localization.Get("BUY_ERROR_TIMEOUT"));
                }
                m_listen = false;
            }
        }
    }
}
