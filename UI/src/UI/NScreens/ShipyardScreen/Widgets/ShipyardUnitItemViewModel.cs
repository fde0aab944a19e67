/*
 * Supplies the data for one shipyard unit slot. It looks up the unit's parameters from its id,
 * then reads count, lock state, sprite and production from the model's user planet. It raises
 * ValuesUpdated when count, selection, research, buildings or unit activation change, and
 * ProductionUpdated when production starts, finishes or advances. Progress is polled rather than
 * pushed: the view calls Update each frame, and the view model compares the current production
 * with the one it saw on the previous frame.
 */
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Helpers.NConstants;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using System;
using UI.Helpers;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class ShipyardUnitItemViewModel : ViewModelBase<ShipyardUnitItemParams, ShipyardEventsMonitor>
    {
        /// <summary>
        /// Both events start with empty handlers, so they can be raised before any view subscribes.
        /// </summary>
        public event Action ValuesUpdated = () => { };
        public event Action ProductionUpdated = () => { };

        public float ProductionProgress { get; private set; }
        public TimeSpan ProductionRemainingTime { get; private set; }
        public UnitParams UnitParams { get; private set; }
        public int UnitsCount { get; private set; }
        public bool Selected { get; private set; }
        /// <summary>
        /// Looked up anew on every read; null means this unit has no production entry.
        /// </summary>
        private UnitProduction Production => Model.UserPlanet.UnitProductionBuildings.GetUnitInProduction(UnitParams.Id);
        /// <summary>
        /// Production seen on the previous Update, used to detect the frame on which production
        /// disappears.
        /// </summary>
        UnitProduction _savedProduction;

        public bool ProductionActive => Production != null;
        /// <summary>
        /// Locked while at least one prerequisite entity for the unit is missing.
        /// </summary>
        public bool IsLocked => Model.UserPlanet.GetMissingPrerequisites(UnitParams).Entities.Count > 0;
        public bool IsActivated => Model.UserPlanet.UnitProductionBuildings.IsUnitActivated(UnitParams.Id);
        public string DefaultSpriteName => IconsHelper.GetDefaultEntitySpriteName(UnitParams);
        /// <summary>
        /// Locked units use the Locked colour variant of the XLarge icon.
        /// </summary>
        public string SpriteName => IconsHelper.GetUnitSpriteName(UnitParams, IconsHelper.SpriteSizeType.XLarge, IsLocked ? IconsHelper.SpriteColorType.Locked : IconsHelper.SpriteColorType.Default);
        public Color SpriteTint => NColoursHelper.Colour(IsLocked ? ColourCode.LockedShip : ColourCode.White);
        

        public void Select(bool selected)
        {
            Selected = selected;
            ValuesUpdated();
        }

        /// <summary>
        /// Example: while a unit is being built, each frame refreshes progress and remaining time
        /// and raises ProductionUpdated. On the first frame with no production but a saved one, one
        /// more ProductionUpdated is raised. After that, frames raise nothing until production
        /// appears again.
        /// </summary>
        public void Update()
        {
            UnitProduction production = Production;
            if (production != null)
            {
                // Progress and remaining time are set only in this branch, so after production
                // ends they keep their last values.
                ProductionProgress = Client.Helpers.TimelineHelper.ProgressCountedFromOriginalDate(production);
                ProductionRemainingTime = production.RemainingTime;
                ProductionUpdated();
            }
            else if (_savedProduction != null)
            {
                ProductionUpdated();
            }
            _savedProduction = production;
        }

        public void Refresh()
        {
            // Called from the view's OnEnable. It reconnects the model, then rereads the count,
            // which raises ValuesUpdated.
            Model.Reconnect();
            UpdateUnitsCount();
        }

        #region LISTENERS
        /// <summary>
        /// Research, building and activation events only raise ValuesUpdated, so the view rereads
        /// IsLocked, the sprite and the tint.
        /// </summary>
        protected override void Subscribe()
        {
            base.Subscribe();
            Model.OnPlanetUnitsCountChanged += UpdateUnitsCount;
            Model.OnUnitProductionStarted += OnUnitProductionStarted;
            Model.OnUnitProductionCompleted += OnUnitProductionCompleted;
            Model.OnUnitActivated += OnUnitActivated;
            Model.OnResearchApplied += OnResearchApplied;
            Model.OnBuildingFirstLevelCompleted += OnBuildingFirstLevelCompleted;
            Model.OnBuildingUpgraded += OnBuildingUpgraded;
        }

        protected override void Unsubscribe()
        {
            Model.OnUnitProductionStarted -= OnUnitProductionStarted;
            Model.OnUnitProductionCompleted -= OnUnitProductionCompleted;
            Model.OnPlanetUnitsCountChanged -= UpdateUnitsCount;
            Model.OnUnitActivated -= OnUnitActivated;
            Model.OnResearchApplied -= OnResearchApplied;
            Model.OnBuildingFirstLevelCompleted -= OnBuildingFirstLevelCompleted;
            Model.OnBuildingUpgraded -= OnBuildingUpgraded;
            base.Unsubscribe();
        }

        protected override void OnSetup()
        {
            base.OnSetup();
            // UnitParams must be set before UpdateUnitsCount and the later events, since they all
            // read its Id.
            UnitParams = SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.GetUnitParams(ViewParams.Value);
            UpdateUnitsCount();
            ValuesUpdated();
            RefreshProductionStatus();
        }

        void OnUnitProductionStarted(UnitProduction production)
        {
            // Production start events can arrive for any unit; only this unit's id triggers a
            // redraw.
            if (production.Params.Id == UnitParams.Id)
            {
                ProductionUpdated();
            }
        }

        void OnUnitProductionCompleted(UnitProduction production)
        {
            // There is no id check here: the redraw happens whenever this unit has a production
            // entry at the moment the event fires.
            if (ProductionActive)
            {
                ProductionUpdated();
            }
        }

        void UpdateUnitsCount()
        {
            // The count is read through UserPlanetHelper by unit id and pushed to the view at
            // once.
            UnitsCount = Client.Helpers.UserPlanetHelper.GetUnitCountOnPlanet(UnitParams.Id);
            ValuesUpdated();
        }

        void RefreshProductionStatus()
        {
            ProductionUpdated();
        }

        void OnUnitActivated()
        {
            ValuesUpdated();
        }

        void OnBuildingUpgraded(SA.Shared.Logic.Modules.UserLogic.User user, UserPlanet userPlanet, Construction construction)
        {
            ValuesUpdated();
        }

        void OnBuildingFirstLevelCompleted(SA.Shared.Logic.Modules.UserLogic.User user, UserPlanet userPlanet, Construction construction)
        {
            ValuesUpdated();
        }

        void OnResearchApplied(SA.Shared.Logic.Modules.UserLogic.User user, System.Collections.Generic.IList<SA.Shared.Logic.Modules.UserLogic.Technologies.Research> researches)
        {
            ValuesUpdated();
        }
        #endregion
    }
}
