using UnityEngine;

//! Generic Back Button, which send a message to RootElement's parent to execute itself.
//! By default it is activated on enable. But you can hook it on your GUI transitions.
public class BackButton : RootElement, IInputFreezerWidget {
	//! The seamless button and turn off so that user can select it.
	private Collider myCollider;
	
	//! Button from NGUI used to read our "enabled" variable.
	private UIButton myButton;
	
	//! Get a way to reset the text.
	private UILocalize myLocal;

	//! Used to only trap the button when needed. Disabled in pause menu.
	public bool Activated = true;
	protected InputFreezer panel;
	
	protected override void Awake()
	{
		//! If there is no NGUI panel within the hierarchy, there is no focus, and the buttons will not receive any OnClick or OnPress.
		this.gameObject.AddComponent<UIPanel>();

        base.Awake();

		myCollider = this.GetComponent<Collider>();
		if(myCollider)
		{
			// Off until OnEnable or SpecificOnAppear turns it on.
			myCollider.enabled = false;
		}
		
		myButton = this.GetComponent<UIButton>();
		
		myLocal = this.GetComponentInChildren<UILocalize>();
	}
	
	protected override void OnEnable ()
	{
        base.OnEnable();
	
		if(myCollider)
		{
			myCollider.enabled = true;
		}
		
		if(myButton)
		{
			myButton.isEnabled = true;
		}
	}
	
	//! What to do when we get triggered on.
	protected override void SpecificOnAppear()
	{
		if(myCollider)
		{
			myCollider.enabled = true;
		}
		
		if(myButton)
		{
			myButton.isEnabled = true;
		}
	}
	
	protected override void SpecificOnDisappear()
	{
		//! Disable Collider so that it doesn't interfer with the other buttons.
		if(myCollider)
		{
			myCollider.enabled = false;
		}
	}

	//! Send a message upwards if any user presses or click us.
	void OnClick()
	{
		// Acts only while shown (Idle), while the menu allows navigation, and when no loading runs
		// and the panel is not frozen.
		if(State == RootElementStates.RES_Idle)
		{
			if(MenuRoot.CanNavigate)
			{
				if (!LoadingMgr.IsLoadingInProgress && (panel == null || !panel.IsPlayingTV)) {
					// Back freezes its panel whether exclusive or not, before GoBack goes up.
					if (panel)
						panel.Freeze();

					// GoBack is called on this object and on every parent that has it.
					this.gameObject.SendMessageUpwards("GoBack");
				}
			}
		}
	}

	//! On Android, the Back key goes back.
	void Update()
	{
		// The key goes through OnClick, so the same checks apply. Activated off ignores the key
		// but not clicks.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(Activated && State == RootElementStates.RES_Idle)
			{
				if(Input.GetKeyDown(KeyCode.Escape))
				{
					OnClick();
				}
			}
		}
	}
	
    //! Sets the localisation key of the button's label.
	public void SetLocKey(string NewKey)
	{
		if(myLocal)
		{
			myLocal.key = NewKey;
		}
	}

    public void SetPanel(InputFreezer a_parent) {
        panel = a_parent;
    }
}
