using UnityEngine;
using System.Collections.Generic;

//! The button used everywhere in the game.
//! I wanted to be able to change NGUI's button to be able to have an "Exclusive" property, so that you can't click on two buttons during the same click.
public class BKButton : UIButtonColor, IInputFreezerWidget {
	//! Used when getting a callback from this button's OnClick.
	//! Exemple : If you assign a common callback to two differents buttons, it will let you know what button was clicked.
	public static BKButton current;

	//! If this is exclusive, parents InputFreezers will be told of our click.
	public bool isExclusive = false;
	public UnityEngine.Color disabledColor = Color.grey;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	protected InputFreezer panel;
	public string soundToPlay = "SFX_Go";

	void Awake () {
		// Hover, pressed and disabled all look white, which overrides any disabledColor set in the
		// inspector.
		hover = Color.white;
		pressed = Color.white;
		disabledColor = Color.white;
	}

	protected override void OnEnable ()
	{
		// A disabled button jumps to disabledColor at once. An enabled, initialised one tweens
		// back to defaultColor unless it is hovered.
		if (isEnabled)
		{
			if (mInitDone)
			{
				if (mState == UIButtonColor.State.Hover)
				{
					base.OnEnable();
				}
				else
				{
					UpdateColor(true, false);
				}
			}
		}
		else
		{
			UpdateColor(false, true);
		}
	}

	//! Trap OnHover, as it's not as active as it should be.
	public override void OnHover(bool isOver)
	{
		if (isEnabled)
		{
			base.OnHover(isOver);
		}
	}

	//! Trap OnPress, as it's not as active as it should be.
	public override void OnPress(bool isPressed)
	{
		if (isEnabled)
		{
			base.OnPress(isPressed);
		}
	}

	//! Trap OnClick, as it's not as active as it should be.
	void OnClick() {
		if (isEnabled) {

			// Clicks are ignored while a loading screen runs or once an exclusive click has frozen
			// the panel.
			if (!LoadingMgr.IsLoadingInProgress && (panel == null || !panel.IsPlayingTV)) {
				if (isExclusive) {
					if (panel) 
						panel.Freeze();
				}
				
				// current is set only while the callbacks run, so a shared handler can tell which
				// button fired. It is null at any other time.
				current = this;
				EventDelegate.Execute(onClick);
				current = null;
				
				if (soundToPlay != null && soundToPlay != string.Empty) {
					GameCore.ServiceLocator<GameCore.GameContext>.Instance.SoundManager.PlayOnce (soundToPlay); 
				}
			}
		}
	}

	public override bool isEnabled
	{
		get
		{
			// Enabled needs both this component and an enabled collider. Without a collider the
			// button counts as disabled.
			if (!base.enabled) return false;
			UnityEngine.Collider col = collider;
			return col && col.enabled;
		}
		set
		{
			UnityEngine.Collider col = collider;
			if (col != null) col.enabled = value;
			base.enabled = value;
		}
	}

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			if (!mInitDone)
			{
				mInitDone = true;
				OnInit();
			}

			UnityEngine.Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);

			// With immediate, the colour is set straight away and the 0.15 s tween is stopped.
			if (tc != null && immediate)
			{
				tc.value = c;
				tc.enabled = false;
			}
		}
	}

	//! Used to set who must be informed when we get clicked.
	public void SetPanel(InputFreezer a_parent) {
		panel = a_parent;
	}
}
