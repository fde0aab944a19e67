/*
 * Holds the local map drag input and camera viewport and passes lifecycle calls on. Init and
 * Activate go to the viewport, and PostActivate and Deactivate switch the shared fog on and off
 * for the viewport's target camera. Uninit does nothing; the game mode uninitialises the viewport
 * itself.
 */
using Core.Utilities;
using Core.Utilities.Other;
using Game.GlobalMode.Viewport;
using Game.LocalMode.Viewport;
using UnityEngine;

namespace Game.LocalMode
{
	public class LocalMapModeControllers : MonoBehaviour
	{
		#region InspectorFields

		public DragMouseInput DragMouseInput;
		public LocalMapCameraViewport LocalMapCameraViewport;

        #endregion

		public void Init(LocalMapModeModel modeModel)
		{
			LocalMapCameraViewport.Init();
		}

		public void Activate()
		{
			LocalMapCameraViewport.Activate();
		}

		public void PostActivate()
		{
            MainFog.Activate(LocalMapCameraViewport.TargetCameraComponent);
        }

		public void Deactivate()
		{
            MainFog.Deactivate(LocalMapCameraViewport.TargetCameraComponent);
        }

		public void Uninit()
		{

		}
	}
}
