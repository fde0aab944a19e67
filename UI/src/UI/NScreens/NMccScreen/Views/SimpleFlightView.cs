/*
 * Shows one flight as a compact card: planet circles, names, owner, mission icon, ship count, a
 * progress bar with remaining time, and a grid of ship items. Init must run first to create the
 * planet circles, then ShowFor stores the flight and fills every part. Unity's per-frame Update
 * then refreshes progress, time and power, and rebuilds status-dependent parts only when the
 * status changes. When the flight leaves the user's flight list, the field is cleared and
 * OnFlightFinished is raised, which stops the updates.
 */
using System;
using System.Collections.Generic;
using Client.Helpers;
using Core.Utilities.GameObject;
using QUATELOR;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Localization;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NSubScreens.NUnitInfoSubScreen;
using UI.NWidgets.ShipItemNarrow;
using UnityEngine;
using FleetFlight = SA.Shared.Logic.Modules.UserLogic.Flights.FleetFlight;

namespace UI.NScreens.NMccScreen.Views
{
	/// <summary>
	/// Вид для отображения сжатого описания одного полета
	/// </summary>
	public class SimpleFlightView : MonoBehaviour
	{
		/// <summary>
		/// Click and finish callbacks default to no-ops, so raising them without a subscriber is
		/// harmless.
		/// </summary>
		public Action<Flight> OnMapClicked = flight => { };
		public Action<Flight> OnProfileClicked = flight => { };
		public Action OnFlightFinished = () => { };
		/// <summary>
		/// By default, looks up the unit parameters for the ship id and opens the unit info screen.
		/// </summary>
		public Action<string> OnShipInfoClicked = shipId =>
		{
			UnitParams unitParams = GameParams.Instance.GetUnitParams(shipId);
			QUATELORSystem.Instance.ShowScreen(ScreenType.UnitInfo, new SSParamsUnitInfo(unitParams));
		};

		[SerializeField] private UILabel _labelHomePlanetName;
		[SerializeField] private UILabel _labelHomePlanetId;
		[SerializeField] private UILabel _labelTargetPlanetName;
		[SerializeField] private UILabel _labelTargetPlanetId;
		[SerializeField] private UILabel _labelPlayerName;
		[SerializeField] private UILabel _labelPlayerLevel;
		[SerializeField] private UILabel _labelShipsCount;
		[SerializeField] private UILabel _labelTime;
		[SerializeField] private UIProgressBar _progressBar;
		[SerializeField] private UISprite _spriteProgressBarFore;
		[SerializeField] private UISprite _spriteMission;
		// виджеты с кружками планет
		[SerializeField] private GameObject _gameObjectWidgetTarget;
		[SerializeField] private GameObject _gameObjectWidgetFlight;
		// элементы для списка кораблей
		[SerializeField] private UILabel _labelListShipsCount;
		[SerializeField] private UIScrollView _scroll;
		[SerializeField] private UIGrid _grid;


		private Flight _flight;
		/// <summary>
		/// The last status drawn; UpdateView rebuilds the status parts when the flight's status
		/// differs.
		/// </summary>
		private FlightStatusType _status;
		private PlanetInCircle _planetInCircleHome;
		private PlanetInCircle _planetInCircleTarget;
		private readonly List<ShipItemNarrow> _shipItems = new List<ShipItemNarrow>();

		public void OnMapClick()
		{
			OnMapClicked(_flight);
		}

		public void OnProfileClick()
		{
			OnProfileClicked(_flight);
		}

		public void Init()
		{
			CreatePlanetInCircles();
		}

		public void ShowFor(Flight flight)
		{
			_flight = flight;

			UpdatePlanetInCircles();
			InitView();
			UpdateView();
		}

		private void Update()
		{
			// Runs every frame until the flight finishes and the field is cleared.
			if (_flight != null)
			{
				UpdateView();
				// Runs after UpdateView, so the card is drawn on the frame its flight disappears.
				CheckFlightFinishAndReact();
			}
		}

		private void UpdatePlanetInCircles()
		{
			_planetInCircleHome.ShowFor(_flight.HomePlanetId, false);
			_planetInCircleTarget.ShowFor(_flight.TargetPlanetId, false);
		}

		private void CreatePlanetInCircles()
		{
			string widgetNamePathRes = "CommonWidgets/WidgetPlanetInCircle";
			_planetInCircleHome = GameObjectUtilities.Create<PlanetInCircle>(widgetNamePathRes, _gameObjectWidgetFlight);
			// Both circles get the same offset and scale relative to their own parent widgets.
			_planetInCircleHome.transform.localPosition = new Vector3(60, -40, 0);
			_planetInCircleHome.transform.localScale = new Vector3(0.8f, 0.8f, 1);

			_planetInCircleTarget = GameObjectUtilities.Create<PlanetInCircle>(widgetNamePathRes, _gameObjectWidgetTarget);
			_planetInCircleTarget.transform.localPosition = new Vector3(60, -40, 0);
			_planetInCircleTarget.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		}

		private void InitView()
		{
			UpdateMissionIcon();
			UpdateLabels();

			UpdateViewForStatus();
			UpdateShipsList();
		}

		private void UpdateView()
		{
			// Colors, fill direction and the ship grid are rebuilt only on a status change, since
			// rebuilding the grid destroys and creates objects.
			if (_status != _flight.Status)
			{
				UpdateViewForStatus();
				UpdateShipsList();
			}

			Timeline<UserTimelineId>? timeline = _flight.TimelineState.Timeline;
			if (timeline.HasValue)
			{
				// Progress comes from the user's timeline entry found by the flight's timeline id.
				UserTimelineEntry enteredTimeline = GameClient.Instance.User.Timelines.FindTimelineProcess(timeline.Value.Id.TimelineId);

				_progressBar.value = enteredTimeline.ProgressCountedFromOriginalDate();
				_labelTime.text = "(" + QUATELOR.Localization.NLocaleSystem.GetTimeSpanString(timeline.Value.RemainingTime, "s") + ")";
			}
			else
			{
				// Without a timeline the bar shows full and the time label is cleared.
				_progressBar.value = 1;
				_labelTime.text = string.Empty;
			}

			GalaxyEntity galaxyEntity = GameClient.Instance.User.Galaxy.GetEntity(_flight.HomePlanetId);
			// The home planet's user power is shown in the level label and refreshed every frame.
			_labelPlayerLevel.text = galaxyEntity.UserPower.ToString();
		}

		private void CheckFlightFinishAndReact()
		{
			// The flight counts as finished once it is no longer in the user's flight list.
			if (!GameClient.Instance.User.Flights.Flights.Contains(_flight))
			{
				_flight = null;
				OnFlightFinished();
			}
		}

		private void UpdateMissionIcon()
		{
			// Only GeneralEspionage gets the eye icon; Transport and every other mission use the
			// fleet icon.
			switch (_flight.Mission)
			{
				case FlightMissionType.Transport:
					_spriteMission.spriteName = "common_icon_fleetFlightWhite_big";
					break;
				case FlightMissionType.GeneralEspionage:
					_spriteMission.spriteName = "common_icon_eye";
					break;
				default:
					_spriteMission.spriteName = "common_icon_fleetFlightWhite_big";
					break;
			}
		}

		private void UpdateLabels()
		{
			GalaxyEntity homePlanetGalaxyEntity = GameClient.Instance.User.Galaxy.GetEntity(_flight.HomePlanetId);
			GalaxyEntity targetPlanetGalaxyEntity = GameClient.Instance.User.Galaxy.GetEntity(_flight.TargetPlanetId);

			_labelHomePlanetName.text = homePlanetGalaxyEntity.Name;
			_labelHomePlanetId.text = homePlanetGalaxyEntity.Id.ToStringEx();

			// A missing target entity leaves the target labels empty.
			if (targetPlanetGalaxyEntity != null)
			{
				_labelTargetPlanetName.text = targetPlanetGalaxyEntity.Name;
				_labelTargetPlanetId.text = targetPlanetGalaxyEntity.Id.ToStringEx();
			}
			else
			{
				_labelTargetPlanetName.text = string.Empty;
				_labelTargetPlanetId.text = string.Empty;
			}

			_labelPlayerName.text = GetPlanetPlayerForLabel(homePlanetGalaxyEntity);
		}

		private string GetPlanetPlayerForLabel(GalaxyEntity galaxyEntity)
		{
			// Own planets show the localized "N_You" text. Otherwise, for a tag T and name N the
			// label is T in braces, a space, then N, and either part may be empty.
			if (galaxyEntity.UserId == GameClient.Instance.User.Id)
			{
				return NLocaleSystem.GetString("N_You");
			}

			GalaxyPlanet galaxyPlanet = galaxyEntity as GalaxyPlanet;
			string corporationTag = galaxyPlanet != null && !string.IsNullOrEmpty(galaxyPlanet.CorporationTag) ? CorporationsUIHelper.PrepareTagWithBraces(galaxyPlanet.CorporationTag) + " " : string.Empty;
			return corporationTag + (string.IsNullOrEmpty(galaxyEntity.UserName) ? string.Empty : galaxyEntity.UserName);
		}

		private void UpdateViewForStatus()
		{
			_status = _flight.Status;

			_labelShipsCount.text = _flight.UnitsCount.ToString();

			GalaxyEntity homePlanetGalaxyEntity = GameClient.Instance.User.Galaxy.GetEntity(_flight.HomePlanetId);

			// Flights from other users are red; own flights are blue when heading home and light
			// green otherwise.
			bool isEnemyForUser = homePlanetGalaxyEntity.UserId != GameClient.Instance.User.Id;
			_spriteProgressBarFore.color = isEnemyForUser
				? NViewConstants.RED
				: _status == FlightStatusType.ToHome
					? NViewConstants.BLUE
					: NViewConstants.LIGHT_GREEN;

			// ToTarget fills right to left. All other statuses fill left to right.
			_progressBar.fillDirection = _status == FlightStatusType.ToTarget ? UIProgressBar.FillDirection.RightToLeft : UIProgressBar.FillDirection.LeftToRight;
		}

		private void UpdateShipsList()
		{
			// The scroll is reset before the items are replaced, so the new list starts at the
			// top.
			_scroll.SetDragAmount(0f, 0f, false);
			_labelListShipsCount.text = _flight.UnitsCount.ToString();

			// очистка
			RemoveShipsList();
			// создание новых
			FillShipsList();

			// Lays out the newly created grid children.
			_grid.Reposition();
		}

		private void RemoveShipsList()
		{
			_shipItems.ForEach(item => NGUITools.Destroy(item.gameObject));
			_shipItems.Clear();
		}

		private void FillShipsList()
		{
			// Only fleet flights list ships; for others the grid stays empty while the count
			// labels still show UnitsCount.
			FleetFlight fleetFlight = _flight as FleetFlight;
			if (fleetFlight == null)
			{
				return;
			}

			foreach (Fleet.Unit unit in fleetFlight.Fleet.Units)
			{
				// Unit types with a zero count get no item.
				if (unit.Count > 0)
				{
					ShipItemNarrow shipItem = GameObjectUtilities.Create<ShipItemNarrow>("CommonWidgets/WidgetShipItemNarrow", _grid.gameObject);
					shipItem.OnInfoClicked = OnShipInfoClicked;
					shipItem.Init(GameClient.Instance.PlanetProvider.UserPlanet, unit.Params.Id, ShipItemNarrow.ShipItemNarrowType.Mcc, unit.Count);
					_shipItems.Add(shipItem);
				}
			}
		}
	}
}
