#define DEBUG_MGR
using System.IO;
using UnityEngine;

namespace GameCore
{
	/// <summary>
	/// Keeps the player's profile (GameContext.Profile) and saves it under the persistent data folder:
	/// the profile file, and one face-mask file per gender.
	/// </summary>
	internal class ProfileManager
	{
		/// <summary>
		/// Starts with a slash because it is appended to persistentDataPath.
		/// </summary>
		private const string FileName = "/Profile.sav";

		private string[] m_modeNames;
		private GameModeState m_state;

		internal ProfileManager(string[] modeNames)
		{
			m_modeNames = modeNames;
			m_state = new GameModeState(modeNames);
		}

		internal GameModeState GetGameModeState()
		{
			return m_state;
		}

		/// <summary>
		/// Reads the saved profile, or starts a new one.
		/// </summary>
		internal void Load()
		{
			// A fresh state each load; a GameModeState obtained earlier keeps the old data.
			m_state = new GameModeState(m_modeNames);

			string path = Application.persistentDataPath + FileName;
			// Without a file the fresh defaults stay.
			if (File.Exists(path))
			{
				m_state.Load(new TinyXmlReader(path, false));
				DebugMgr.Log("Profile loaded");
			}

			// One face mask per gender, for every mode
			Texture2D male = LoadFacemask(EGender.Male);
			Texture2D female = LoadFacemask(EGender.Female);
			// Every mode shares the same Texture2D object of its gender.
			foreach (ProfileRecord record in m_state.byGameMode.Values)
			{
				record.maleLook.facemask = male;
				record.maleLook.hasFacemask = male != null;
				record.femaleLook.facemask = female;
				record.femaleLook.hasFacemask = female != null;
			}
		}

		/// <summary>
		/// Writes the profile, and the face masks taken since the last save.
		/// </summary>
		internal void Save()
		{
			TinyXmlWriter writer = new TinyXmlWriter(Application.persistentDataPath + FileName, false);
			m_state.Save(writer);
			// Compressed: the file starts with "[CPR]", which TinyXmlReader detects.
			writer.Flush(true);

			foreach (ProfileRecord record in m_state.byGameMode.Values)
			{
				// All records of a gender share one file, so the last changed record written
				// decides its content.
				SaveFacemask(record.maleLook, EGender.Male);
				SaveFacemask(record.femaleLook, EGender.Female);
			}
			DebugMgr.Log("Profile saved");
		}

		// Same file as the customisation menu deletes: persistentDataPath + gender + extension
		private string FacemaskPath(EGender gender)
		{
			// No separator is added: the file is persistentDataPath followed by "Male.mask" or
			// "Female.mask".
			return Application.persistentDataPath + gender.ToString() + m_state.fileExtension;
		}

		private void SaveFacemask(CharacterLook look, EGender gender)
		{
			if (!look.facemaskChanged || look.facemask == null)
			{
				return;
			}
			// Cleared before writing, so a failed write is not tried again until the mask changes.
			look.facemaskChanged = false;

			Color32[] pixels = look.facemask.GetPixels32();
			using (BinaryWriter file = new BinaryWriter(File.Create(FacemaskPath(gender))))
			{
				// File layout: width and height as Int32, then 4 bytes RGBA per pixel in
				// GetPixels32 order; 64x64 takes 8 + 16384 bytes.
				file.Write(look.facemask.width);
				file.Write(look.facemask.height);
				foreach (Color32 pixel in pixels)
				{
					file.Write(new byte[] { pixel.r, pixel.g, pixel.b, pixel.a });
				}
			}
		}

		private Texture2D LoadFacemask(EGender gender)
		{
			string path = FacemaskPath(gender);
			if (!File.Exists(path))
			{
				return null;
			}

			using (BinaryReader file = new BinaryReader(File.OpenRead(path)))
			{
				// C# evaluates arguments left to right, so width is read before height, as
				// SaveFacemask wrote them.
				Texture2D texture = new Texture2D(file.ReadInt32(), file.ReadInt32());
				Color32[] pixels = new Color32[texture.width * texture.height];
				for (int i = 0; i < pixels.Length; i++)
				{
					byte[] rgba = file.ReadBytes(4);
					pixels[i] = new Color32(rgba[0], rgba[1], rgba[2], rgba[3]);
				}
				texture.SetPixels32(pixels);
				texture.Apply();
				return texture;
			}
		}
	}
}
