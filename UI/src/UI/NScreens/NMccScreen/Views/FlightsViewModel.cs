/*
 * Keeps a sorted list of active flights for the screen by merging the player's own flights with
 * foreign flights supplied by a refresh scheduler. Model events for user flights and espionage
 * rebuild the user list at once, while foreign-flight changes only ask the scheduler to refresh;
 * its ForeignFlightsLoaded callback later replaces the foreign list. Both paths end in
 * UpdateActualFlights, which compares the combined list with the displayed one, sorts the result
 * and raises FlightsChanged. OnActivated must run before UpdateCurrentFlights, because it creates
 * the scheduler that each call advances.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Client.Helpers;
using QUATELOR.Common.BaseMVVM;
using SA.Common;
using SA.Shared.Logic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Transferable;
using UI.NScreens.NMccScreen.Model;
using UI.NScreens.ShipyardScreen.States;

namespace UI.NScreens.NMccScreen.Views
{
	public class FlightsViewModel : ViewModelBase<ViewParams<int>, FlightsEventsMonitor>
	{
		/// <summary>
		/// Starts as an empty delegate, so raising it with no subscribers does not throw.
		/// </summary>
		public event Action FlightsChanged = () => { };
		/// <summary>
		/// Passed to the FlightRefreshScheduler constructor, so its unit is whatever that scheduler
		/// uses.
		/// </summary>
		private const float ForeignFlightsRefreshInterval = 1f;

		/// <summary>
		/// This instance is edited in place by UpdateActualFlights and returned as is by Flights,
		/// but OnActivated replaces it, so a reference held across activations keeps the old list.
		/// </summary>
		private List<IFlight> _flights = new List<IFlight>();
		private List<IFlight> _userFlights = new List<IFlight>();
		private List<IFlight> _enemyFlights = new List<IFlight>();
		/// <summary>
		/// Stays null until OnActivated, so UpdateCurrentFlights or a foreign refresh before
		/// activation would throw.
		/// </summary>
		private FlightRefreshScheduler _refreshScheduler = null;
		/// <summary>
		/// Used for all membership checks, so flights match by this comparer's equality, not by
		/// reference.
		/// </summary>
		private readonly FlightEqualityComparer _flightComparer = new FlightEqualityComparer();

		public List<IFlight> Flights => _flights;
		public bool HasFlights => _flights.Count > 0;

		public void UpdateCurrentFlights()
		{
			// The full comparison runs only when a displayed flight has stopped being active;
			// otherwise a call costs one scan plus the scheduler tick.
			bool isAnyFlightOutdated = _flights.Any(f => !FlightHelper.IsFlightActive(f));
			if (isAnyFlightOutdated)
			{
				UpdateActualFlights();
			}

			_refreshScheduler.Update();
		}

		protected override void Subscribe()
		{
			base.Subscribe();
			Model.OnUserFlightsChanged += RefreshUserFlights;
			Model.OnForeignFlighsChanged += RefreshForeignFlights;
			Model.OnReconnectPerformed += OnReconnectPerformed;
			Model.OnEspionageComplete += RefreshUserFlights;
		}

		protected override void Unsubscribe()
		{
			base.Unsubscribe();
			Model.OnUserFlightsChanged -= RefreshUserFlights;
			Model.OnForeignFlighsChanged -= RefreshForeignFlights;
			Model.OnReconnectPerformed -= OnReconnectPerformed;
			Model.OnEspionageComplete -= RefreshUserFlights;
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			// Each activation starts from empty lists and a fresh scheduler, so flights from an
			// earlier activation are not kept.
			_flights = new List<IFlight>();
			_userFlights = new List<IFlight>();
			_enemyFlights = new List<IFlight>();
			_refreshScheduler = new FlightRefreshScheduler(ForeignFlightsRefreshInterval);
			_refreshScheduler.ForeignFlightsLoaded += OnForeignFlightsLoaded;

			RefreshUserFlights();
			RefreshForeignFlights();
		}

		protected override void OnDeactivated()
		{
			base.OnDeactivated();

			// Detaches this activation's scheduler; the next activation creates and subscribes a
			// new one.
			_refreshScheduler.ForeignFlightsLoaded -= OnForeignFlightsLoaded;
		}

		private void RefreshUserFlights()
		{
			// Only flights that are still active and not past their mission time are kept from the
			// client's current flights.
			_userFlights = GameClient
				.Instance
				.UserProvider
				.Flights
				.CurrentFlights
				.Where(f => f.IsFlightActive() && !FlightHelper.IsMissionOvertime(f))
				.ToList();

			UpdateActualFlights();
		}

		private void RefreshForeignFlights()
		{
			_refreshScheduler.RequestRefresh();
		}

		/// <summary>
		/// Sorts by mission weight ascending, with missions missing from the table counted as 0,
		/// then flights from the user's own planets first, then earlier end time first. For weights
		/// 2 and 5 the result is -3, so the first flight comes first.
		/// </summary>
		private int CompareFlights(IFlight first, IFlight second)
		{
			int missionWeightDiff = FlightHelper.MissionWeights.GetValueOrDefault(first.Mission, 0) -
			                        FlightHelper.MissionWeights.GetValueOrDefault(second.Mission, 0);

			if (missionWeightDiff != 0)
			{
				return missionWeightDiff;
			}

			bool isHomePlanetOfFirstOwn = GameClient.Instance.User.Planets.Contains(first.HomePlanetId);
			bool isHomePlanetOfSecondOwn = GameClient.Instance.User.Planets.Contains(second.HomePlanetId);

			if (isHomePlanetOfFirstOwn != isHomePlanetOfSecondOwn)
			{
				return isHomePlanetOfFirstOwn ? -1 : 1;
			}

			return first.TimeFlightEnded.CompareTo(second.TimeFlightEnded);
		}

		private void OnForeignFlightsLoaded(FlightPublicInfo[] foreignFlights)
		{
			// Drops loaded results that arrive while the view model is inactive.
			if (!IsActive)
			{
				return;
			}

			// Replaces all previous foreign flights with the loaded array.
			_enemyFlights = new List<IFlight>(foreignFlights);
			UpdateActualFlights();
		}

		private void UpdateActualFlights()
		{
			// Rebuilt on every call from both sources, user flights first.
			List<IFlight> actualFlights = new List<IFlight>(_userFlights);
			actualFlights.AddRange(_enemyFlights);

			// новые флоты
			List<IFlight> newFlights = actualFlights.Where(
					f => !_flights.Contains(f, _flightComparer)
					     && f.IsFlightActive())
				.ToList();

			// устаревшие флоты
			List<IFlight> oldFlights = _flights.Where(
					f => !actualFlights.Contains(f, _flightComparer)
					     || !f.IsFlightActive())
				.ToList();

			// The removed items are taken from _flights itself, so Remove finds each one there.
			newFlights.ForEach(f => _flights.Add(f));
			oldFlights.ForEach(f => _flights.Remove(f));

			// Sorts on every call, even when nothing was added or removed.
			_flights.Sort(CompareFlights);
			// An empty list raises the event on every call, even if nothing changed.
			if (newFlights.Count > 0 || oldFlights.Count > 0 || _flights.Count == 0)
			{
				FlightsChanged();
			}
		}

		/// <summary>
		/// A reconnect reloads both sources, since either may be stale.
		/// </summary>
		private void OnReconnectPerformed()
		{
			RefreshUserFlights();
			RefreshForeignFlights();
		}
	}
}
