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
                    return "None";
                }
                return mainCamera.name;
            }
        }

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
