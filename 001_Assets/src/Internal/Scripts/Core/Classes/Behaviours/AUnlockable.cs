using GameCore;
using UnityEngine;

/// <summary>
/// This class is a base for the unlockable components.
/// </summary>
public abstract class AUnlockable : MonoBehaviour
{
	/// <summary>
	/// Each unlockable component implements this to apply its own unlock effect.
	/// </summary>
	internal abstract void ApplyUnlock();
	/// <summary>
	/// Flag to know if locking system is activated.
	/// </summary>
	internal bool CanUnlock = true;
}
