/*
 * Shows the player's level, power value and avatar rank, and pops up a signed notification when
 * power changes. `Init` activates a `GameEventsMonitor` and subscribes to it; `Uninit` must be
 * called to unsubscribe and deactivate it. Power changes are summed as they arrive and shown at
 * most about every 0.3 seconds by `Update`, so rapid changes appear as a single notification.
 */
using Client;
using UI.NWidgets.NMisc;
using Client.Helpers;
using Client.Monitors;
using QUATELOR.Common.NAnimation.NAnimationController;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UnityEngine;

namespace UI.NWidgets.NMisc
	{
	public class NUserRangPanel : MonoBehaviour
		{
		public Transform PowerPivot;
		[SerializeField]
		private UILabel _levelValueLabel;
		[SerializeField]
		private UILabel _powerValueLabel;
		[SerializeField]
		private NWidgetSocialAvatar _widgetAvatar;

		private QUATELORAnimationStateManager _stateSetupManager;

		private GameEventsMonitor _monitor = new GameEventsMonitor();

		/// <summary>
		/// Net power change since the last check; null means no change event has arrived since
		/// then.
		/// </summary>
		private long? _accumulatedPowerDiff;

		/// <summary>
		/// `Time.time` of the last notification check, used to throttle `Update`.
		/// </summary>
		private float _lastPowerEffectCheck;

		public void Init()
			{
			_monitor.Activate();

			_stateSetupManager = GetComponent<QUATELORAnimationStateManager>();

			// Removing before adding keeps a repeated `Init` from subscribing the same handler
			// twice.
			_monitor.OnBuildingCompleted -= OnBuildingCompleted;
			_monitor.OnBuildingCompleted += OnBuildingCompleted;

			_monitor.OnPowerValueChanged -= OnPowerChanged;
			_monitor.OnPowerValueChanged += OnPowerChanged;

			_powerValueLabel.text = CommonUIHelpers.PowerValueFormat(_monitor.User.Power);
			SetColorState(_monitor.User.Power);

			RefreshLevel();

			_widgetAvatar.SetTexture(_monitor.User.AvatarUrl, 50, 50);
			}

		public void Uninit()
			{
			_monitor.OnBuildingCompleted -= OnBuildingCompleted;
			_monitor.OnPowerValueChanged -= OnPowerChanged;

			_monitor.Deactivate();
			}

		private void OnBuildingCompleted(User user, SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.UserPlanet userPlanet, Construction construction)
			{
			RefreshLevel();
			}

		private void RefreshLevel()
			{
			if(_levelValueLabel == null)
				return;

			// Level is the Hall of Power building's level, or 1 when the planet has no such
			// building.
			var hallOfPower = _monitor.UserPlanet.GetBuilding(BuildingParams.SpecializationType.HallOfPower);
			_levelValueLabel.text = (hallOfPower != null ? hallOfPower.Level : 1).ToString();
			}

		private void SetColorState(long score)
			{
			_widgetAvatar.SetRank(SocialNetworksHelper.GetRank(score));
			}

		/// <summary>
		/// Adds each change to the pending sum, e.g. +100 then -30 within one window gives +70.
		/// </summary>
		private void OnPowerChanged(long powerPrevious, long powerNew)
			{
			if(_accumulatedPowerDiff.HasValue)
				_accumulatedPowerDiff += powerNew - powerPrevious;
			else
				_accumulatedPowerDiff = powerNew - powerPrevious;
			}

		private void Update()
			{
			// Runs at most once per 0.3 s; the pending sum is cleared after every check, even when
			// it is zero.
			if(Time.time - _lastPowerEffectCheck > 0.3f)
				{
				_lastPowerEffectCheck = Time.time;
				if(_accumulatedPowerDiff.HasValue && _accumulatedPowerDiff.Value != 0)
					{
					var widgetParams = new ValueChangeNotificationWidgetParams
						{
						Pivot = UIWidget.Pivot.BottomLeft,
						AnchorPivot = UIWidget.Pivot.BottomLeft,
						FontSize = 18,
						CustomIconSpriteName = string.Empty,
						LocalOffset = new Vector3(-12f, -65f, 0f),
						ForceLocalMapMode = true
						};

					QUATELOR.QUATELORSystem.Instance.ValueChangeNotificationStandaloneWidget.ShowValueChangeNotificationLong(
						_powerValueLabel, _accumulatedPowerDiff.Value, widgetParams, NFormatHelperEnums.ValueFormatLong.DefaultWithSign);
					// Label and rank are re-read from the client's current user power rather than
					// computed from the sum.
					var power = GameClient.Instance.User.Power;
					_powerValueLabel.text = CommonUIHelpers.PowerValueFormat(power);
					SetColorState(power);
					}
				_accumulatedPowerDiff = null;
				}
			}

		public void PanelPressed()
			{
			}
		}
	}
