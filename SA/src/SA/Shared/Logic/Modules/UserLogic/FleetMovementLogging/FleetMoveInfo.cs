/*
 * Bundles one fleet movement record: the operation kind, the units moved and the owner context,
 * exposed through read-only properties.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging
{
    public struct FleetMoveInfo
    {
        private readonly UnitMoveOperation _operation;
        /// <summary>
        /// Stores the caller's sequence as given, so a lazy query is evaluated again each time
        /// Units is enumerated.
        /// </summary>
        private readonly IEnumerable<IFleetUnit> _units;
        private readonly IUnitOwner _context;

        public FleetMoveInfo(UnitMoveOperation operation, IEnumerable<IFleetUnit> units, IUnitOwner context)
        {
            _operation = operation;
            _units = units;
            _context = context;
        }

        public UnitMoveOperation Operation => _operation;
        public IEnumerable<IFleetUnit> Units => _units;

        public IUnitOwner Context => _context;
    }
}
