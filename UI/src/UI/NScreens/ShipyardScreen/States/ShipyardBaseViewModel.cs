/*
 * Common base for the shipyard state view models. It takes the unit id from the string view
 * parameter and offers events through which subclasses report substate changes and requests to
 * show, update or hide the production tooltip. EnterState and EnterSubstate are empty virtual
 * hooks for subclasses to override.
 */
using System;
using Client.Base;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.States
{
    public class ShipyardBaseViewModel : ViewModelBase<ViewParams<string>, ShipyardEventsMonitor>
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check even when
        /// nothing is subscribed.
        /// </summary>
        public event Action<ShipyardSubstate> SubstateEntered = ss => { };
        public event Action<float, float, GameObject> ShowProductionTooltip = (c, m, t) => { };
        public event Action<float, float> UpdateTooltip = (c, m) => { };
        public event Action HideTooltip = () => { };

        public ShipyardBaseViewModel()
        {
           
        }


        public string UnitId => ViewParams.Value;


        public virtual void EnterState()
        {
        }
        
        public virtual void EnterSubstate(ShipyardSubstate substate)
        {
            
        }

        protected virtual void OnShowTooltip(float current, float max, GameObject target)
        {
            ShowProductionTooltip(current, max, target);
        }

        public void OnUpdateTooltip(float current, float max)
        {
            UpdateTooltip(current, max);
        }

        public void OnHideTooltip()
        {
            HideTooltip();
        }

        /// <summary>
        /// Subclasses call this with the substate they actually settled on, which may differ from
        /// the one requested.
        /// </summary>
        protected void OnSubstateEntered(ShipyardSubstate substate)
        {
            SubstateEntered(substate);
        }
    }
}
