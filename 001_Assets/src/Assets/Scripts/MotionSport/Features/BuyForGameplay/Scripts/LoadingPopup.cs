using UnityEngine;

/// <summary>
/// Popup telling with a text that something is under way or done.
/// </summary>
public class LoadingPopup : MonoBehaviour
{
    public UILabel label;

    public void SetLoading(string text)
    {
        label.text = text;
    }

    public void SetDone(string text)
    {
        label.text = text;
    }
}
