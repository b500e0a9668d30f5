using UnityEngine;

//! All sort of data valid for a BKMessageBox.
public class BKMessageBoxData {
	//! The text to be written in the message box.
	public string MessageBoxText = string.Empty;
	
	//! The type of MessageBox to display.
	public BKMessageBoxType Type = BKMessageBoxType.MBT_None;
	
	/// <summary>
	/// UpdateText sets this back to true after changing the text.
	/// </summary>
	public bool ShouldUpdate = true;
	
	//! Can override the default buttons text.
	//! Negative/No/Cancel.
	public string Button1Text = "Default";
	
	//! Can override the default buttons text.
	//! Affirmative/Yes/OK.
	public string Button2Text = "Default";
	
	//! If true, the message box will destroy itself as soon as possible.
	public bool NeedToClose = false;
	
}

//! BKMessageBox will be used throughout the project everytime we need a Yes/No question.
//! Does the player really wants to turn it off?... etc...
public class BKMessageBox : MonoBehaviour {
	//! Handler called when we receive a response.
	//! We unload after calling it.
	public delegate void MessageBoxResultHandler(BKMessageBoxResult Result);
	
	//! Just hold the information we need to display a message box.
	public static BKMessageBoxData CurrentData = new BKMessageBoxData();
	
	//! Static, so everything get access to it.
	public static BKMessageBoxResult LastResult = BKMessageBoxResult.MBR_None;
	
	//! The delay to wait once the fade animation started.
	//! BlackFade needs it, otherwise it won't trigger a fade in.
	public static float DisplayDelay = 0.6f;
	
	//! The handler, if someone setup one.
    public static event MessageBoxResultHandler OnMessageBoxResult;
	
	void Awake()
	{
		BKMessageBox.LastResult = BKMessageBoxResult.MBR_None;
	}
	
	public static void DisplayMessageBox(BKMessageBoxData Data)
	{
		// Only one box at a time: a call made while another is shown is dropped, and its Data is
		// not kept.
		if(CurrentData.Type == BKMessageBoxType.MBT_None)
		{
			//! Fill the structure before loading the level.
			//! I couldn't find a way to send parameters through the hack Application.loadLevelAdditive provides.
			LastResult = BKMessageBoxResult.MBR_None;
			CurrentData = Data;
			
			Application.LoadLevelAdditive("MessageBox");
		}
	}
	
	public static bool IsMessageBoxDisplayed()
	{
		return (CurrentData.Type != BKMessageBoxType.MBT_None);
	}
	
	//! Since Destroy happens at the end of the current update, we know that IsMessageBoxDisplayed won't return that there is some left.
	public void ShouldDestroyMessageBox(BKMessageBoxResult Result)
	{
		// Reset before the handler runs, so IsMessageBoxDisplayed is already false and the handler
		// can open another box.
		CurrentData = new BKMessageBoxData();
		LastResult = Result;
		
		Destroy(this.gameObject);

        //! Get our response handler.
        if (OnMessageBoxResult != null)
        {
            // The event is static and not cleared here, so a subscriber stays attached for every
            // later box until it unsubscribes.
            OnMessageBoxResult(LastResult);
        }
	}
	

	/// <summary>
	/// With no box shown, the text is lost, since the next DisplayMessageBox replaces CurrentData.
	/// </summary>
	public static void UpdateText(string NewText)
	{
		CurrentData.MessageBoxText = NewText;
		CurrentData.ShouldUpdate = true;
	}


	
	//! Asks the displayed message box to close itself.
	public static void CloseMessageBox()
	{
		// A close request with no box displayed is ignored rather than kept for the next box.
		if( CurrentData.Type != BKMessageBoxType.MBT_None )
		{		
			CurrentData.NeedToClose = true;
		}
	}
}
