namespace GameCore
{
	/// <summary>
	/// Scene side of the mode changes.
	/// </summary>
	internal class SceneMgr
	{
		/// <summary>
		/// Called once the next mode's scene is asked for: the level load destroys the left scene's objects,
		/// what is left to free is the memory they held.
		/// </summary>
		internal void UnloadScene()
		{
			System.GC.Collect();
		}
	}
}
