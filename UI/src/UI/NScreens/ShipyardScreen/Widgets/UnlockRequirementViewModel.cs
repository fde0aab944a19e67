/*
 * Presents one prerequisite entity of a ship (a unit, building or technology): its name with
 * level, a medium icon name, and a locked or unlocked animation state. The unlock flag is computed
 * from the current user planet at setup and again whenever the monitor reports a completed first
 * building level, a building upgrade or applied research. Each recompute raises
 * UnlockStatusChanged so the view can read its properties again. Clicking a still-locked
 * requirement opens the screen where that entity can be obtained.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UI.NScreens.ShipyardScreen.States;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class UnlockRequirementViewModel : ViewModelBase<ViewParams<EntityParams>, ShipyardEventsMonitor>
    {
        public event Action UnlockStatusChanged = () => { };
        private bool _unlocked;

        /// <summary>
        /// The level is appended only from 2 upward: level 1 shows just the name, level 3 shows the
        /// name followed by " 3".
        /// </summary>
        public string Text => string.Format("{0}{1}", CommonUIHelpers.GetEntityName(ViewParams.Value),
            (ViewParams.Value.Level >= 2 ? " " + ViewParams.Value.Level : string.Empty));

        public string SpriteName
        {
            get
            {
                // Types are tried in the order unit, building, technology; any other entity gets
                // the default sprite name.
                var unitParams = ViewParams.Value as UnitParams;
                if (unitParams != null)
                {
                    return IconsHelper.GetUnitSpriteName(unitParams, IconsHelper.SpriteSizeType.Medium);
                }
                
                var buildingParams = ViewParams.Value as BuildingParams;
                if (buildingParams != null)
                {
                    return IconsHelper.GetBuildingSpriteName(buildingParams, IconsHelper.SpriteSizeType.Medium);
                }
                
                var techParams = ViewParams.Value as TechnologyParams;
                if (techParams != null)
                {
                    // Technologies get a ship sprite name built from their prefab name, not a
                    // helper lookup.
                    return GetUnitSpriteName(techParams);
                }
                
                return IconsHelper.GetDefaultEntitySpriteName(ViewParams.Value);
            }
        }

        /// <summary>
        /// Maps the unlock flag to the state name of the locked or unlocked animation.
        /// </summary>
        public string AnimationState => _unlocked 
            ? VSM_UnlockRequirementsWidget.VSM_UnlockRequirementsWidget_State.Unlocked.ToString() 
            : VSM_UnlockRequirementsWidget.VSM_UnlockRequirementsWidget_State.Locked.ToString();

        protected override void OnSetup()
        {
            base.OnSetup();
            // Computes the initial status once base setup is done, so the first read of
            // AnimationState is correct.
            RefreshUnlockStatus();
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            Model.OnBuildingFirstLevelCompleted += ModelBuildingFirstLevelCompleted;
            Model.OnResearchApplied += ModelResearchApplied;
            Model.OnBuildingUpgraded += OnBuildingUpgraded;
        }

        /// <summary>
        /// Removes exactly the three handlers added in Subscribe, so no refresh runs after
        /// unsubscribing.
        /// </summary>
        protected override void Unsubscribe()
        {                
            base.Unsubscribe();
            Model.OnBuildingFirstLevelCompleted -= ModelBuildingFirstLevelCompleted;
            Model.OnResearchApplied -= ModelResearchApplied;
            Model.OnBuildingUpgraded -= OnBuildingUpgraded;        
        }

        public void ShowInfoScreen()
        {
            // A requirement that is already met opens nothing.
            if (_unlocked)
            {
                return;
            }
            var entityParams = ViewParams.Value;
            if (entityParams is BuildingParams)
            {
                ShowUIScreen.ShowBaseBuildingsScreen(entityParams.Id);
            }
            else if (entityParams is TechnologyParams)
            {
                ShowUIScreen.ShowTechnologiesScreen(entityParams.Id);
            }
            else if (entityParams is UnitParams)
            {
                ShowUIScreen.ShowFleetConstructionScreen(entityParams.Id);
            }
        }
		
        private void ModelResearchApplied(User user, System.Collections.Generic.IList<Research> researches)
        {
            RefreshUnlockStatus();
        }

        private void ModelBuildingFirstLevelCompleted(User user, UserPlanet userPlanet, Construction construction)
        {
            RefreshUnlockStatus();
        }
        
        private void OnBuildingUpgraded(User user, UserPlanet userPlanet, Construction construction)
        {
            RefreshUnlockStatus();
        }

        private void RefreshUnlockStatus()
        {
            // Both id and level are passed, so a requirement counts as met only when that level is
            // reached on the current planet.
            _unlocked = GameClient.Instance.PlanetProvider.UserPlanet.IsPrerequisiteCompleted(ViewParams.Value.Id, ViewParams.Value.Level);
            UnlockStatusChanged();
        }
        
        private string GetUnitSpriteName(TechnologyParams techParams)
        {
            string prefab = techParams.PrefabName;
            // Prefab names shorter than two characters yield an empty sprite name.
            if (string.IsNullOrEmpty(prefab) || prefab.Length < 2)
            {
                return string.Empty;
            }
            
            // Only the first letter is upper-cased: prefab "scout" becomes "Scout", giving
            // "content_ship_Scout_M".
            var fixedName = prefab[0].ToString().ToUpper() + prefab.Substring(1, prefab.Length - 1);
            
            var name = string.Format("content_ship_{0}_M", fixedName);
            return name;
        }
    }
}
