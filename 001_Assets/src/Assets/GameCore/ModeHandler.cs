/*
 * Declares what a mode handler must do: enter, leave and switch game modes by name, and list the
 * mode names.
 */
namespace GameCore
{
	internal abstract class ModeHandler
	{
		internal abstract void LeaveMode(GameMode mode);
	
		internal abstract void EnterMode(GameMode mode);
	
		internal abstract void ChangeMode(string modeName,
			string transitionName = null);
	
		internal abstract string[] GetModeNames();
	}
}
