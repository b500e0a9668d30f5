/*
 * Purchase confirmation panel: No sends GoBack up the hierarchy only under a menu root, Yes
 * requests verification before MenuBuyProcess, and SetMessage shows the localized text at
 * locKeyMsg[id].
 */
using UnityEngine;

internal class MenuBuyPanel : BasePanel
{
    public UILabel msgLabel;
    public string[] locKeyMsg;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    void NoPushed()
    {
        if (MenuRootInstance != null)
        {
            SendMessageUpwards("GoBack");
        }
    }

    void YesPushed()
    {
        SendMessageUpwards("GoToVerificationQuery", "MenuBuyProcess");
    }

    public void SetMessage(int id)
    {
        msgLabel.text = Localization.Get(locKeyMsg[id]);
    }

    public void OnLostFocus()
    {
    }
}
