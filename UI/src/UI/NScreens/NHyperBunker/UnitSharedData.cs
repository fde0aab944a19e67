/*
 * Holds one bunker screen unit stack, with its id, category and hit points, and how many of it the
 * player has selected to move between the orbital fleet and the bunker. Setting the unit or the
 * selected count, and calling Flush, each raise OnChange. Listeners can then redraw. The cached
 * id, category and hit points are set only in the constructor, so they still name the original
 * unit type after the stack is replaced or flushed.
 */
using System;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;

namespace UI.NScreens.NHyperBunker
{
    /// <summary>
    ///     Class containing a Unit data and some additional stuff with controlling of units moving between bunker and orbital
    ///     fleets.
    /// </summary>
    public sealed class UnitSharedData
    {
        #region Fields

        private Unit _unit;
        private double _selectedCount;

        #endregion

        #region Constructors

        /// <summary>
        /// Reads unit.Id and unit.Params right away, so the unit passed in must not be null.
        /// </summary>
        public UnitSharedData(Unit unit)
        {
            CachedUnitId = unit.Id;
            CachedUnitCategoryType = unit.Params.Category;
            CachedHp = unit.Params.Hp;

            _unit = unit;
        }

        #endregion

        #region Events

        public event Action OnChange;

        #endregion

        #region Properties

        /// <summary>
        /// Stays as it was after Flush or a Unit swap, so callers such as SendPartial can still
        /// build a command from it.
        /// </summary>
        public string CachedUnitId { get; private set; }
        public UnitParams.CategoryType CachedUnitCategoryType { get; private set; }
        public long CachedHp { get; private set; }

        public bool IsEmpty
        {
            get { return _unit == null; }
        }

        /// <summary>
        /// Fires OnChange on every assignment, even when the value is unchanged.
        /// </summary>
        public double SelectedCount
        {
            get { return _selectedCount; }
            set
            {
                _selectedCount = value;
                OnChange.SafeInvoke();
            }
        }

        public int MaxCount
        {
            get { return _unit?.Count ?? 0; }
        }

        /// <summary>
        /// Truncates the selection before comparing, so 4.9 selected out of 4 counts as full. An
        /// empty holder with nothing selected also counts as full, because 0 equals 0.
        /// </summary>
        public bool IsFullySelected
        {
            get { return (int)_selectedCount == MaxCount; }
        }

        public Unit Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                OnChange.SafeInvoke();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Empties the holder: IsEmpty becomes true and MaxCount becomes 0. Subscribers are
        /// notified once, not once per field.
        /// </summary>
        public void Flush()
        {
            _unit = null;
            _selectedCount = 0;
            OnChange.SafeInvoke();
        }

        #endregion
    }
}
