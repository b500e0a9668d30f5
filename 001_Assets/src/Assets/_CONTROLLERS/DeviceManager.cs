#define DEBUG_MGR
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// The devices of the game: camera capture (MotionSkeleton), registered inputs (watch) and the
	/// navigation actions raised from keys and touches. Created and ticked by the GameContext.
	/// </summary>
	internal class DeviceManager
	{
		/// <summary>
		/// A navigation action; Triggered is raised with true when it is done
		/// </summary>
		internal class ActionTrigger
		{
			internal event Action<bool> Triggered;

			internal void Raise(bool value)
			{
				if (Triggered != null)
					Triggered(value);
			}
		}

		/// <summary>
		/// The navigation actions
		/// </summary>
		internal Dictionary<InputAction, ActionTrigger> Actions = new Dictionary<InputAction, ActionTrigger>();

		/// <summary>
		/// The registered inputs by their feature
		/// </summary>
		internal Dictionary<DeviceFeature, AInputType> Inputs = new Dictionary<DeviceFeature, AInputType>();

		public DeviceManager()
		{
			foreach (InputAction action in Enum.GetValues(typeof(InputAction)))
				Actions[action] = new ActionTrigger();

			AInputType watch = new SmartWatchInput();
			Inputs[watch.InputKind] = watch;
		}

		/// <summary>
		/// The screen must stay awake while the camera captures
		/// </summary>
		internal bool KeepScreenAwake
		{
			get { return IsFeatureEnabled(DeviceFeature.Camera); }
		}

		/// <summary>
		/// Starts the devices: the camera capture and the watch when one is connected
		/// </summary>
		internal void Start()
		{
			DetectCameras();

			SmartWatchInput watch = Inputs[DeviceFeature.SmartWatch] as SmartWatchInput;
			watch.SetActive(true);
			if (!watch.IsWatchConnected())
				watch.SetActive(false);
		}

		/// <summary>
		/// Starts the camera capture when it does not run
		/// </summary>
		internal void DetectCameras()
		{
			if (!MotionSkeleton.isActive() && !MotionSkeleton.Start())
				DebugMgr.LogWarning("No camera found");
		}

		/// <summary>
		/// Whether a device feature can be used now
		/// </summary>
		internal bool IsFeatureEnabled(DeviceFeature feature)
		{
			if (feature == DeviceFeature.Camera)
				return MotionSkeleton.isActive();

			AInputType input;
			if (Inputs.TryGetValue(feature, out input))
				return input.IsActive;
			return feature == DeviceFeature.Touch;
		}

		/// <summary>
		/// Whether the game runs on a tablet or phone
		/// </summary>
		internal bool IsPadOrPhone()
		{
			return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		}

		/// <summary>
		/// Once a frame: camera preview and navigation actions
		/// </summary>
		internal void Update()
		{
			MotionSkeleton.Update();

			bool submit = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Space);
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (Input.GetTouch(i).phase == TouchPhase.Began)
					submit = true;
			}
			if (submit)
				Actions[InputAction.SubmitNavig].Raise(true);
		}
	}
}
