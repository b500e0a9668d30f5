/*
 * Shows a web view for the Url field while the component is enabled and hides it when disabled.
 * The load callbacks record success and the loaded URL, so re-enabling reloads only after a
 * failure or a changed Url.
 */
#define DEBUG_MGR

using UnityEngine;
using Kogarasi.WebView;

public class MellatroWebView : WebViewBehavior, IWebViewCallback
{
    public string Url;

    bool isLoadSuccess = false;
    string loadedUrl = string.Empty;

    public MellatroWebView()
    {
    }

    void OnEnable()
    {
        if (false == isLoadSuccess)
        {
            setCallback(this);
            // Top margin is 22% and bottom 0.5% of screen height, e.g. 237 and 5 pixels at 1080.
            SetMargins(0, (int)(Screen.height * 0.22f), 0, (int)(Screen.height * 0.005f));
        }

        if ((loadedUrl != Url) || (false == isLoadSuccess))
        {
            LoadURL(Url);
        }

        DebugMgr.Log("** MellatroWebView visible !!! **");
        
        SetVisibility(true);
    }

    void OnDisable()
    {
        SetVisibility(false);

    }

    #region - IWebViewCallback interface methods -
    public void OnLoadStart(string url)
    {
        DebugMgr.Log("** MellatroWebView START **");
    }

    public void OnLoadFinish(string url)
    {
        isLoadSuccess = true;
        // Stores the Url field rather than the reported url, because OnEnable compares against
        // Url.
        loadedUrl = Url;

        DebugMgr.Log("** MellatroWebView COMPLETE **");
    }

    public void OnLoadFail(string url)
    {
        isLoadSuccess = false;

        DebugMgr.LogError("** MellatroWebView FAIL **");
    }
    #endregion
}
