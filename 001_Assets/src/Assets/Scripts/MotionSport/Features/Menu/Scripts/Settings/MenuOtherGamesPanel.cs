using UnityEngine;

internal class MenuOtherGamesPanel : BasePanel
{
    public MotionSportWebView webView;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (webView != null)
        {
            webView.LoadURL(webView.Url);
        }
    }
}
