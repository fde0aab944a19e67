/*
 * Describes a fleet for combat. It exposes its units as a read-only collection, unit counts by
 * specialization or by category, power totals, and nested sub-fleets of the same interface.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public interface ICombatFleet
    {
        ReadOnlyCollection<Fleet.Unit> Units { get; }
        
        /// <summary>
        /// The two overloads differ only by their enum parameter type, so the type of the argument
        /// picks which count is returned.
        /// </summary>
        int GetUnitsCountOfType(UnitParams.SpecializationType specialization);
        
        int GetUnitsCountOfType(UnitParams.CategoryType type);
        
        long TotalUnitsPower { get; }
        
        long ShipUnitsPower { get; }
        
        long DefenseUnitsPower { get; }
        
        IEnumerable<ICombatFleet> SubFleets { get; }
    }
}
