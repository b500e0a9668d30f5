/*
 * Holds an enabled flag, transition duration and selection index, -1 initially.
 */
namespace GameCore
{
	internal class GameSettings : ServiceLocator<GameSettings>
	{
		internal bool Enabled = true;
		internal float TransitionTime = 0.35f;
		internal int SelectedIndex = -1;
	}
}
