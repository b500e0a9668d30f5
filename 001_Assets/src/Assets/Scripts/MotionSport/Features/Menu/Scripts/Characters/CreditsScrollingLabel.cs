using UnityEngine;

/// <summary>
/// How a credits line is shown.
/// </summary>
public class CreditsItemDesc
{
}

/// <summary>
/// A line of the scrolling credits.
/// </summary>
public class CreditsScrollingLabel : MonoBehaviour
{
    protected UILabel Label;

    protected virtual void Awake()
    {
        Label = GetComponent<UILabel>();
    }

    /// <summary>
    /// Shows Text on the line.
    /// </summary>
    public virtual void SetItem(string Text, CreditsItemDesc Desc)
    {
        Label.text = Text;
    }
}
