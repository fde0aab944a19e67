/*
 * Carries what the info view needs to open: the slot contents wrapped in cell-content params, the
 * content's starting world position, the transform it follows, and the two ring rotations.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.WarpBeacons
{
	public class WarpComplexInfoViewParams : ViewParamsBase
	{
		
		public WarpBeaconCellContentViewParams ViewModelParamsWarpBeaconCellContent;
		public Vector3 StartingWorldPosition;
		public Transform FollowContentTransform;
		/// <summary>
		/// The constructor does not set this, so it stays false unless a caller assigns it.
		/// </summary>
		public bool SetupImmediately;
		public Quaternion CircleBlueRotation;
		public Quaternion CirclePurpleRotation;
		
		public WarpComplexInfoViewParams(WarpSlotContents warpSlotContents, Vector3 startingWorldPosition, Transform followContentTransform, Quaternion circleBlueRotation, Quaternion circlePurpleRotation)
		{
			StartingWorldPosition = startingWorldPosition;
			// Activation does not refresh the content; the view refreshes it itself in
			// OnActivated.
			ViewModelParamsWarpBeaconCellContent =  new WarpBeaconCellContentViewParams(warpSlotContents){ RefreshOnActivate = false };
			CircleBlueRotation = circleBlueRotation;
			CirclePurpleRotation = circlePurpleRotation;
			FollowContentTransform = followContentTransform;
		}
	}
}
