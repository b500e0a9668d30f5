using System;

/// <summary>
/// Calls that are skipped when their object is missing.
/// </summary>
internal static class NullSafeExtensions
{
	/// <summary>
	/// Runs the action on the object when there is one.
	/// </summary>
	internal static void NullSafe<T>(this T obj, Action<T> action) where T : class
	{
		// Only obj is checked; a null action throws.
		if (obj != null)
		{
			action(obj);
		}
	}
}
