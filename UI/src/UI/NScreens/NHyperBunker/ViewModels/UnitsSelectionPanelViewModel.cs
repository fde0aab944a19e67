/*
 * Supports the panel where a player picks part of one unit stack to move between orbit and the
 * bunker. It measures the free bunker volume and turns it into a percentage cap for a stack.
 * SendPartial queues the chosen amount as a bunker update command after resetting the shared
 * selection. Unit params are looked up once per id and kept for the life of the view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.ModelsProviders;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Commands;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;

namespace UI.NScreens.NHyperBunker.ViewModels
{
    public class UnitsSelectionPanelViewModel : ViewModelBase<ViewParamsBase, UserModelProvider>
    {
        /// <summary>
        /// Maps unit id to params so repeated lookups in the loop do not go back to GameParams.
        /// </summary>
        private readonly Dictionary<string, UnitParams> _cachedParams = new Dictionary<string, UnitParams>();

        #region Properties
        private List<Unit> UnitsInBunker
        {
            get { return Model.UserPlanetData.BunkerBuilding.Fleet.Units.ToList(); }
        }

        private double BunkerMaxVolume
        {
            get { return Model.UserPlanetData.ProtectedFleet; }
        }

        /// <summary>
        /// Counts all units in the bunker, Defense included, at base volume with no bonuses.
        /// </summary>
        public double BunkerVolumeLeft
        {
            get
            {
                long bunkerVolumeCurrent = UnitsInBunker.Sum(ship => ship.Params.Units * ship.Count);
                return BunkerMaxVolume - bunkerVolumeCurrent;
            }
        }
        #endregion

        /// <summary>
        /// Returns a percentage of the stack, not a count. It counts units while their total volume
        /// stays strictly below the free space. For example, with 10 units of volume 5 and 23 free,
        /// it stops at 4 because 25 ≥ 23, giving 4 * 100 / 10 = 40. The division is integer
        /// division, and a 0 result is raised to 1.
        /// </summary>
        public int GetMaxUnitsCountToMove(UnitSharedData usd)
        {
            int countToMove = 0;

            double bunkerVolumeLeft = BunkerVolumeLeft;

            for (; countToMove < usd.MaxCount; countToMove++)
            {
                UnitParams unitParams = GetParams(usd.CachedUnitId);
                long singleUnitVolume = unitParams.Units;
                long currentVolume = (countToMove + 1) * singleUnitVolume;
                if (currentVolume >= bunkerVolumeLeft)
                    break;
            }

            int percentage = Mathf.RoundToInt(countToMove * 100 / usd.MaxCount);
            return percentage == 0 ? 1 : percentage;
        }

        public void SendPartial(UnitSharedData sharedData, bool toBunker = true)
        {
            // Reads the selected count before the shared data is reset below, since Flush and the
            // setter both zero it.
            var unitInfo = new[] {new UnitInfo { Count = (int)sharedData.SelectedCount, Id = sharedData.CachedUnitId } };

            // A full selection empties the holder because the whole stack is moving. A partial one
            // keeps the unit and clears only the count.
            if (sharedData.IsFullySelected)
                sharedData.Flush();
            else
                sharedData.SelectedCount = 0;

            // toBunker becomes Add, so false sends the units from the bunker back to orbit. No
            // result callback or retry behaviour is given here.
            GameClient.Instance.Commander.EnqueueCommand(new UpdateBunkerCmd()
            {
                Id = GameClient.Instance.PlanetProvider.UserPlanet.Id,
                Add = toBunker,
                Units = unitInfo
            });
        }

        #region ViewModel lifetime
        protected override void OnActivated()
        {
            Model.Activate();
        }
        protected override void OnDeactivated()
        {
            Model.Deactivate();
        }
        #endregion

        private UnitParams GetParams(string unitId)
        {
            UnitParams unitParams;
            _cachedParams.TryGetValue(unitId, out unitParams);

            // Only a non-null cached value counts as a hit; otherwise the params are fetched and
            // stored.
            if (unitParams != null)
                return unitParams;

            unitParams = GameParams.Instance.GetUnitParams(unitId);
            _cachedParams.Add(unitId, unitParams);

            return unitParams;
        }
    }
}
