// Stand-in for the NGUI UI kit (Tasharen): UIWidgetContainer, UIButtonColor, UIButton, UIProgressBar, UISlider, UIToggle.
// UICamera's events are Unity messages: a test clicks with go.SendMessage("OnClick"), hovers/presses with
// SendMessage("OnHover"/"OnPress", bool). Value changes execute the onChange lists.
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

/// <summary>Tweens the colour of tweenTarget's widget on hover/press (NGUI 3.5 API, OnHover/OnPress public).</summary>
public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public float duration = 0.2f;

	protected Color mColor = Color.white;
	protected bool mInitDone = false;
	protected State mState = State.Normal;

	/// <summary>Colour of the target when nothing happens to it.</summary>
	public Color defaultColor
	{
		get { if (!mInitDone) OnInit(); return mColor; }
		set { if (!mInitDone) OnInit(); mColor = value; }
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) mColor = w.color;
	}

	protected virtual void Start() { if (!mInitDone) OnInit(); }

	protected virtual void OnEnable() { if (mInitDone) OnHover(false); }

	public virtual void OnHover(bool isOver)
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		if (tweenTarget != null) SetState(isOver ? State.Hover : State.Normal, false);
	}

	public virtual void OnPress(bool isPressed)
	{
		if (!isEnabled) return;
		if (!mInitDone) OnInit();
		if (tweenTarget != null) SetState(isPressed ? State.Pressed : State.Normal, false);
	}

	/// <summary>Changes the state and tweens the target to its colour (at once if instant).</summary>
	public virtual void SetState(State state, bool instant)
	{
		if (!mInitDone) OnInit();
		if (mState == state || tweenTarget == null) return;
		mState = state;
		Color c = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? DisabledColor() : mColor;
		TweenColor tc = TweenColor.Begin(tweenTarget, instant ? 0f : duration, c);
		if (instant && tc != null)
		{
			tc.value = c;
			tc.enabled = false;
		}
	}

	protected virtual Color DisabledColor() { return mColor; }
}

/// <summary>A clickable button: OnClick executes onClick while enabled.</summary>
public class UIButton : UIButtonColor
{
	public static UIButton current;

	public Color disabledColor = Color.grey;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>Enabled with its collider enabled (no collider: the component's own enabled flag).</summary>
	public override bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	protected override Color DisabledColor() { return disabledColor; }

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

/// <summary>A 0..1 value; changing it executes onChange.</summary>
public class UIProgressBar : UIWidgetContainer
{
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val) return;
			mValue = val;
			if (current != null) return;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = null; }
		}
	}
}

public class UISlider : UIProgressBar { }

/// <summary>A checkbox; changing its state executes onChange.</summary>
public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive;

	public void Set(bool state)
	{
		if (mIsActive == state) return;
		mIsActive = state;
		if (current != null) return;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = null; }
	}
}
