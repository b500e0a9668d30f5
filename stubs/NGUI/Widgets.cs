// Stand-in for the NGUI UI kit (Tasharen): UIRect, UIWidget, UIBasicSprite, UISprite, UILabel, UIPanel.
// No drawing: widgets keep the values set on them (text, colour, alpha, sprite name, fill).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	/// <summary>Snaps the size to the content; nothing to do without rendering.</summary>
	public virtual void MakePixelPerfect() { }
}

public abstract class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UILabel : UIWidget
{
	public enum Effect { Shadow = 1 }

	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public Effect effectStyle { get; set; }
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
}
