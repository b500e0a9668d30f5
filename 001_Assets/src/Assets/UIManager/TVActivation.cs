using UnityEngine;
using GameCore;

//! Loading-screen element shown only for the ways of playing it fits: alone, with a remote, or with a remote
//! offering the gyro/motion choice.
public class TVActivation : MonoBehaviour {
	//! Shown when no remote is connected.
	public bool ShowWithoutRemote = true;

	//! Shown when a connected remote does not offer the gyro/motion choice.
	public bool ShowWithRemote = true;

	//! Shown when a connected remote offers the gyro/motion choice.
	public bool ShowWithInputChoice = false;

	//! The element was hidden meanwhile: shows it again if it fits the way the game is played.
	public void WasDisabled()
	{
		// Playing alone, ShowWithoutRemote decides. With a remote, the input-choice flag or the
		// plain-remote flag decides.
		bool show = ShowWithoutRemote;
		if (ServiceLocator<GameContext>.Instance.Modes.IsRemoteConnected())
		{
			show = ServiceLocator<GameContext>.Instance.Bonjour.OffersInputChoice() ? ShowWithInputChoice : ShowWithRemote;
		}
		// Also hides the element when the chosen flag is false.
		gameObject.SetActive(show);
	}
}
