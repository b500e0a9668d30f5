using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameCore
{
	internal class CameraManager
		: ServiceLocator<CameraManager>
	{
		Camera m_camera = null;

        private Camera mainCamera
        {
			get { return m_camera; }
			set { m_camera = value; }
		}

        public string ActiveCameraName
        {
            get
            {
                if (mainCamera == null)
                {
                    // Returns the text "None" instead of null when no camera is held.
                    return "None";
                }
                return mainCamera.name;
            }
        }

		/// <summary>
		/// Makes the scene's main camera the camera of the effects.
		/// </summary>
		internal void ResetMainEffect()
		{
			// Camera.main is null when no enabled camera is tagged MainCamera, so this can leave
			// the field empty.
			mainCamera = Camera.main;
		}

		/// <summary>
		/// Drops the camera of the effects.
		/// </summary>
		internal void ClearMainEffect()
		{
			mainCamera = null;
		}

		/// <summary>
		/// Waits one frame at a time until the animation stops or is destroyed, then calls
		/// onComplete. onComplete must not be null.
		/// </summary>
		private static IEnumerator WaitForAnimation(Animation animation, Action onComplete)
		{
			while (animation != null && animation.isPlaying)
			{
				yield return null;
			}
			onComplete.Invoke();
		}
	}
}
