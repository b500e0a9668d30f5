#define DEBUG_MGR
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace GameCore
{
	/// <summary>
    /// Generic AudioManager class
    /// </summary>
    /// <typeparam name="T">Options used by the AudioManager</typeparam>
	internal class AudioSourcePool<T> where T : BaseOptionData, new()
	{
		/// <summary>
		/// Pool that grows on demand up to m_maxSoundSource. A sound ID is an index into
		/// MSoundSources, and that list only grows, so an ID keeps naming the same AudioSource.
		/// </summary>
		private T Options;
		private bool muteState = false;
		
		/// <summary>
		/// -1 means no source used yet. Searches start at the slot after this one.
		/// </summary>
		private int m_currentAudioSource = -1;
		
		internal AudioLibrary library;
		
		private List<AudioSource> MSoundSources;
		private List<LoopRecord> SourceNeedUpdate;
		private List<FollowRecord> ObjectSoundSources;
		private GameObject audioHolder;
		private int m_maxSoundSource;
		
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="maxSource">Maximum number of Audio Source that we want</param>
		public AudioSourcePool(int maxSource)
		{
			// These are T's constructor defaults until LoadSettings runs.
			Options = new T();
			
			library = new AudioLibrary();
			MSoundSources = new List<AudioSource>();
			SourceNeedUpdate = new List<LoopRecord>();
			ObjectSoundSources = new List<FollowRecord>();
			
			m_maxSoundSource = maxSource;
		}
	   
		/// <summary>
		/// Return whether the sound is muted
		/// </summary>
		internal bool IsMuted { get { return muteState; } }

        /// <summary>
        /// Find an audio fx from the name and return its data
        /// </summary>
        /// <param name="fxname">The name of the fx that we want</param>
        /// <returns>The fx data is found. Otherwise null</returns>
		internal AudioData GetAudioData(string fxname)
		{
			return library.GetFxs(fxname);
		}

        /// <summary>
        /// Get the audio source of a sound
        /// </summary>
        /// <param name="_p_soundID">The sound ID given with the play function, don't set manually.</param>
        /// <returns>The AudioSource if everything OK. Otherwise null</returns>
		internal AudioSource GetSource(int _p_soundID) 
		{
			// The -1 returned by a failed play call lands here and is rejected.
			if (_p_soundID < 0 || _p_soundID >= MSoundSources.Count)
			{
				DebugMgr.LogError("Bad soundID " + _p_soundID + " used to stop the sound");
				return null;
			}
			return MSoundSources[_p_soundID];
		}

        /// <summary>
        /// Play a clip on a free audio source
        /// </summary>
        /// <param name="p_clip">The Clip that we want to play</param>
        /// <param name="_category">The Category of the fx</param>
        /// <returns>-1 if everything goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlayClip(AudioClip p_clip, AudioCategory _category)
		{
			// Scans from the slot after the last used one to the end, then wraps to the start.
			// Example: with 5 sources and last used 2, the order is 3, 4, 0, 1.
			int counter = m_currentAudioSource + 1;
			while (counter < MSoundSources.Count)
			{
				// A slot is free when it has no clip or is not playing. A paused source also
				// reports isPlaying false.
				if (MSoundSources[counter].clip == null || !MSoundSources[counter].isPlaying)
				{
					MSoundSources[counter].clip = p_clip;
					
					MSoundSources[counter].SetCategory(_category);
					// The category is cast to an index into Options.Volume, so it must be 0 to 3.
					MSoundSources[counter].volume = Options.Volume[(int)_category];
					MSoundSources[counter].Play();
					m_currentAudioSource = counter;
					return counter;
				}
				counter++;
			}

			for (counter = 0; counter < m_currentAudioSource; counter++)
			{
				if (MSoundSources[counter].clip == null || !MSoundSources[counter].isPlaying)
				{
					MSoundSources[counter].clip = p_clip;
					
					MSoundSources[counter].SetCategory(_category);
					MSoundSources[counter].volume = Options.Volume[(int)_category];
					MSoundSources[counter].Play();
					m_currentAudioSource = counter;		
					return counter;
				}
			}
		
			// Reached only after both scans found nothing free.
			if (MSoundSources.Count >= m_maxSoundSource)
			{
				DebugMgr.LogWarning("AudioSources Pool is full");
				return -1;
			}
			
			// The holder is created lazily, on the first new source.
			if (audioHolder == null)
                CreateHolderObject();

			GameObject tempObj = new GameObject("AudioSource");
			tempObj.transform.parent = audioHolder.transform;

			AudioSource audioSource = tempObj.AddComponent<AudioSource>();
			audioSource.clip = p_clip;
			
			audioSource.SetCategory(_category);
			
			audioSource.volume = Options.Volume[(int)_category];
			audioSource.Play();
			
			MSoundSources.Add(audioSource);			
			m_currentAudioSource = MSoundSources.Count - 1;
			return MSoundSources.Count - 1;
		}

        /// <summary>
        /// Play an audio fx
        /// </summary>
        /// <param name="fxname">The Audio Fx name to play</param>
        /// <param name="loop">Does the fx need to be loop</param>
        /// <param name="needCrossFade">Does this fx need to be cross fade</param>
        /// <returns>-1 if somenthing goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlaySound(string fxname, bool loop, bool needCrossFade)
		{
			AudioData fxdata = library.GetFxs(fxname);
			
			if (fxdata != null)
			{
				// AcquireSource already set the clip and category. A newly created source is also
				// already playing.
				int sourceId = AcquireSource(fxdata);
				
				if (sourceId == -1)
				{
					DebugMgr.LogError("No audio source found for " + fxname);
					return -1;
				}
				
				if (fxdata.GetClipCount() == 1) // If only one clip, we don't need to loop the play coroutine on this sound
				{
					MSoundSources[sourceId].loop = loop;
				}
				else
				{
					// If the audio clip to play loop, we need to register a loop record
					if (loop)
					{
						// Does the loop record already exist
						bool foundone = false;
						// Each source index is registered at most once, because a reused source
						// may already carry a record.
						foreach (LoopRecord source in SourceNeedUpdate)
						{	
							if (source.sourceIndex == sourceId)
							{
								foundone = true;
								break;
							}
						}
						// No loop record exists, so we create one
						if (!foundone)
						{
							LoopRecord source = new LoopRecord();
							source.sourceIndex = sourceId;
							source.soundName = fxname;
							SourceNeedUpdate.Add(source);
						}
					}
				}
				
				// Overrides the value set above. Native looping is used only for single-clip fx.
				// Multi-clip fx loop through Update, which picks a clip again each time the source
				// stops.
				MSoundSources[sourceId].loop = loop && fxdata.GetClipCount() == 1;
				
				if (needCrossFade)
				{
					// FadeSource adds 0.1 every 0.1 s, so the volume climbs from 0 to 1 in about
					// ten steps and playback starts on the first one. The target is 1, not the
					// category volume.
					MSoundSources[sourceId].volume = 0; // Start with no volume for the crossfade
				
					// The coroutine runs on the context's current MonoBehaviour, because this
					// class is not one. It stops if that behaviour is disabled or destroyed.
					ServiceLocator<GameContext>.Instance.CurrentMonoBehaviour().StartCoroutine(FadeSource(MSoundSources[sourceId], 0.1f, 0.1f));
				}
				else
				{
					MSoundSources[sourceId].volume = Options.Volume[(int)fxdata.clipCategory];
					MSoundSources[sourceId].Play();
				}
				
				return sourceId;
			}
			Debug.LogError("There is no AudioFX called : " + fxname);
			return -1;
		}

        /// <summary>
        /// Play an audio fx
        /// </summary>
        /// <param name="fxname">The Audio Fx name to play</param>
        /// <param name="loop">Does the fx need to be loop</param>
        /// <returns>-1 if somenthing goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlaySound(string fxname, bool loop)
		{
			return PlaySound(fxname, loop, false);
		}

        /// <summary>
        /// Play an audio fx without loop and crossfade
        /// </summary>
        /// <param name="fxname">The Audio Fx name to play</param>
        /// <returns>-1 if somenthing goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlayOnce(string fxname)
		{
			return PlaySound(fxname, false, false);
		}


        /// <summary>
        /// Play an audio fx at a position
        /// </summary>
        /// <param name="fxname">The Audio Fx name to play</param>
        /// <param name="loop">Does the fx need to be loop</param>
        /// <param name="needCrossFade">Does this fx need to be cross fade</param>
        /// <param name="position">The Position where to play the fx</param>
        /// <returns>-1 if somenthing goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlaySoundAt(string fxname, bool loop, bool needCrossFade, Vector3 position)
		{
			int fxId = PlaySound(fxname, loop, needCrossFade);
			// SetSourcePosition ignores -1, so a failed play simply passes the -1 through.
			SetSourcePosition(fxId, position);
			
			return fxId;
		}

        /// <summary>
        /// Play an audio fx at a position
        /// </summary>
        /// <param name="fxname">The Audio Fx name to play</param>
        /// <param name="loop">Does the fx need to be loop</param>
        /// <param name="position">The Position where to play the fx</param>
        /// <returns>-1 if somenthing goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlaySoundAt(string fxname, bool loop, Vector3 position)
		{
			return PlaySoundAt(fxname, loop, false, position);
		}

        /// <summary>
        /// Play an audio fx without loop and cross fade at a position
        /// </summary>
        /// <param name="fxname">The Audio Fx name to play</param>
        /// <param name="position">The Position where to play the fx</param>
        /// <returns>-1 if somenthing goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlayOnceAt(string fxname, Vector3 position)
		{
			return PlaySoundAt(fxname, false, false, position);
		}
		

        /// <summary>
        /// Play an audio fx with object position
        /// </summary>
        /// <param name="fxname">The Audio Fx name to play</param>
        /// <param name="loop">Does the fx need to be loop</param>
        /// <param name="needCrossFade">Does this fx need to be cross fade</param>
        /// <param name="_obj">The GameObject where to play the sound</param>
        /// <returns>-1 if somenthing goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlaySoundOn(string fxname, bool loop, bool needCrossFade, GameObject _obj)
		{
			if (_obj == null)
			{
				// A null object plays nothing.
				return -1;
			}
			
			int fxId = PlaySound(fxname, loop, needCrossFade);
			if (fxId == -1)
			{
				return -1;
			}
			SetSourcePosition(fxId, _obj.transform.position);
			
			// Update moves the source to the object every frame. The record stays until StopFx,
			// and Update skips it once the object is destroyed.
			FollowRecord src = new FollowRecord();
			src.sourceIndex = fxId;
			src.follower = _obj;
			ObjectSoundSources.Add(src);
			
			return fxId;
		}

        /// <summary>
        /// Play an audio fx with object position
        /// </summary>
        /// <param name="fxname">The Audio Fx name to play</param>
        /// <param name="loop">Does the fx need to be loop</param>
        /// <param name="_obj">The GameObject where to play the sound</param>
        /// <returns>-1 if somenthing goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlaySoundOn(string fxname, bool loop, GameObject _obj)
		{
			return PlaySoundOn(fxname, loop, false, _obj);
		}

        /// <summary>
        /// Play an audio fx without loop and cross fade at an object position
        /// </summary>
        /// <param name="fxname">The Audio Fx name to play</param>
        /// <param name="_obj">The GameObject where to play the sound</param>
        /// <returns>-1 if somenthing goes wrong. Otherwise, the SoundID given to the AudioSource</returns>
		internal int PlayOnceOn(string fxname, GameObject _obj)
		{
			return PlaySoundOn(fxname, false, false, _obj);
		}

        /// <summary>
        /// Change the position of the sound given the position
        /// </summary>
        /// <param name="_sourceId">The Source ID</param>
        /// <param name="_position">The position of</param>
		internal void SetSourcePosition(int _sourceId, Vector3 _position)
		{
			// Out-of-range IDs are ignored without logging.
			if (_sourceId >= 0 && _sourceId < MSoundSources.Count)
			{
				MSoundSources[_sourceId].transform.position = _position;
			}
		}

        /// <summary>
        /// Set a pitch on the sound
        /// </summary>
        /// <param name="_sourceId">The Source ID</param>
        /// <param name="_pitch">The pitch of</param>
        /// <returns>True if everything goes ok. Otherwise, false</returns>
		internal bool SetPitch(int _sourceId, float _pitch) 
		{
			if (_sourceId < 0 || _sourceId >= MSoundSources.Count)
			{
				DebugMgr.LogError("Bad soundID " + _sourceId + " used to pitch the sound");
				return false;
			}
			
			// Pitch is applied only while playing, yet the call still returns true.
			if (MSoundSources[_sourceId].isPlaying)
				MSoundSources[_sourceId].pitch = _pitch;
			return true;
		}

		internal bool Stop(int _p_soundID)
		{
			return StopSound(_p_soundID, false);
		}

        /// <summary>
        /// Stop the sound given the sound ID
        /// </summary>
        /// <param name="_p_soundID">The Sound ID</param>
        /// <param name="_b_fade">True for fading the sound out, false for stop the sound immediately</param>
        /// <returns>True if everything goes ok. Otherwhise, false</returns>
		internal bool StopSound(int _p_soundID, bool _b_fade)
		{
			
			if (_p_soundID < 0 || _p_soundID >= MSoundSources.Count)
			{
				DebugMgr.LogError("Bad soundID " + _p_soundID + " used to stop the sound");
				return false;
			}
			// A source that is not playing has nothing to fade, so it is stopped at once.
			if (_b_fade == false || MSoundSources[_p_soundID].isPlaying == false)
			{
				StopFx(MSoundSources[_p_soundID]);
			}
			else
			{
				// Subtracts 0.1 every 0.1 s. From volume 1 that is about ten steps, and then
				// StopFx runs.
				ServiceLocator<GameContext>.Instance.CurrentMonoBehaviour().StartCoroutine(FadeSource(MSoundSources[_p_soundID], -0.1f, 0.1f));
			}
			return true;
		}

        /// <summary>
        /// Stop all audio sources
        /// </summary>
		internal void StopAll()
		{
			foreach (AudioSource source in MSoundSources)
			{
				// Unity's bool conversion is false for destroyed sources, so these are skipped.
				if (source)
				{
					StopFx(source);
				}
			}
		}	
		
		/// <summary>
		/// Adds pFadingValue to the volume every pWaitValue seconds until it reaches 1 (fade in) or
		/// 0 (fade out). It ends early if the source is destroyed. A zero fading value ends on the
		/// first pass.
		/// </summary>
		private IEnumerator FadeSource(AudioSource pSource, float pFadingValue, float pWaitValue)
		{
			bool fadingdone = false;
			float waitingvalue = pWaitValue;
			
			float localfading = pFadingValue;
			AudioSource localsource = pSource;
		
			do
			{
				if (localsource == null)
				{
					waitingvalue = -1;
					fadingdone = true;
				}
				else
				{
					// We check to verify if the fade is done or not
					if (localsource.volume < 1 && localfading > 0)
					{
						localsource.volume += localfading;
						// The crossfade path in PlaySound never calls Play, so playback starts
						// here.
						if (!localsource.isPlaying) localsource.Play();
					}
					else if (localsource.volume > 0 && localfading < 0)
					{
						localsource.volume += localfading;
						
						// Unity clamps volume at 0, so this check ends a fade out.
						if (localsource.volume <= 0)
						{
							StopFx(localsource);
						}
					}
					else
					{
						fadingdone = true;
					}
				}
				
				yield return new WaitForSeconds(waitingvalue);
			}while(fadingdone == false);
		}

        /// <summary>
        /// Stop an audio source and drop its loop and follow records
        /// </summary>
        /// <param name="source">The Audio Source that we want to stop</param>
		private void StopFx(AudioSource source)
		{
			// The break right after Remove is required: continuing a foreach over a modified List
			// throws.
			foreach(LoopRecord sourcefx in SourceNeedUpdate)
			{
				if (MSoundSources[sourcefx.sourceIndex] == source)
				{
					SourceNeedUpdate.Remove(sourcefx);
					break;
				}
			}
			
			foreach(FollowRecord objsource in ObjectSoundSources)
			{
				if (MSoundSources[objsource.sourceIndex] == source)
				{
					ObjectSoundSources.Remove(objsource);
					break;
				}
			}
			
			source.Stop();
			// A null clip marks the source free for the pool searches and keeps Update from
			// restarting it.
			source.clip = null;
		}
		
		internal void ToggleMute()
		{
			SetMuted(!IsMuted);
		}

        /// <summary>
        /// Mute the audio source
        /// </summary>
        /// <param name="state">true for mute, false for unmute</param>
		internal void SetMuted(bool state)
		{
			// AudioListener.volume is global, so this mutes all audio in the app, not only this
			// pool. Per-source volumes are left unchanged.
			muteState =  state;
			if (muteState)
			{
				AudioListener.volume = 0;
			}
			else
			{
				AudioListener.volume = 1;
			}
		}

        /// <summary>
        /// Find a free AudioSource for the clip. First, it looks after the last used source, then before it. If none is free, we try to create a new AudioSource.
        /// </summary>
        /// <param name="_audioData">The Audio Data info for the fx that we want</param>
        /// <returns>The AudioSoruce ID of the source used for the sound</returns>
		protected int AcquireSource(AudioData _audioData)
		{
			// Same wrap-around order as PlayClip, but the last used slot is included. With 5
			// sources and last used 2: 3, 4, 0, 1, 2. Volume is not set here; callers set it.
			int counter = m_currentAudioSource + 1;
			for ( ; counter < MSoundSources.Count; counter++)
			{
				if (MSoundSources[counter].clip == null || !MSoundSources[counter].isPlaying)
				{
					MSoundSources[counter].clip = _audioData.GetClip();
					
					MSoundSources[counter].SetCategory(_audioData.clipCategory);

					m_currentAudioSource = counter;
					return counter;
				}
			}

			for (counter = 0; counter <= m_currentAudioSource; counter++)
			{
				if (MSoundSources[counter].clip == null || !MSoundSources[counter].isPlaying)
				{
					MSoundSources[counter].clip = _audioData.GetClip();
					
					MSoundSources[counter].SetCategory(_audioData.clipCategory);

					m_currentAudioSource = counter;
					return counter;
				}
			}
			
			if (MSoundSources.Count >= m_maxSoundSource)
			{
				DebugMgr.LogWarning("AudioSources Pool is full");
				return -1;
			}
			
			if (audioHolder == null)
				CreateHolderObject();
			
			GameObject tempObj = new GameObject();
			tempObj.name = "AudioSource";
			tempObj.transform.parent = audioHolder.transform;
			
			AudioSource audioSource = tempObj.AddComponent<AudioSource>();			
			audioSource.clip = _audioData.GetClip();
			
			audioSource.SetCategory(_audioData.clipCategory);

			audioSource.Play();
			
			MSoundSources.Add(audioSource);			
			m_currentAudioSource = MSoundSources.Count - 1;
			return MSoundSources.Count - 1;
		}

        /// <summary>
        /// Update the Category when we change the Volume from the Audio Manager Option Menu
        /// </summary>
        /// <param name="category">The Category that we need to update</param>
		protected void RefreshVolume(AudioCategory category)
		{
			// Also touches sources that are stopped but still in the pool.
			foreach (AudioSource source in MSoundSources)
			{
				if (source.GetCategory() == category)
				{
					source.volume = Options.Volume[(int)category];
                    DebugMgr.Log("set volume " + source.name + " => " + source.volume);
				}
			}
		}
		
		private void CreateHolderObject()
		{
			if (audioHolder != null)
                return;
			
			// An existing AudioCache object is reused by name, so several pools share one holder.
			audioHolder = GameObject.Find("AudioCache");
			
			if (audioHolder == null)
			{
				audioHolder = new GameObject();
				audioHolder.name = "AudioCache";
				
				audioHolder.AddComponent<DontDestroyMeOnLoad>();
			}
		}

   		
		
		#region AudioPool
        /// <summary>
        /// Internal class used for the sounds that need to be replayed in a loop
        /// </summary>
		internal class LoopRecord
		{
            /// <summary>
            /// SoundId of the AudioSource
            /// </summary>
			internal int sourceIndex;
            /// <summary>
            /// Name for the Audio Fx
            /// </summary>
			internal string soundName;
		}

        /// <summary>
        /// Internal class used for the fx that need to be update position in term of other object
        /// </summary>
		internal class FollowRecord
		{
            /// <summary>
            /// SoundId of the AudioSource
            /// </summary>
			internal int sourceIndex;
            /// <summary>
            /// The GameObject owner of the sound
            /// </summary>
			internal GameObject follower;
		}
		#endregion
		
		#region AudioPoolHandling

        /// <summary>
        /// Update everysourcefx that need to be loop SourceNeedUpdate. Update Every 3D ObjectSoundSources
        /// </summary>
		internal void Update()
		{
			foreach (LoopRecord sourcefx in SourceNeedUpdate)
			{
				// Only a source that still has a clip and has stopped is restarted. StopFx clears
				// the clip, so stopped sounds stay stopped.
				if (MSoundSources[sourcefx.sourceIndex].clip != null && !MSoundSources[sourcefx.sourceIndex].isPlaying)
				{
					// Asks the library again for a clip of the same fx on each repeat.
					MSoundSources[sourcefx.sourceIndex].clip = library.GetFxs(sourcefx.soundName).GetClip();
					MSoundSources[sourcefx.sourceIndex].Play();
				}
			}
			
			foreach (FollowRecord objsource in ObjectSoundSources)
			{
				if (objsource.follower != null)
				{
					SetSourcePosition(objsource.sourceIndex, objsource.follower.transform.position);
				}
			}
		}
		#endregion
   
		#region SaveLoad
        /// <summary>
        /// Method for loading the Audio Data
        /// </summary>
		internal void LoadSettings()
		{	
			// Same file path as SaveSettings.
			var filedir = Application.persistentDataPath + "/Options.sav";

			// With no file, the defaults and the current mute state stay as they are.
			if (File.Exists(filedir))
			{
				var reader = new TinyXmlReader(filedir, false);
				Options.Load(reader);
				
				bool value = false;
				// Read after Options, in the same order that SaveSettings writes.
				reader.ReadBoolTag("blim", out value);
				SetMuted(value);
				
				DebugMgr.Log("Audio settings loaded");
			}
		}

        /// <summary>
        /// Method for saving the Audio Data
        /// </summary>
		internal void SaveSettings()
		{
			var filedir = Application.persistentDataPath + "/Options.sav";

			var writer = new TinyXmlWriter(filedir, false);
			Options.Save(writer);
			
			writer.WriteBoolElement("blim", IsMuted);
			
			// Nothing reaches the file until this flush.
			writer.Flush(false);
            DebugMgr.Log("Audio settings saved");
		}
		#endregion
    }
}

public class BaseOptionData
    : GameCore.OptionsBase
{
    /// <summary>
    /// One volume per audio category, indexed by the category cast to int. The defaults are 1, 1,
    /// 0.3 and 0.4.
    /// </summary>
    public float[] Volume = new float[4];

    public BaseOptionData()
    {
        Volume[0] = 1;
        Volume[1] = 1;
        Volume[2] = 0.3f;
        Volume[3] = 0.4f;
    }

    public void Load(TinyXmlReader reader)
    {
        int nbcategory = 0;
        // The count comes first, then FaVo0 to FaVo(n-1). A count of 0 keeps the defaults.
        reader.ReadIntTag("FaVo", out nbcategory);
        
        for (var i = 0; i < nbcategory; i++)
        {
            reader.ReadFloatTag("FaVo" + i, out Volume[i]);
        }
    }

    public void Save(TinyXmlWriter writer)
    {

        // Always writes all four entries.
        writer.WriteIntElement("FaVo", 4);

        for (int i = 0; i < 4; i++)
        {
            writer.WriteFloatElement("FaVo" + i, Volume[i]);
        }
    }

}
