/*
 * Backs the fleet-send screen. A SendFleetModel holds the target, total units, selection and speed
 * factor, and this view model turns model, planet-container, warning and reconnect callbacks into
 * parameterless UI events. OnInitialized creates the model, and ActivateSources sets it up for the
 * target and starts a flights events monitor. Subscribe dereferences both the model and the
 * monitor, so it relies on them already existing. Sending either builds a FlightSendRequest that
 * reports back through FlightPerformed or FlightCanceled, or, for rally parameters with units
 * selected, stores the selection on the rally user instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client;
using Client.Helpers;
using Client.LogicContext.Warnings;
using static Client.Wrappers.ClientFlightsSender;
using Client.Wrappers.Tutorial;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.NMccScreen.Model;
using Unit = SA.Shared.Logic.Modules.UserLogic.Flights.Fleet.Unit;
using UI.Helpers;

namespace UI.NScreens
{
	public class NSendFleetScreenViewModel : ViewModelBase<NFleetSendScreen.NSendFleetScreenParameters>, FlightSendRequest.IFlightRequestLitener
	{
		/// <summary>
		/// Every event starts with an empty handler, so the Invoke calls below run without null
		/// checks even when nothing is subscribed.
		/// </summary>
		public event Action UserFleetChanged = () => { };

		public event Action AllUnitsDestroyed = () => { };

		public event Action FlightPerformedEvent = () => { };

		public event Action FlightCancelledEvent = () => { };

		public event Action<PresetSlot, List<UnitInfo>> PresetSelected = (slot, selection) => { };

		public event Action SpeedChanged = () => { };

		public event Action ResetScreen = () => { };

		public event Action SelectionChanged = () => { };
		
		public UserPlanet UserPlanet => GameClient.Instance.User.Planets.Planet;

		public List<UnitInfo> ActiveSelection => _model.SelectedUnits;
		public List<UnitInfo> TotalUnits => _model.TotalUnits;
		public SendFleetModel Model => _model;
		/// <summary>
		/// Null unless the screen was opened with RallySendFleetParameters; IsRally and every rally
		/// path key off this cast.
		/// </summary>
		public RallySendFleetParameters RallyParams => ViewParams as RallySendFleetParameters;
		public bool IsRally => RallyParams != null;

		public string SendButtonLocaleKey => IsRally ? "common_select" : "n_send";

		private SendFleetModel _model;
		private FlightSendRequest _flightSendRequest;
		private FlightsEventsMonitor _eventsMonitor;

		/// <summary>
		/// Converts the planet's fleet to UnitInfo entries and drops those whose params are in the
		/// Defense category; other categories, spies included, stay.
		/// </summary>
		public List<UnitInfo> GetPlanetUnits()
		{
			return UserPlanet.Fleet.UnitContainer.ConvertUnitsToUnitInfos()
			                 .Where(info =>
			                 {
				                 var unitParams = _model.GetUnitParams(info.Id);
				                 return unitParams.Category != UnitParams.CategoryType.Defense;
			                 })
			                 .ToList();
		}
		
		/// <summary>
		/// Shows "-" when the speed factor is within 0.001 of zero or nothing is selected, so no
		/// time is computed for a stopped or empty fleet. In tutorial mode a fixed 3 is formatted
		/// instead of the computed time.
		/// </summary>
		public string FlightTimeText => Math.Abs(_model.SpeedFactor.Value) >= 0.001f && _model.HasSelectedUnits
			                                ? TimeFormatHelper.ApplyFormatTime(TutorialHelper.IsInTutorialMode ? 3 : FlightTime, NFormatHelperEnums.ValueFormatTime.Process) : "-";

		private float FlightTime
		{
			get
			{
				// Each selected entry becomes a Unit with its params and count, so the time covers
				// the whole selection from this planet to the target at the current speed factor.
				var units = _model.ActiveSelection
								  .Select(unitInfo => new Unit(_model.GetUnitParams(unitInfo.Id), unitInfo.Count));

				return FlightUtilities.CalculateTime(GameClient.Instance.User, units, UserPlanet.Id, _model.Target.Id, _model.SpeedFactor.Value);
			}
		}
		
		/// <summary>
		/// True when the helper gives no limit or the selected volume is at most the limit; e.g.
		/// limit 500 with volume 500 passes, 501 fails.
		/// </summary>
		public bool FleetVolumeInRange => UserPlanetHelper.GetFleetVolumeLimit() is not { } limit || _model.FleetVolume <= limit;

		/// <summary>
		/// True only on return from another screen with a details unit id, and only if that unit is
		/// still in TotalUnits with a positive count; a unit lost in the meantime gives false.
		/// </summary>
		public bool ShowDetailsOnOpen
		{
			get
			{
				var valid = ViewParams.ShowType == QUATELORScreen.ShowType.BackFromScreen && !string.IsNullOrEmpty(ViewParams.DetailsUnitId);
				if (!valid)
				{
					return false;
				}
				var unitInfo = TotalUnits.FirstOrDefault(u => u.Id == ViewParams.DetailsUnitId);
				var exists = unitInfo != null && unitInfo.Count > 0;
				return exists;
			}
		}

		/// <summary>
		/// Listener callback: the finished request is released before the screen is notified.
		/// </summary>
		public void FlightPerformed()
		{
			_flightSendRequest = null;
			FlightPerformedEvent.Invoke();
		}

		public void FlightCanceled()
		{
			_flightSendRequest = null;
			FlightCancelledEvent.Invoke();
		}

		/// <summary>
		/// In rally mode with a selection, the fleet is only assigned to the rally user and nothing
		/// is sent. Otherwise, including rally with nothing selected, a request with empty
		/// resources goes to the flights sender flow, and this view model listens for the outcome.
		/// </summary>
		public void SendFlight(NFleetSendScreen.PredictionData predictionData)
		{
			if (IsRally && Model.HasSelectedUnits)
			{
				SelectFleetForRally();
				return;
			}

			var container = _model.GetUnitContainer();
			_flightSendRequest = new FlightSendRequest(ViewParams.MissionType, container, _model.Target, predictionData, _model.SpeedFactor.Value, Resources.Empty);
			_flightSendRequest.AddListener(this);
			GameClient.Instance.FlightsSender.StartSendFlightFlow(_flightSendRequest);
		}

		/// <summary>
		/// First throws if unitId is not listed in TotalUnits, so callers must pass a listed id.
		/// </summary>
		public int GetUnitMaxCount(string unitId)
		{
			var unitInfo = TotalUnits.First(q => q.Id == unitId);
			return unitInfo.Count;
		}
		
		/// <summary>
		/// A preset that TotalUnits cannot fully cover opens a dialog that gets SelectPreset as its
		/// callback; otherwise the preset applies at once.
		/// </summary>
		public void SelectSlot(PresetSlot slot)
		{
			if (!slot.CanApply(TotalUnits))
			{
				PresetsHelper.ShowNotEnoughShipsDialog(SelectPreset, slot);
			}
			else
			{
				SelectPreset(slot);
			}
		}

		public UnitInfo GetSelection(string typeId) => _model.GetSelection(typeId);
		
		public void SelectAllUnits() => _model.SetSelection(_model.TotalUnits);

		protected override void Subscribe()
		{
			base.Subscribe();

			_model.SpeedFactor.Changed += OnSpeedChanged;
			_model.FleetSelectionChanged += OnSelectionChanged;

			_eventsMonitor.OnReconnectPerformed += OnReconnect;
			// This direct cast throws if the planet's container is not observable, unlike the
			// bunker container below, which is optional.
			var observableContainer = (ObservableUnitContainer)UserPlanet.Fleet.UnitContainer;
			observableContainer.UnitChangedEvent += OnUnitContainerChanged;

			var bunkerContainer = GameClient.Instance.User.Planets.Planet.BunkerBuilding.Fleet.UnitContainer as ObservableUnitContainer;
			// Without an observable bunker container the method returns here, so the defence and
			// buff-expiry handlers are not hooked either; Unsubscribe follows the same order so
			// the two stay matched.
			if (bunkerContainer == null)
			{
				return;
			}

			bunkerContainer.UnitChangedEvent += OnUnitContainerChanged;

			var gmw = (ClientGlobalMapWarnings)GameClient.Instance.User.Context.GlobalMapWarnings;
			gmw.DefenseEvent += OnDefence;

			GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent += OnBuffExpired;
		}

		protected override void Unsubscribe()
		{
			base.Unsubscribe();

			_model.SpeedFactor.Changed -= OnSpeedChanged;
			_model.FleetSelectionChanged -= OnSelectionChanged;

			_eventsMonitor.OnReconnectPerformed -= OnReconnect;
			var observableContainer = (ObservableUnitContainer)UserPlanet.Fleet.UnitContainer;
			observableContainer.UnitChangedEvent -= OnUnitContainerChanged;
			var bunkerContainer = GameClient.Instance.User.Planets.Planet.BunkerBuilding.Fleet.UnitContainer as ObservableUnitContainer;
			if (bunkerContainer == null)
			{
				return;
			}

			bunkerContainer.UnitChangedEvent -= OnUnitContainerChanged;

			var gmw = (ClientGlobalMapWarnings)GameClient.Instance.User.Context.GlobalMapWarnings;
			gmw.DefenseEvent -= OnDefence;

			GameClient.Instance.User.Context.BuffWarnings.BuffDoneEvent -= OnBuffExpired;
		}

		private void OnSelectionChanged()
		{
			SelectionChanged.Invoke();
		}

		protected override void OnInitialized()
		{
			base.OnInitialized();
			
			_model = new SendFleetModel();
		}

		/// <summary>
		/// Runs on each activation. The model is set up again for the target, the selection is
		/// cleared only on a fresh Open so returning from another screen keeps it, and a new
		/// monitor is created each time.
		/// </summary>
		protected override void ActivateSources()
		{
			base.ActivateSources();

			_model.Setup(ViewParams.GalaxyEntity);
			if (ViewParams.ShowType == QUATELORScreen.ShowType.Open)
			{
				_model.ClearSelectedUnits();
			}

			_eventsMonitor = new FlightsEventsMonitor();
			_eventsMonitor.Activate();

			SetRallyFleetState();
		}

		/// <summary>
		/// Leaving with a rally model present settles the rally user: without a fleet the user is
		/// removed from the ally, otherwise it is set back to Ready.
		/// </summary>
		protected override void OnDeactivated()
		{
			base.OnDeactivated();

			_model.Deactivate();
			_eventsMonitor.Deactivate();

			if (IsRally && RallyParams.RallyModel != null)
			{
				ExitRallyFleetSelection();
			}
		}
		
		/// <summary>
		/// Creates the rally from the target planet on first use, then stores the selection, its
		/// flight time and total power on the rally user and marks it Ready. It goes back if the
		/// previous screen was the fleet-send screen; otherwise it clears history and opens the
		/// rally screen.
		/// </summary>
		private void SelectFleetForRally()
		{
			if (RallyParams.RallyModel == null)
			{
				RallyParams.RallyModel = RallyHelper.CreateRally((GalaxyPlanet)RallyParams.GalaxyEntity);
			}

			var power = Fleet.CalculateTotalPower(ActiveSelection.ToList(), GameClient.Instance.User.Bonuses);
			var user = RallyParams.RallyUser;
			user.SetFleet(Model.ActiveSelection.ToList(), FlightTime, power);
			user.SetState(RallyUserState.Ready);
			if (ViewParams.PreviousScreen == ScreenType.FleetSend)
			{
				QUATELORSystem.Instance.Back();
			}
			else
			{
				QUATELORSystem.Instance.ClearHistory();
				ShowUIScreen.ShowRallyScreen((GalaxyPlanet)RallyParams.GalaxyEntity);
			}
		}

		private void ExitRallyFleetSelection()
		{
			if (!RallyParams.RallyUser.HasFleet)
			{
				RallyParams.RallyModel.Ally.RemoveUser(RallyParams.RallyUser);
			}
			else
			{
				RallyParams.RallyUser.SetState(RallyUserState.Ready);
			}
		}

		private void SetRallyFleetState()
		{
			if (!IsRally)
			{
				return;
			}

			// The user stays in Prepare while choosing, and a fleet stored earlier is restored as
			// the selection.
			RallyParams.RallyUser.SetState(RallyUserState.Prepare);
			if (RallyParams.RallyUser.HasFleet)
			{
				Model.SetSelection(RallyParams.RallyUser.Fleet);
			}
		}
		
		/// <summary>
		/// Builds one entry per unit type in TotalUnits and caps each preset count at what is
		/// available; e.g. a preset of 10 with 6 on hand selects 6. Types absent from the preset
		/// get 0, and preset ids not in TotalUnits are dropped.
		/// </summary>
		private void SelectPreset(PresetSlot slot)
		{
			var selection = new List<UnitInfo>();
			foreach (var totalInfo in TotalUnits)
			{
				var presetInfo = slot.Units.FirstOrDefault(u => u.Id == totalInfo.Id);
				int count = 0; 
				if (presetInfo != null)
				{
					count = UnityEngine.Mathf.Min((int)presetInfo.Count, totalInfo.Count);
				}
				
				selection.Add(new UnitInfo{Id = totalInfo.Id, Count = count});
			}
			_model.SetSelection(selection);
			PresetSelected.Invoke(slot, selection);
		}
		
		private void OnUnitContainerChanged(ObservableUnitContainer.UnitChangedEventArgs changes)
		{
			_model.UpdateTotalUnits();
			UserFleetChanged.Invoke();
		}
		
		/// <summary>
		/// Sums the counts of all full-fleet units outside the Defense and Spy categories; a total
		/// of zero or less raises AllUnitsDestroyed.
		/// </summary>
		private void OnDefence()
		{
			var fleetContainer = GameClient.Instance.UserProvider.Fleet.FullFleet as ObservableUnitContainer;
			if (fleetContainer == null)
			{
				return;
			}

			var allUnits = fleetContainer.Units.Where(z => z.Params.Category != UnitParams.CategoryType.Defense && z.Params.Category != UnitParams.CategoryType.Spy).Sum(z => z.Count);

			if (allUnits <= 0)
			{
				AllUnitsDestroyed.Invoke();
			}
		}

		private void OnReconnect()
		{
			ResetScreen.Invoke();
		}

		private void OnSpeedChanged(float prev, float current)
		{
			SpeedChanged.Invoke();
		}

		/// <summary>
		/// A buff ending is reported through SpeedChanged, the same event the speed factor raises.
		/// </summary>
		private void OnBuffExpired(SA.Shared.Logic.Modules.UserLogic.Buffs.Buff buff)
		{
			SpeedChanged.Invoke();
		}
	}
}
