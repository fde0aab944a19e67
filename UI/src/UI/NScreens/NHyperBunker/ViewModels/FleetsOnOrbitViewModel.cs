/*
 * Shows the non-Defense units on the planet's orbit, with their bonus-adjusted volume and battle
 * power. It works out greedily how much of the orbital fleet fits into the space left in the
 * bunker. SendAlltoBunker sends that plan as a single bunker update command, and a pending command
 * blocks repeat presses. While active, it turns bunker updates, unit count changes, attacks and
 * defends into OnBunkerUpdateEvent so the view can refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.ModelsProviders;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace UI.NScreens.NHyperBunker.ViewModels
{
    public class FleetsOnOrbitViewModel : ViewModelBase<ViewParamsBase, UserModelProvider>
    {
        #region Events

        public event Action OnBunkerUpdateEvent;

        #endregion

        #region Properties

        public List<Unit> UnitsOnOrbit
        {
            get { return Model.UserPlanetData.Fleet.Units.Where(x => x.Params.Category != UnitParams.CategoryType.Defense).ToList(); }
        }

        public long FleetsVolume
        {
            // Unlike the bunker figures, each unit's base volume here gets the user's UnitEnergy
            // bonus before it is multiplied by the stack count.
            get { return UnitsOnOrbit.Sum(ship =>
                GameClient.Instance.User.Bonuses.ApplyBonusTo(GameParams.Instance.GetUnitParams(ship.Id).Units, BoostTypes.UnitEnergy, ship.Id) * ship.Count ); }
        }

        public long FleetsPower
        {
            get { return FleetPower.CalculateBattlePower(UnitsOnOrbit, GameClient.Instance.User.Bonuses); }
        }
        #endregion

        #region Unity button actions

        /// <summary>
        /// Not null only while a send-to-bunker command waits for its result. The callback and
        /// deactivation both clear it.
        /// </summary>
        ICommand _cachedCommand;
        public void SendAlltoBunker()
        {
            // If command of the same type is already enqueued we do not need to do the same again.
            if (_cachedCommand != null)
                return;

            // The units list is fixed when the command is built, from the bunker space left at
            // that moment.
            _cachedCommand = new UpdateBunkerCmd()
            {
                Id = GameClient.Instance.PlanetProvider.UserPlanet.Id,
                Add = true,
                Units = AvailableFleetsToMove
            };
            GameClient.Instance.Commander.EnqueueCommand(_cachedCommand, CommandFailBehaviour.NotRetry, (result =>
            {
                _cachedCommand = null;
            }));
        }

        /// <summary>
        /// Fills the free bunker space greedily, largest unit first, using base volumes with no
        /// bonuses. For example, with 100 free, a stack of 5 units of volume 30 and a stack of 4 of
        /// volume 10: the first gives min(5, floor(100/30)) = 3, leaving 10. The second gives
        /// min(4, 1) = 1, leaving 0. The result is [3, 1].
        /// </summary>
        public List<UnitInfo> AvailableFleetsToMove
        {
            get
            {
                var returnList = new List<UnitInfo>();

                var gameParams = GameParams.Instance;

                double bunkerVolumeLeft = BunkerVolumeLeft;

                // With no free space, or more than full, an empty plan is returned.
                if (bunkerVolumeLeft <= 0)
                    return returnList;

                // Largest units go first so the big ships get the space; smaller ones then fill
                // the remainder.
                var ordered = UnitsOnOrbit.OrderByDescending(u => gameParams.GetUnitParams(u.Id).Units);

                foreach (var fleet in ordered)
                {
                    UnitParams unitParams = gameParams.GetUnitParams(fleet.Id);
                    long singleUnitVolume = unitParams.Units;

                    int countToSend = Math.Min(fleet.Count, (int)Math.Floor(bunkerVolumeLeft / singleUnitVolume));
                    // Stacks that do not fit even once are skipped rather than ending the loop,
                    // because a smaller unit later in the order may still fit.
                    if (countToSend <= 0) continue;

                    returnList.Add(new UnitInfo { Id = fleet.Id, Count = countToSend });
                    bunkerVolumeLeft -= countToSend * singleUnitVolume;
                }

                return returnList;
            }
        }

        #endregion

        #region ViewModel lifetime

        protected override void OnActivated()
        {
            Model.Activate();
            Model.OnValuesReloaded += HandleModelValuesReloaded;

            Model.UserData.Context.LocalMapWarnings.BunkerUpdateEvent += OnBunkerUpdate;
            Model.UserData.Context.LocalMapWarnings.UnitsCountChangedEvent += OnUnitsCountChanged;
            Model.UserData.Context.GlobalMapWarnings.AttackEvent += OnBattle;
            Model.UserData.Context.GlobalMapWarnings.DefendEvent += OnBattle;
        }
        protected override void OnDeactivated()
        {
            Model.OnValuesReloaded -= HandleModelValuesReloaded;

            Model.UserData.Context.LocalMapWarnings.BunkerUpdateEvent -= OnBunkerUpdate;
            Model.UserData.Context.LocalMapWarnings.UnitsCountChangedEvent -= OnUnitsCountChanged;
            Model.UserData.Context.GlobalMapWarnings.AttackEvent -= OnBattle;
            Model.UserData.Context.GlobalMapWarnings.DefendEvent -= OnBattle;
            Model.Deactivate();
            // Clearing here lets a fresh activation send again even if an earlier callback has not
            // arrived.
            _cachedCommand = null;
        }
        #endregion

        /// <summary>
        /// Rebinds every subscription by deactivating and then activating again.
        /// </summary>
        private void HandleModelValuesReloaded()
        {
            Deactivate();
            Activate(null);
        }

        private void OnBattle(BattleReport report)
        {
            OnBunkerUpdateEvent.SafeInvoke();
        }

        private void OnUnitsCountChanged(User user)
        {
            OnBunkerUpdateEvent.SafeInvoke();
        }

        private void OnBunkerUpdate(User user)
        {
            OnBunkerUpdateEvent.SafeInvoke();
        }

        /// <summary>
        /// Counts every unit in the bunker, Defense included, at base volume. It can go negative
        /// when the bunker holds more than its protected capacity.
        /// </summary>
        private double BunkerVolumeLeft
        {
            get
            {
                long bunkerVolumeCurrent = Model.UserPlanetData.BunkerBuilding.Fleet.Units.Sum(ship => ship.Params.Units * ship.Count);
                return Model.UserPlanetData.ProtectedFleet - bunkerVolumeCurrent;
            }
        }

        /// <summary>
        /// Recomputes the whole greedy plan on each read.
        /// </summary>
        public bool CanMoveAll
        {
            get { return AvailableFleetsToMove.Count > 0; }
        }
    }
}
