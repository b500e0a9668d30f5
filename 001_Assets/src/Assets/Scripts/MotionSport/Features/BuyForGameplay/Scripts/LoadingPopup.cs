using UnityEngine;

/// <summary>
/// Popup telling that something is under way (spinner shown) or done (spinner hidden), with a text.
/// </summary>
public class LoadingPopup : MonoBehaviour
{
    public UILabel label;
    public GameObject spinner;

    public void SetLoading(string text)
    {
        Set(text, true);
    }

    public void SetDone(string text)
    {
        Set(text, false);
    }

    void Set(string text, bool loading)
    {
        if (label != null)
            label.text = text;
        if (spinner != null)
            spinner.SetActive(loading);
    }
}
