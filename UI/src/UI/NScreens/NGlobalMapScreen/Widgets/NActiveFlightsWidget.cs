/*
 * Drives a map widget that counts the user's active flights and flags incoming foreign attack or
 * espionage flights. OnEnable subscribes to flight, building, report and reconnect events and
 * starts a FlightRefreshScheduler; OnDisable removes those subscriptions. Loaded foreign flights
 * are filtered to performing attacks and espionage. The badge counts only those not already
 * present at the last button click. Refresh runs on each event and from Update whenever 1.5
 * seconds have passed since the last one; it recolors the background, sets the badge and label,
 * and hides the widget when there is nothing to show.
 */
using Client.Helpers;
using System.Linq;
using Client.Monitors;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using UI.Helpers;
using UI.NScreens.NMccScreen.Model;
using UnityEngine;


using Client.Base;
using SA.Shared.Logic.Transferable;

namespace UI.NScreens.NGlobalMapScreen.Widgets
{
	public class NActiveFlightsWidget : GameEventsMonoBehaviourMonitor
	{
		[SerializeField]
		private NBaseButton _button;
		[SerializeField]
		private UILabel _flightsCountLabel;
		[SerializeField]
		private QUATELORNotificationCounter _notificationCounter;

		[SerializeField]
		private AnimatedColor _bgSpriteAnimatedColor;
		[SerializeField]
		private Color _bgDefaultColor;
		[SerializeField]
		private Color _bgHostileColor;

		[SerializeField]
		private FlightsEventsMonitor _flightsEventMonitor = new FlightsEventsMonitor();
		/// <summary>
		/// Foreign flights kept after filtering; null until the scheduler first delivers a list.
		/// </summary>
		private FlightPublicInfo[] _foreignFlights = null;

		private FlightRefreshScheduler _refreshScheduler = null;

		/// <summary>
		/// True between OnEnable and OnDisable; Update does nothing while it is false.
		/// </summary>
		private bool _shown = false;
        /// <summary>
        /// Badge value: the number of filtered foreign flights whose ids are not in
        /// _cachedForeignFlights.
        /// </summary>
        private int _foreignFlightsCount = 0;
        /// <summary>
        /// Ids of the foreign flights present at the last button click; Refresh drops it when the
        /// widget becomes hidden, so a later wave is counted in full.
        /// </summary>
        private int[] _cachedForeignFlights = null;

		private UIWidget _widget;
		private UIWidget Widget
		{
			get
			{
				// Fetches the UIWidget on this object once and reuses it afterwards.
				return _widget ?? (_widget = this.GetComponent<UIWidget>());
			}
		}	

		#region Unity handlers
		/// <summary>
		/// Handles behaviour on enable.
		/// </summary>
		private void OnEnable()
		{
			_shown = true;
			Init();

			_button.OnPostponedClick += ButtonClicked;
            if (User != null && User.Flights != null)
			{
				if (User.Flights != null)
				{
					User.Flights.OnFlightAdded += OnFlightsChangeHandler;
					User.Flights.OnFlightRemoved += OnFlightsChangeHandler;
				}
				if (User.Context != null && User.Context.LocalMapWarnings != null)
				{
					User.Context.LocalMapWarnings.BuildingCompletedEvent += OnBuildingCompleted;
				}
			}
			if (GameClient.Instance != null && GameClient.Instance.ReportStore != null)
            {               
                GameClient.Instance.ReportStore.OnReportApplied += OnReportApplied;            
            }

            // A false Refresh means client data is not ready yet, so the widget starts fully
            // transparent.
            if (!Refresh())
            {
                Widget.alpha = 0f;
            }
		
			_flightsEventMonitor.OnForeignFlighsChanged += ForeignFlightsChanged;
			_flightsEventMonitor.OnReconnectPerformed += ReconnectPerformed;
			_flightsEventMonitor.Activate();
			
			// The scheduler is created once and kept across enable cycles; only the
			// ForeignFlightsLoaded subscription is added and removed.
			if (_refreshScheduler == null)
			{
				_refreshScheduler = new FlightRefreshScheduler(1f);
			}
			_refreshScheduler.ForeignFlightsLoaded += ForeignFlightsLoaded;

			// Requests foreign flights at once so the badge fills without waiting for an event.
			_refreshScheduler.RequestRefresh();			
		}

		/// <summary>
		/// Handles behaviour on disable.
		/// </summary>
		private void OnDisable()
		{
			_shown = false;
			Uninit();

			_button.OnPostponedClick -= ButtonClicked;
            if (User != null && User.Flights != null)
            {
                if (User.Flights != null)
                {
                    User.Flights.OnFlightAdded -= OnFlightsChangeHandler;
                    User.Flights.OnFlightRemoved -= OnFlightsChangeHandler;                 
                }
                
                if (User.Context != null && User.Context.LocalMapWarnings != null)
                {
                    User.Context.LocalMapWarnings.BuildingCompletedEvent -= OnBuildingCompleted;
                }
            }
			if (GameClient.Instance != null && GameClient.Instance.ReportStore != null)
            {               
                GameClient.Instance.ReportStore.OnReportApplied -= OnReportApplied;            
            }


			_flightsEventMonitor.OnForeignFlighsChanged -= ForeignFlightsChanged;
			_flightsEventMonitor.OnReconnectPerformed -= ReconnectPerformed;
			_flightsEventMonitor.Deactivate();

			_refreshScheduler.ForeignFlightsLoaded -= ForeignFlightsLoaded;
		}
		#endregion

		private void ReconnectPerformed()
		{
			RefreshForeignFlights();
		}

		private void ForeignFlightsChanged()
		{
			RefreshForeignFlights();
		}

		private void RefreshForeignFlights()
		{			
			_refreshScheduler.RequestRefresh();
		}

		/// <summary>
		/// Keeps only performing Attack and GeneralEspionage flights. With a non-empty cache it
		/// counts flights whose Id is not cached: loaded ids 5, 7, 9 with cache 5, 7 give a count
		/// of 1. With no cache every kept flight counts.
		/// </summary>
		private void ForeignFlightsLoaded(FlightPublicInfo[] flights)
		{
			_foreignFlights = flights.Where(f => (f.Status == FlightStatusType.Performing) &&
								  (f.Mission == FlightMissionType.Attack ||
									f.Mission == FlightMissionType.GeneralEspionage)).ToArray();

            _foreignFlightsCount = 0;
            // Filter by cached foreign flights
            if (_cachedForeignFlights != null && _cachedForeignFlights.Length > 0)
            {
                for (int i = 0; i < _foreignFlights.Length; ++i)
                {
                    bool found = false;
                    for (int j = 0; j < _cachedForeignFlights.Length; ++j)
                    {
                        if (_foreignFlights[i].Id == _cachedForeignFlights[j])
                        {
                            found = true;
                        }
                    }

                    if (!found)
                    {
                        _foreignFlightsCount++;
                    }
                }
            }

            // Cache is empty, no need to filter
            if ((_cachedForeignFlights == null || _cachedForeignFlights.Length == 0) && _foreignFlights != null)
            {
                _foreignFlightsCount = _foreignFlights.Length;
            }
			Refresh();
		}

		#region UI Events
		/// <summary>
		/// Opens the fleet-flight screen, then stores the ids of the current foreign flights as
		/// seen and zeroes the badge count, so later loads count only flights not in that list.
		/// </summary>
		private void ButtonClicked()
		{
            ShowUIScreen.ShowFleetFlightScreen(false);

            if (_foreignFlights != null)
            {
                _cachedForeignFlights = new int[_foreignFlights.Length];
                for (int i = 0; i < _cachedForeignFlights.Length; ++i)
                {
                    _cachedForeignFlights[i] = _foreignFlights[i].Id;
                }
            }

            _foreignFlightsCount = 0;
		}
		#endregion

		/// <summary>
		/// Refreshes only when the completed building's first level info has the MCC
		/// specialization; when no info is found or the specialization differs, nothing happens.
		/// </summary>
		private void OnBuildingCompleted(User user, UserPlanet userPlanet, Construction construction)
		{
			BuildingParams buildingParams = GameParams.Instance.GetBuildingLevelsInfo(construction.ToInfo().BuildingId).FirstOrDefault().Value;
			if (buildingParams == null || buildingParams.Specialization != BuildingParams.SpecializationType.MCC)
			{
				return;
			}
			Refresh();
		}

		/// <summary>
		/// Handles behaviour on flights change.
		/// </summary>
		/// <param name="flight">Flight.</param>
		private void OnFlightsChangeHandler(IFlight flight)
		{
			Refresh();
		}

		/// <summary>
		/// Handles behaviour on report applied.
		/// </summary>
		/// <param name="report">Report.</param>
		private void OnReportApplied(Report report)
		{
			Refresh();
		}

		#region UI

        /// <summary>
        /// Time.time of the last Refresh call; Update compares against it to decide when to poll
        /// again.
        /// </summary>
        private float _lastUpdateS;

		/// <summary>
		/// Returns false without touching the UI when the client, flight provider or user planet is
		/// missing. Otherwise the background turns hostile if any filtered foreign flight exists,
		/// and the badge shows the unseen count. The label shows the user's flights not past
		/// mission overtime.
		/// </summary>
		public bool Refresh()
		{
			_lastUpdateS = Time.time;

			if (GameClient.Instance == null)
			{
				return false;
			}

			Client.Base.GameClientController client = GameClient.Instance;
			if (client.UserProvider == null || client.UserProvider.Flights == null)
			{
				return false;
			}

			if (client.PlanetProvider == null || client.PlanetProvider.UserPlanet == null)
			{
				return false;
			}

			int foreignCount = _foreignFlights != null ? _foreignFlights.Length : 0;
			_bgSpriteAnimatedColor.Color = (foreignCount > 0) ? _bgHostileColor : _bgDefaultColor;
            _notificationCounter.Set(_foreignFlightsCount, 1f);

			int active = client.User.Flights.Flights.Count(f => !FlightHelper.IsMissionOvertime(f));
			int hostile =
				   client.FlightsStore.ForeignAttackFlights
					.Where(flight =>
					{
						   var entity = client.User.Galaxy.GetEntity(flight.TargetPlanetId);
						   return entity != null && !entity.IsNpc && !entity.IsAlly(client.User);
					})
					.Count();

			// Visible when the user has an active flight or any filtered foreign flight exists;
			// when hidden, the seen-ids cache is cleared.
			bool visible = (active > 0 || foreignCount > 0);
            
            if (!visible)
            {
                _cachedForeignFlights = null;
            }

			Widget.alpha = visible ? 1 : 0;
			// Shows an empty label rather than 0 when no flight is active.
			_flightsCountLabel.text = active > 0 ? active.ToString() : string.Empty;
			return true;
		}
		#endregion

        #region Auto Update Flights
        private void Update()
        {
            if (!_shown)
            {
                return;
            }

            _refreshScheduler.Update();
            // The scheduler is ticked every frame, and a full Refresh also runs once more than 1.5
            // seconds have passed since the last one.
            if (Time.time - _lastUpdateS > 1.5f)
            {
                Refresh();
            }
        }
        #endregion
	}
}
