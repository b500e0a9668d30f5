namespace GameCore
{
	internal abstract class ModeHandler
	{
		internal abstract void LeaveMode(GameMode mode);
	
		internal abstract void EnterMode(GameMode mode);
	
		internal abstract void ChangeMode(string modeName,
			string transitionName);
	
		internal abstract string[] GetModeNames();
	}
}
