/*
 * Exposes the non-Defense units stored in the bunker, with their total volume, the bunker capacity
 * and their battle power. It also sends one "recall all to orbit" command at a time. While active,
 * it re-raises the model's bunker update warnings as OnBunkerUpdateEvent. When the model reloads
 * its values, it rebinds itself by deactivating and activating again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.ModelsProviders;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace UI.NScreens.NHyperBunker.ViewModels
{
    public class FleetsInBunkerViewModel : ViewModelBase<ViewParamsBase, UserModelProvider>
    {
        #region Events

        public event Action OnBunkerUpdateEvent;

        #endregion

        #region Properties

        public List<Unit> UnitsInBunker
        {
            // Builds a new filtered list from the live model on each read, so callers that use it
            // more than once should keep the result.
            get { return Model.UserPlanetData.BunkerBuilding.Fleet.Units.Where(unit => unit.Params.Category != UnitParams.CategoryType.Defense).ToList(); }
        }


        public long FleetsVolume
        {
            // Volume is the per-unit volume from the unit's own params times the stack count, with
            // no bonuses. For example, 3 ships of volume 20 plus 2 of volume 50 give 160.
            get { return UnitsInBunker.Sum(ship => ship.Params.Units * ship.Count); }
        }

        public long BunkerMaxVolume
        {
            get { return Model.UserPlanetData.ProtectedFleet; }
        }

        public long FleetsPower
        {
            get { return FleetPower.CalculateBattlePower(UnitsInBunker, GameClient.Instance.User.Bonuses); }
        }
        #endregion

        /// <summary>
        /// Set while a recall command is queued and cleared in its callback. It blocks duplicate
        /// requests from repeated button presses.
        /// </summary>
        ICommand _cachedCommand;

        #region Methods

        public void SendAlltoOrbit()
        {
            // If command of the same type is already enqueued we do not need to do the same again.
            if (_cachedCommand != null)
                return;

            _cachedCommand = new RecallAllUnitsFromBunkerCmd();
            GameClient.Instance.Commander.EnqueueCommand(_cachedCommand, CommandFailBehaviour.NotRetry, (result) =>
            {
                if (result.Success)
                {
                    Debug.Log($"All returned to orbit!");
                }
                else
                {
                    Debug.Log(result.Message);
                }
                // Cleared whether the command succeeds or fails, so the player can retry after a
                // failure.
                _cachedCommand = null;
            });
        }

        public bool CanMoveToBunker
        {
            get { return UnitsInBunker.Count > 0; }
        }

        #endregion

        #region ViewModel lifetime

        protected override void OnActivated()
        {
            Model.Activate();
            Model.OnValuesReloaded += HandleModelValuesReloaded;
            Model.UserData.Context.LocalMapWarnings.BunkerUpdateEvent += OnBunkerUpdate;
            // Resetting here means a rebind after a model reload also drops the guard. A recall
            // still in flight would then no longer block a new one.
            _cachedCommand = null;
        }
        protected override void OnDeactivated()
        {
            Model.OnValuesReloaded -= HandleModelValuesReloaded;
            Model.UserData.Context.LocalMapWarnings.BunkerUpdateEvent -= OnBunkerUpdate;
            Model.Deactivate();
        }
        #endregion

        /// <summary>
        /// Rebinds by deactivating and then activating, which unsubscribes before subscribing
        /// again. This keeps handlers from being attached twice.
        /// </summary>
        private void HandleModelValuesReloaded()
        {
            Deactivate();
            Activate(null);
        }

        private void OnBunkerUpdate(User user)
        {
            OnBunkerUpdateEvent.SafeInvoke();
        }
    }
}
