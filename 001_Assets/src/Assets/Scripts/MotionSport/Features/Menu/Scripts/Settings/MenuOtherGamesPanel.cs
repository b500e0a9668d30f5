/*
 * Reloads the web view's own URL on every enable, if one is assigned.
 */
using UnityEngine;

internal class MenuOtherGamesPanel : BasePanel
{
    public MellatroWebView webView;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (webView != null)
        {
            webView.LoadURL(webView.Url);
        }
    }
}
