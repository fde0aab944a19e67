/*
 * Keeps the client's table of flights seen in the galaxy, each tagged with a category, plus
 * per-planet tallies of where the user's own flights start and end. Flight lists and reports come
 * in through UpdateFlightsInfo, which skips finished flights and merges the rest by Id and home
 * planet, letting the higher category win. Any change marks the fleet line controller dirty so
 * that it redraws. Update evicts flights whose end time has passed and raises Removed for each
 * one. Init hooks the user's flight added and removed events that feed the tallies, and Uninit
 * unhooks them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Client.Helpers;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;
using SA.Shared.Logic.Utilities;

namespace Client.Wrappers
{
    public class ClientFlightsStore : ClientBase
    {
        /// <summary>
        /// Declaration order is a priority: UpdateKnownFlight compares these values, so a flight
        /// stored as EnemyToCorporation is never downgraded to Corporation, and neither is ever
        /// downgraded to Common. Common is also the default value, so it is what GetType reports
        /// for unknown flights.
        /// </summary>
        public enum FlightsType
        {
            Common,
            Corporation,
            EnemyToCorporation
        }

        /// <summary>
        /// Every flight the client shows in the galaxy, keyed by the flight object and tagged with
        /// its category; entries that are not IFlight stay here but are dropped by the IFlight
        /// queries.
        /// </summary>
        private readonly Dictionary<IFlightBasicInfo, FlightsType> _galaxyFlights = new Dictionary<IFlightBasicInfo, FlightsType>();
        private readonly HashSet<PlanetId> _incomingFlightsEntities = new HashSet<PlanetId>();
        private readonly HashSet<PlanetId> _outgoingFlightsEntities = new HashSet<PlanetId>();
        /// <summary>
        /// Number of the user's flights using each planet; the matching set holds exactly the
        /// planets whose count is above zero.
        /// </summary>
        private readonly Dictionary<PlanetId, int> _incomingFlightsCounts = new Dictionary<PlanetId, int>();
        private readonly Dictionary<PlanetId, int> _outgoingFlightsCounts = new Dictionary<PlanetId, int>();

        public override void Init( User user, bool newRegistration )
        {
            base.Init( user, newRegistration );

            // These handlers keep the planet tallies in step with the user's own flight list, not
            // with _galaxyFlights.
            user.Flights.OnFlightAdded   += AddRelated;
            user.Flights.OnFlightRemoved += RemoveRelated;
        }

        public override void Uninit()
        {
            // Unhooked before base.Uninit so no event can reach the tallies during teardown.
            User.Flights.OnFlightAdded   -= AddRelated;
            User.Flights.OnFlightRemoved -= RemoveRelated;

            base.Uninit();
        }

        public FlightsType GetType( IFlightBasicInfo flight )
        {
            FlightsType type;
            // An unknown flight leaves type at its default, Common.
            _galaxyFlights.TryGetValue( flight, out type );

            return type;
        }

        public IEnumerable<IFlight> GetCorporationFlights()
        {
            // OfType drops any Corporation entry whose key is only an IFlightBasicInfo.
            return _galaxyFlights.Where( x => x.Value == FlightsType.Corporation ).Select( x => x.Key ).OfType<IFlight>();
        }

        public IEnumerable<IFlight> GetCorporationForeignAttackFlights()
        {
            return _galaxyFlights.Where( x => x.Value == FlightsType.EnemyToCorporation ).Select( x => x.Key ).OfType<IFlight>();
        }

        public List<IFlight> ForeignAttackFlights
        {
            get
            {
                // Reads the table of the global client's FlightsStore, not of this instance.
                GameClientController game = GameClient.Instance;
                var result = new List<IFlight>();
                foreach ( KeyValuePair<IFlightBasicInfo, FlightsType> entity in game.FlightsStore._galaxyFlights )
                {
                    var flight = entity.Key as IFlight;
                    if ( flight == null )
                        continue;
                    // Only attack and general espionage missions count, and only when they target
                    // one of the user's planets.
                    if ( flight.Mission == FlightMissionType.Attack || flight.Mission == FlightMissionType.GeneralEspionage )
                    {
                        if ( game.User.Planets.Contains( flight.TargetPlanetId ) )
                            result.Add( flight );
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Rebuilds the whole ForeignAttackFlights list on every read.
        /// </summary>
        public int InteractiveFlightsCount { get { return ForeignAttackFlights.Count; } }

        public void AddGalaxyFlight( IFlight flight )
        {
            _galaxyFlights.AddOrReplace( flight, FlightsType.Common );
        }

        public void RemoveGalaxyFlight( IFlight flight )
        {
            _galaxyFlights.Remove( flight );

            // Removed fires here whether or not the flight was in the table, unlike Remove.
            Removed.NullCheckInvoke( flight );
        }

        public void ClearCorporationFlights()
        {
            // ToList takes a snapshot so entries can be removed while looping; no Removed event is
            // raised for them.
            var corpFlights = _galaxyFlights.Where( x => x.Value == FlightsType.Corporation || x.Value == FlightsType.EnemyToCorporation ).ToList();
            foreach ( KeyValuePair<IFlightBasicInfo, FlightsType> flightInfo in corpFlights )
            {
                _galaxyFlights.Remove( flightInfo.Key );
            }
        }

        public bool IsKnownGalaxyFlight( IFlight flight )
        {
            return _galaxyFlights.ContainsKey( flight );
        }

        public bool HasEqualFlight( IFlight flight )
        {
            return _galaxyFlights.Any( x => FlightHelper.FlightEquals( x.Key as IFlight, flight ) );
        }

        public bool IsIncomingFlightEntity( PlanetId id )
        {
            return _incomingFlightsEntities.Contains( id );
        }

        public bool IsOutcomingFlightEntity( PlanetId id )
        {
            return _outgoingFlightsEntities.Contains( id );
        }

        public IEnumerable<IFlight> GetWhere( Func<IFlightBasicInfo, bool> predicate )
        {
            // Filters first, so the predicate also sees entries that OfType then drops.
            return _galaxyFlights.Keys.Where( predicate ).OfType<IFlight>();
        }

        public IEnumerable<IFlight> GetWhere( Func<IFlightBasicInfo, FlightsType, bool> predicate )
        {
            return _galaxyFlights.Where( x => predicate( x.Key, x.Value ) ).Select( x => x.Key ).OfType<IFlight>();
        }

        public IEnumerable<IFlightBasicInfo> GetForeignFlights()
        {
            // Returns Common entries as stored, including those that are not IFlight.
            return _galaxyFlights.Where( x => x.Value == FlightsType.Common ).Select( x => x.Key );
        }

        private void AddRelated( IFlightBasicInfo flight )
        {
            // A flight from the user's home planet adds nothing to the incoming tally, and one to
            // it adds nothing to the outgoing tally.
            if ( flight.HomePlanetId != User.HomePlanetId )
            {
                AddCount( _incomingFlightsCounts, _incomingFlightsEntities, flight.HomePlanetId );
            }

            if ( flight.TargetPlanetId != User.HomePlanetId )
            {
                AddCount( _outgoingFlightsCounts, _outgoingFlightsEntities, flight.TargetPlanetId );
            }
        }

        /// <summary>
        /// Releases both endpoints. A planet stays recorded while another flight still uses it.
        /// </summary>
        private void RemoveRelated( IFlightBasicInfo flight )
        {
            RemoveCount( _incomingFlightsCounts, _incomingFlightsEntities, flight.HomePlanetId );
            RemoveCount( _outgoingFlightsCounts, _outgoingFlightsEntities, flight.TargetPlanetId );
        }

        private static void AddCount( Dictionary<PlanetId, int> counts, HashSet<PlanetId> set, PlanetId id )
        {
            int count;
            // A missing key leaves count at zero, so the first flight stores 1.
            counts.TryGetValue( id, out count );
            counts[id] = count + 1;
            set.Add( id );
        }

        private static void RemoveCount( Dictionary<PlanetId, int> counts, HashSet<PlanetId> set, PlanetId id )
        {
            int count;
            // A planet that was never counted is ignored.
            if ( !counts.TryGetValue( id, out count ) )
                return;
            // Example: two flights from planet P give a count of 2; removing one leaves 1 and P
            // stays in the set; removing the second drops P from both.
            if ( count > 1 )
            {
                counts[id] = count - 1;
                return;
            }
            counts.Remove( id );
            set.Remove( id );
        }

        public void ClearAll()
        {
            // Only the flight table is cleared: the planet tallies stay, and Removed is not
            // raised.
            if ( _galaxyFlights != null )
                _galaxyFlights.Clear();
            Game.GlobalMode.Visual.Fleets.FleetLineController.IsDirty = true;
        }

        public bool RemoveOwnFlight( IFlightBasicInfo flight )
        {
            // Need for ownClient flights, because real flight (which we need to remove) is not equal sentFlight 
            List<IFlightBasicInfo> toRemove = null;
            foreach ( var entity in _galaxyFlights )
            {
                // Matches on Id and home planet, since reference or dictionary equality would miss
                // the sent copy.
                if ( entity.Key.Id == flight.Id && entity.Key.HomePlanetId == flight.HomePlanetId )
                {
                    if ( toRemove == null )
                        toRemove = new List<IFlightBasicInfo>();
                    toRemove.Add( entity.Key );
                }
            }
            // True when at least one match was removed; unlike Remove, no Removed event is raised.
            bool isRemoved = false;
            if ( toRemove != null )
            {
                isRemoved = true;
                foreach ( var flightToRemove in toRemove )
                {
                    _galaxyFlights.Remove( flightToRemove );
                }
            }

            return isRemoved;
        }

        public event Action<IFlightBasicInfo> Removed;

        public bool Remove( IFlightBasicInfo flight )
        {
            // Removed fires only when an entry was actually there.
            if ( _galaxyFlights.Remove( flight ) )
            {
                Removed.NullCheckInvoke( flight );
                return true;
            }

            return false;
        }

        public override void Update()
        {
            base.Update();

            // Obtain and iterate list, avoid "collection was modified" exception
            var finishedFlights = _galaxyFlights.Where(x => x.Key != null && x.Key.TimeFlightEnded <= SharedTime.Instance.Now).ToList();

            // Remove flight from list
            foreach (var entity in finishedFlights)
            {
                // Going through Remove makes every expired flight raise Removed.
                Remove(entity.Key);
            }
        }

        private bool UpdateKnownFlights( IEnumerable<IFlightBasicInfo> flightsInfos, FlightsType type )
        {
            int finishedCount = 0;
            bool isUpdated = false;
            foreach ( IFlightBasicInfo flightInfo in flightsInfos )
            {
                var flightStatus = flightInfo as IFlight;

                // Both Done flights and flights whose end time has passed are counted and skipped,
                // never stored.
                if ( flightStatus != null && flightStatus.Status == FlightStatusType.Done )
                {
                    finishedCount++;
                    continue;
                }

                //sometimes we receive finished flights. and as a result it's shown in galaxy for a some time
                if ( SharedTime.Instance.Now >= flightInfo.TimeFlightEnded )
                {
                    finishedCount++;
                    continue;
                }

                // The call comes before the ||, so it runs for every flight even after an earlier
                // update returned true.
                isUpdated = UpdateKnownFlight( flightInfo, type ) || isUpdated;
            }

            // A batch with more than five finished flights is logged as a warning.
            if ( finishedCount > 5 && uLogger.CanSendLog( uLogLevel.Warning ) )
                uLogger.Log( "Received " + finishedCount + " finished flights. This might indicate the leak on server.", uLogLevel.Warning );

            return isUpdated;
        }

        private bool UpdateKnownFlight( IFlightBasicInfo target, FlightsType type )
        {
            // When nothing matches, FirstOrDefault returns a default pair whose Key is null.
            KeyValuePair<IFlightBasicInfo, FlightsType> found = _galaxyFlights.FirstOrDefault( x => x.Key.Id == target.Id && x.Key.HomePlanetId.Equals( target.HomePlanetId ) );

            IFlightBasicInfo flight = found.Key;
            // Example: a flight stored as Corporation (1) and received again as Common (0) gives 0
            // < 1, so the stored entry stays and false is returned; received as EnemyToCorporation
            // (2), it replaces the entry.
            if ( flight != null && type < found.Value )
                return false;

            // The old key is removed first so a new object with the same Id and home planet cannot
            // leave a second entry; no Removed event is raised for this swap.
            if ( flight != null )
                _galaxyFlights.Remove( flight );

            _galaxyFlights.AddOrReplace( target, type );

            return true;
        }

        public bool HasFlight( FlightReportInfo target )
        {
            return _galaxyFlights.Any( x => x.Key.Id == target.Id && x.Key.HomePlanetId.Equals( target.HomePlanetId ) );
        }

        private bool RemoveKnownFlight( FlightReportInfo target )
        {
            IFlightBasicInfo flight = _galaxyFlights.FirstOrDefault( x => x.Key.Id == target.Id && x.Key.HomePlanetId.Equals( target.HomePlanetId ) ).Key;
            // Goes through Remove, so a canceled flight raises Removed.
            return flight != null && Remove( flight );
        }

        public void UpdateFlightsInfo( IEnumerable<IFlightBasicInfo> flightsInfos, FlightsType type )
        {
            if ( UpdateKnownFlights( flightsInfos, type ) )
            {
                Game.GlobalMode.Visual.Fleets.FleetLineController.IsDirty = true;
            }
        }

        public void UpdateFlightsInfo( Report report )
        {
            bool isUpdated = false;
            var espionageReport = report as FleetEspionageReport;
            if ( espionageReport != null )
            {
                if ( espionageReport.OutgoingFlights != null )
                {
                    // Espionage flights always enter as Common, so they never downgrade an entry
                    // that is already tagged with a higher category.
                    isUpdated = UpdateKnownFlights( espionageReport.OutgoingFlights.ToArray(), FlightsType.Common );
                }
                if ( espionageReport.IncomingFlights != null )
                {
                    // Written after the call so the incoming list is merged even when the outgoing
                    // list changed something.
                    isUpdated = UpdateKnownFlights( espionageReport.IncomingFlights.ToArray(), FlightsType.Common ) || isUpdated;
                }
            }
            else
            {
                var warningReport = report as WarningReport;
                if ( warningReport != null )
                {
                    isUpdated = UpdateKnownFlight( warningReport.Flight, FlightsType.Common );
                }
                else
                {
                    var warningCanceledReport = report as WarningCanceledReport;
                    if ( warningCanceledReport != null )
                    {
                        // Any report type other than these three leaves the table unchanged and
                        // nothing is redrawn.
                        isUpdated = RemoveKnownFlight( warningCanceledReport.CanceledFlight );
                    }
                }
            }

            if ( isUpdated )
            {
                Game.GlobalMode.Visual.Fleets.FleetLineController.IsDirty = true;
            }
        }
    }
}
