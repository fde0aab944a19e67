/*
 * Read-only model of one flight: home and target planets, cargo and capacity, fleet power, status,
 * units, end time and buffs, with an Update method.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NScreens.NMccScreen.Model
{
    public interface IFlightDetails
    {
        /// <summary>
        /// Carries no arguments, so subscribers read Buffs again themselves.
        /// </summary>
        event Action BoostsChanged;

        int Id { get; }

        PlanetId HomePlanetId { get; }
        PlanetId TargetPlanetId { get; }

        Resources CargoResources { get; }
        decimal CargoCapacity { get; }

        long FleetPower { get; }

        FlightStatusType Status { get; }
        List<UnitInfo> Units { get; }
        DateTime TimeFlightEnded { get; }

        List<IBoostInfo> Buffs { get; }

        bool FlightFinished { get; }

        void Update();
    }
}
