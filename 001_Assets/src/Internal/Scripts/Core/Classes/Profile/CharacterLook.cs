using UnityEngine;

/// <summary>
/// The look of the player's character of one gender: skin and clothes tints, and the face mask taken by the camera.
/// </summary>
internal class CharacterLook
{
	/// <summary>
	/// Tints, both 0.5 in a new ProfileRecord; saved as the tags prefix + "Skin" and prefix +
	/// "Top".
	/// </summary>
	internal float skin;
	internal float top;
	internal bool m_storeOption;

	/// <summary>
	/// The mask is not in the profile XML; ProfileManager loads it from one file per gender.
	/// </summary>
	internal bool hasFacemask;
	internal Texture2D facemask;

	/// <summary>
	/// True when the face mask changed since the profile was saved.
	/// </summary>
	internal bool facemaskChanged;

	internal CharacterLook(float skin, float top)
	{
		this.skin = skin;
		this.top = top;
	}

	/// <summary>
	/// Forgets the face mask (the caller deletes its file).
	/// </summary>
	internal void DeleteFacemask()
	{
		// facemaskChanged is left as it is; SaveFacemask writes nothing while the mask is null.
		facemask = null;
		hasFacemask = false;
	}

	/// <summary>
	/// Takes a new face mask; the next profile save writes it.
	/// </summary>
	internal void ForceSave(Texture2D snapshot)
	{
		facemask = snapshot;
		// A null snapshot still sets facemaskChanged, but SaveFacemask skips null masks, so
		// nothing is written.
		hasFacemask = snapshot != null;
		facemaskChanged = true;
	}
}
