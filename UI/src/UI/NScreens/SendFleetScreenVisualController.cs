/*
 * Drives the fleet-send screen's visuals. It switches the view state controller between
 * fleet-totals and unit-details states and the presets panel between visible and hidden, resizing
 * and recentring the unit list to match. Setup must run first: it prepares the animated anchors
 * and background and applies the given mode and hidden presets instantly. Later calls animate over
 * the serialized time and ease.
 */
using System.Collections.Generic;
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UnityEngine;

namespace UI.NScreens
{
	public class SendFleetScreenVisualController : MonoBehaviour
	{
		[SerializeField] private int _fleetBottomAnchor;
		[SerializeField] private int _detailsBottomAnchor;

		[SerializeField] private float _switchStateTime;
		[SerializeField] private Ease _switchStateEase;

		[SerializeField] private GameObject _presetsObject;

		[SerializeField] private AnimatedAnchors _unitListAnchor;
		[SerializeField] private UICenterOnChild _centerOnChild;

		[SerializeField] private ViewStateControllerSendFleetScreen _viewController;

		[SerializeField] private PlanetUIBackground _planetBackground;
		[SerializeField] private ScrollViewHelper _listHelper;

		[SerializeField] private List<AnimatedAnchors> _animatedAnchors;

		private SendFleetScreenMode _currentMode = SendFleetScreenMode.FleetSettings;

		/// <summary>
		/// Tracks the presets panel so that the parameterless SwitchPresets can toggle it.
		/// </summary>
		private bool _presetsVisible;

		public SendFleetScreenMode CurrentMode => _currentMode;

		public void Setup(GalaxyEntity target, SendFleetScreenMode mode)
		{
			_animatedAnchors.ForEach(a => a.Setup());

			_planetBackground.Setup(target);

			SetMode(mode, true);
			// Calls the private overload directly, so _presetsVisible is reset separately below to
			// agree with the hidden state.
			SwitchPresets(VSM_SendFleetScreen.VSM_SendFleetScreen_Presets.Hidden, true);

			_listHelper.Setup(true);

			_presetsVisible = false;
		}

		public void SetMode(SendFleetScreenMode mode, bool instant = false)
		{
			switch (mode)
			{
				case SendFleetScreenMode.FleetSettings:
					ShowFleet(instant);
					break;
				case SendFleetScreenMode.UnitDetails:
					ShowDetails(instant);
					break;
			}
		}

		public void SwitchPresets()
		{
			_presetsVisible = !_presetsVisible;
			var state = _presetsVisible ? VSM_SendFleetScreen.VSM_SendFleetScreen_Presets.Visible : VSM_SendFleetScreen.VSM_SendFleetScreen_Presets.Hidden;

			SwitchPresets(state, false);
		}

		private void ShowDetails(bool instant)
		{
			SwitchState(VSM_SendFleetScreen.VSM_SendFleetScreen_States.UnitDetails, instant);

			_unitListAnchor.BottomAnchorAbs = _detailsBottomAnchor;

			_unitListAnchor.ForcedUpdate();
			// Moves the centred item up by half the anchor difference; e.g. anchors 100 and 300
			// move it up 100. ShowFleet puts it back at zero.
			_centerOnChild.transform.localPosition = Vector3.up * (_detailsBottomAnchor - _fleetBottomAnchor) / 2f;

			_currentMode = SendFleetScreenMode.UnitDetails;
		}

		private void ShowFleet(bool instant)
		{
			SwitchState(VSM_SendFleetScreen.VSM_SendFleetScreen_States.TotalCount, instant);

			_unitListAnchor.BottomAnchorAbs = _fleetBottomAnchor;
			_unitListAnchor.ForcedUpdate();
			_centerOnChild.transform.localPosition = Vector3.zero;

			_currentMode = SendFleetScreenMode.FleetSettings;

			_listHelper.ResetPosition();
		}

		/// <summary>
		/// Both state helpers pass enum names as strings, so they must match the names configured
		/// on the view controller; instant switches use time 0.
		/// </summary>
		private void SwitchState(VSM_SendFleetScreen.VSM_SendFleetScreen_States state, bool instant)
		{
			var managerName = VSM_SendFleetScreen.Managers.VSM_SendFleetScreen_States.ToString();
			var stateName = state.ToString();

			var time = instant ? 0 : _switchStateTime;

			_viewController.SwitchIntoState(managerName, stateName, time, _switchStateEase);
		}

		private void SwitchPresets(VSM_SendFleetScreen.VSM_SendFleetScreen_Presets state, bool instant)
		{
			var managerName = VSM_SendFleetScreen.Managers.VSM_SendFleetScreen_Presets.ToString();
			var stateName = state.ToString();

			var time = instant ? 0 : _switchStateTime;

			_viewController.SwitchIntoState(managerName, stateName, time, _switchStateEase);
		}
	}
}
