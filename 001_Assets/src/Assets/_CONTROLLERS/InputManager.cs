using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameCore
{
	/// <summary>
	/// The game inputs (EInputAction) read from the device in use: the watch when its input is active,
	/// else the camera skeleton while the capture runs, else the touch screen. Evaluates their gestures once a frame.
	/// </summary>
	internal class InputManager
	{
		/// <summary>
		/// A gesture read from the camera skeleton
		/// </summary>
		private class SkeletonGesture : MotionGesture
		{
			private Func<float> m_read;

			internal SkeletonGesture(Func<float> read)
			{
				m_read = read;
			}

			protected override float EvaluateGesture()
			{
				return m_read();
			}
		}

		private DeviceManager m_devices;
		private Dictionary<DeviceFeature, Dictionary<EInputAction, MotionGesture>> m_gestures = new Dictionary<DeviceFeature, Dictionary<EInputAction, MotionGesture>>();
		private MotionGesture m_none = new MotionGesture();

		/// <summary>
		/// The player whose inputs are read
		/// </summary>
		internal int ActivePlayer { get; set; }

		public InputManager(DeviceManager devices)
		{
			m_devices = devices;

			m_gestures[DeviceFeature.Camera] = new Dictionary<EInputAction, MotionGesture>
			{
				{ EInputAction.Horizontal, new SkeletonGesture(MotionSkeleton.getBodyX) },
				{ EInputAction.Activity, new SkeletonGesture(MotionSkeleton.getGlobalActivity) }
			};
			m_gestures[DeviceFeature.SmartWatch] = new Dictionary<EInputAction, MotionGesture>
			{
				{ EInputAction.Horizontal, new SmartWatchAxisGesture { axis = GestureAxis.X } },
				{ EInputAction.Vertical, new SmartWatchAxisGesture { axis = GestureAxis.Y } }
			};
			m_gestures[DeviceFeature.Touch] = new Dictionary<EInputAction, MotionGesture>
			{
				{ EInputAction.Horizontal, new TouchHorizontalGesture() },
				{ EInputAction.Vertical, new TouchVerticalGesture() },
				{ EInputAction.Activity, new TouchActivityGesture() }
			};
		}

		/// <summary>
		/// The device whose gestures are read now
		/// </summary>
		private DeviceFeature ObservedFeature
		{
			get
			{
				if (m_devices.IsFeatureEnabled(DeviceFeature.SmartWatch))
					return DeviceFeature.SmartWatch;
				if (m_devices.IsFeatureEnabled(DeviceFeature.Camera))
					return DeviceFeature.Camera;
				return DeviceFeature.Touch;
			}
		}

		/// <summary>
		/// Whether the inputs are read from this device now
		/// </summary>
		internal bool IsFeatureObserved(DeviceFeature feature)
		{
			return ObservedFeature == feature;
		}

		/// <summary>
		/// The gesture giving an input of a player; GetValue() reads it
		/// </summary>
		internal MotionGesture GetAction(int player, EInputAction action)
		{
			MotionGesture gesture;
			if (player == ActivePlayer && m_gestures[ObservedFeature].TryGetValue(action, out gesture))
				return gesture;
			return m_none;
		}

		/// <summary>
		/// Once a frame: evaluates the gestures of the observed device
		/// </summary>
		internal void Update()
		{
			foreach (MotionGesture gesture in m_gestures[ObservedFeature].Values)
				gesture.Update();
		}
	}
}
