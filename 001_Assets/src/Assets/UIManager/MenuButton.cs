/*
 * Menu button that, when clicked, sends a message (with an optional string argument) and a sound
 * request up the hierarchy. Clicks are ignored while navigation is blocked, while loading is
 * running, or while the assigned InputFreezer panel is clearing. Awake caches the first child
 * label and sprite. CheckState, which runs on enable, mirrors Inactive onto the UIButton and the
 * Collider.
 */
using UnityEngine;


public class MenuButton : MonoBehaviour, IInputFreezerWidget
{
	public	string		MessageToSend = "GoToNextPage";
	public	string		VariableToSend;
	public	string		SoundToPlay = "SFX_Go";
	
	protected	UILabel		FirstLabel;
	private		UISprite	Sprite;
	

	public bool Inactive;
	public	bool isExclusive;
	protected	InputFreezer	panel;
	
	protected virtual void Awake()
	{
		if(FirstLabel == null)
		{
			
			
			FirstLabel = this.GetComponentInChildren<UILabel>();
			
		}
		
		if(Sprite == null)
		{
			Sprite = this.GetComponentInChildren<UISprite>();
		}

    }
	
	protected virtual void Start()
	{
		UIButton	unityButton = this.gameObject.GetComponent<UIButton>();
		if(unityButton != null)
			unityButton.isEnabled = !Inactive;
	}

    protected virtual void OnClick()
	{
		if(!MenuRoot.CanNavigate)
			return;

		if(LoadingMgr.IsLoadingInProgress)
			return;

		if(panel != null && panel.IsClearing)
			return;
		
		// An exclusive button clears its panel before sending, so the panel must be assigned
		// through SetPanel first; otherwise nothing is cleared.
		if(isExclusive && panel)
		{
			panel.ClearPanel();
		}
		
		// A non-empty argument takes priority; the message name alone is sent only when
		// VariableToSend equals string.Empty.
		if(VariableToSend != string.Empty)
		{
			SendMessageUpwards(MessageToSend,VariableToSend);
		}
		else if(MessageToSend != string.Empty)
		{
			SendMessageUpwards(MessageToSend );
		}
		if(SoundToPlay != null)
		{
			if(SoundToPlay != string.Empty)
			{
				SendMessageUpwards("PlaySound", SoundToPlay);
			}
		}

	}
	
	protected virtual void OnEnable()
	{
		CheckState();
	}
	
	public void SetLabel(string NewLabel)
	{
		if(FirstLabel)
		{
			FirstLabel.text = NewLabel;
		}
	}
	
	public void SetSprite(string NewSprite)
	{
		if(Sprite)
		{
			Sprite.spriteName = NewSprite;
		}
	}

	public	void	SetStatusSprite(bool active)
	{
		if(Sprite)
		{
			if(active)
			{
				Sprite.color = Color.gray;
			}
			else
			{
				Sprite.color = Color.white;
			}
		}
	}
	
	private void CheckStateAfterApparition()
	{
		CheckState();
	}
	
	public void CheckState()
	{
        UIButton unityButton = this.gameObject.GetComponent<UIButton>();
		if(unityButton != null)
		{
			unityButton.isEnabled = !Inactive;
		}
		
		// Disabling the Collider as well stops the button from receiving clicks while Inactive.
		Collider unityCollider = gameObject.GetComponent<Collider>();
		if(unityCollider != null)
		{
			unityCollider.enabled = !Inactive;
		}
	}
	
	private void SetMessageToSend(string NewMessage)
	{
		MessageToSend = NewMessage;
	}
	
	public void SetPanel(InputFreezer a_parent)
	{
		
		panel = a_parent;
	}
}
