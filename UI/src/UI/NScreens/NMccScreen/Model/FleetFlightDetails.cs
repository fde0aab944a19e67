/*
 * Adapts the player's own FleetFlight to IFlightDetails. Most properties read through to the
 * flight and its fleet on every access, so they follow the flight's current state. Buffs is built
 * once in the constructor and then kept. The list starts with target flight speed and duration
 * entries that carry no buff, followed by one entry per static boost type, each looked up in the
 * flight's applied buffs. Update is empty and this class never raises BoostsChanged, so the list
 * keeps its constructed contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NScreens.NMccScreen.Model
{
    public class FleetFlightDetails : IFlightDetails
    {
        public event Action BoostsChanged = () => { };

        private FleetFlight _fleetFlight;

        public FleetFlightDetails(FleetFlight fleetFlight)
        {
            _fleetFlight = fleetFlight;

            Buffs = GetBuffs();
        }

        public int Id { get { return _fleetFlight.Id; } }
        public PlanetId HomePlanetId { get { return _fleetFlight.HomePlanetId; } }
        public PlanetId TargetPlanetId { get { return _fleetFlight.TargetPlanetId; } }
        public Resources CargoResources { get { return _fleetFlight.Fleet.Resources; } }
        public decimal CargoCapacity { get { return _fleetFlight.Fleet.Capacity; } }
        public long FleetPower { get { return _fleetFlight.Fleet.TotalUnitsPower; } }
        public FlightStatusType Status { get { return _fleetFlight.Status; } }
        /// <summary>
        /// The fleet's units are converted on every read of this property.
        /// </summary>
        public List<UnitInfo> Units { get { return _fleetFlight.Fleet.ConvertUnitsToUnitsInfo(); } }
        public DateTime TimeFlightEnded { get { return _fleetFlight.TimeFlightEnded; } }
        public List<IBoostInfo> Buffs { get; private set; }
        public bool FlightFinished { get { return !FlightHelper.IsFlightActive(_fleetFlight); } }

        public void Update()
        {
            
        }

        private List<IBoostInfo> GetBuffs()
        {
            // The speed and duration entries come first and get a null buff, unlike the
            // foreign-flight version, which looks both up.
            List<IBoostInfo> result = new List<IBoostInfo> 
            {
                new UserBoostInfo(GameParameters.BoostTypes.TargetFlightSpeed, null),
                new UserBoostInfo(GameParameters.BoostTypes.TargetFlightDuration, null)
            };

            // Adds one entry per type in Flight.StaticBoosts, keeping that order. Cast turns the
            // UserBoostInfo sequence into IBoostInfo for AddRange.
            IEnumerable<IBoostInfo> additionalBoosts = Flight.StaticBoosts
                .Select(type => new UserBoostInfo(type, 
                        PublicBuffHelper.GetBuff(_fleetFlight.AppliedBuffs, type)))
                .Cast<IBoostInfo>();
            result.AddRange(additionalBoosts);

            return result;
        }
    }
}
