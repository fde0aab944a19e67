/*
 * Shows a "new unit" marker in the shipyard UI when a unit, or any unit of a category, has all its
 * prerequisites met but has not yet been activated on the user's planet. NewUnitSignParams carries
 * an optional unit id plus a category. The view model works out the flag and checks it again
 * whenever the shipyard events monitor reports research, unit activation or building changes.
 * NewUnitSignWidget listens for NotificationStatusChanged and toggles its target object. When a
 * category is set in the inspector, the widget builds and activates its own params on enable and
 * tears them down on disable.
 */
using System;
using System.Linq;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;
using User = SA.Shared.Logic.Modules.UserLogic.User;


namespace UI.NScreens.ShipyardScreen.Widgets
{
    /// <summary>
    /// Value holds the unit id, which may be null when only a category is checked.
    /// </summary>
    public class NewUnitSignParams : ViewParams<string>
    {
        public NewUnitSignParams(UnitParams.CategoryType category, string unitId = null) : 
            base(unitId)
        {
            Category = category;
        }

        public UnitParams.CategoryType Category { get; private set; }
    }
    
    
    public class NewUnitSignViewModel : ViewModelBase<NewUnitSignParams, ShipyardEventsMonitor>
    {
        public event Action NotificationStatusChanged = () => { };
        public bool ShowNotification { get; private set; }

        private UnitParams _unitParams = null;
        
        
        protected override void OnSetup()
        {
            base.OnSetup();
            
            // Looked up once per setup; it is only used when no category is set.
            _unitParams = GameParams.Instance.GetUnitParams(ViewParams.Value);
            RefreshNotificationStatus();
        }


        public void Refresh()
        {
            // Reconnects the model and then recomputes the flag; the widget calls this each time
            // it is enabled.
            Model.Reconnect();
            RefreshNotificationStatus();
        }
        
        
        protected override void Subscribe()
        {
            base.Subscribe();
            
            Model.OnResearchApplied += OnResearchApplied;
            Model.OnUnitActivated += RefreshNotificationStatus;
            Model.OnBuildingFirstLevelCompleted += OnBuildingFirstLevelCompleted;
            Model.OnBuildingUpgraded += OnBuildingUpgraded;
        }


        /// <summary>
        /// Handlers are removed before the base teardown, mirroring Subscribe.
        /// </summary>
        protected override void Unsubscribe()
        {
            Model.OnResearchApplied -= OnResearchApplied;
            Model.OnUnitActivated -= RefreshNotificationStatus;
            Model.OnBuildingFirstLevelCompleted -= OnBuildingFirstLevelCompleted;
            Model.OnBuildingUpgraded -= OnBuildingUpgraded;
            
            base.Unsubscribe();
        }


        private void RefreshNotificationStatus()
        {
            // Category mode takes priority over the single unit: the flag is true if any unit in
            // that category is new.
            if (ViewParams.Category != UnitParams.CategoryType.None)
            {
                var unitsAtCategory = GameParams.Instance.Units.Where(
                    unit => unit.Category == ViewParams.Category);
                ShowNotification = unitsAtCategory.Any(IsNewUnit);
            }
            else if (_unitParams != null)
            {
                ShowNotification = IsNewUnit(_unitParams);
            }

            // With no category and no unit params found, ShowNotification keeps its previous
            // value, but listeners are still notified.
            NotificationStatusChanged();
        }


        /// <summary>
        /// A unit counts as new only when it has no missing prerequisites and its production
        /// building has not activated it yet.
        /// </summary>
        private bool IsNewUnit(UnitParams unit)
        {
            var planet = GameClient.Instance.PlanetProvider.UserPlanet;
            var missingPrerequisites = planet.GetMissingPrerequisites(unit);
            var hasYetNoResearch = missingPrerequisites.Entities.Count > 0;
            if (hasYetNoResearch)
                return false;
            
            return !planet.UnitProductionBuildings.IsUnitActivated(unit.Id);
        }


        /// <summary>
        /// The event arguments are not used; each of these events simply triggers a full recompute.
        /// </summary>
        private void OnResearchApplied(User user, System.Collections.Generic.IList<Research> researches)
        {
            RefreshNotificationStatus();
        }
        
        
        private void OnBuildingFirstLevelCompleted(
            User user, UserPlanet planet, Construction con)
        {
            RefreshNotificationStatus();
        }
        
        private void OnBuildingUpgraded(User user, UserPlanet planet, Construction con)
        {
            RefreshNotificationStatus();
        }
    }
    
    
    public class NewUnitSignWidget : ViewBase<NewUnitSignViewModel, NewUnitSignParams>
    {
        [SerializeField]
        private UnitParams.CategoryType _category;

        [SerializeField]
        private GameObject _target;


        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.NotificationStatusChanged += SetNotificationStatus;
        }
        
        
        protected override void Unsubscribe()
        {
            ViewModel.NotificationStatusChanged -= SetNotificationStatus;
            base.Unsubscribe();
        }


        protected override void OnActivated(bool instantly)
        {
            SetNotificationStatus();
        }


        private void SetNotificationStatus()
        {
            _target.SetActive(ViewModel.ShowNotification);
        }
        
        
        private void OnEnable()
        {
            // Only with a category set does the widget build its own params and activate itself;
            // otherwise it works with whatever ViewModel it already has.
            if (_category != UnitParams.CategoryType.None)
            {
                Initialize();
                Activate(new NewUnitSignParams(_category), false);
            }

            // Refresh runs on every enable, so the sign picks up changes made while the widget was
            // hidden.
            if (ViewModel != null)
            {
                ViewModel.Refresh();
            }
        }
        
        
        private void OnDisable()
        {
            // Deinitialize pairs with the Initialize that OnEnable does, and only for widgets that
            // have a category.
            if (_category != UnitParams.CategoryType.None)
            {
                Deinitialize();
            }
        }
    }
}
