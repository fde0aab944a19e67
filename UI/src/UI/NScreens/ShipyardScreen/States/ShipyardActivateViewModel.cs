/*
 * Backs the activate state by exposing the unit's fleet count and relaying model changes as
 * UnitsCountChanged. An activation is turned into an ActivateUnitCmd queued on the game client's
 * commander. Substate requests pass through EnterSubstate, which refuses the Stats substate while
 * no ships of this unit exist.
 */
using System;
using Client.Base;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace UI.NScreens.ShipyardScreen.States
{
    public class ShipyardActivateViewModel : ShipyardBaseViewModel
    {
        public event Action ButtonVisibilityChanged = () => { };
        public event Action UnitsCountChanged = () => { };
        public event Action ActivationRequest = () => { };
        
        #region ViewModel
       
        public ShipyardActivateViewModel()
        {
            // Unit production and defence reports can both change the fleet count, so each one
            // raises UnitsCountChanged for listeners to re-read UnitCount.
            Model.OnUnitProductionApplied += productions => UnitsCountChanged();
            Model.OnDefended += report => UnitsCountChanged();
        }

        public bool SubstateButtonVisible => HasShips();

        public int UnitCount =>
            GameClient.Instance.PlanetProvider.UserPlanet.Fleet.GetUnitCount(UnitId);
        #endregion
        
        public void ActivateUnit()
        {
            // Listeners hear of the request before the command is queued.
            ActivationRequest();
            
            GameClient.Instance.Commander.EnqueueCommand(new ActivateUnitCmd()
            {
                EntityId = UnitId
            });
        }

        public override void EnterSubstate(ShipyardSubstate substate)
        {
            // ButtonVisibilityChanged fires on every call, before the substate is resolved.
            ButtonVisibilityChanged();
            
            // For example, a Stats request with a fleet count of 0 is reported as Normal instead.
            if (substate == ShipyardSubstate.Stats 
                && !HasShips())
            {
                OnSubstateEntered(ShipyardSubstate.Normal);

                return;
            }
            
            OnSubstateEntered(substate);
        }

        private bool HasShips()
        {
            return GameClient.Instance.PlanetProvider.UserPlanet.Fleet.GetUnitCount(UnitId) > 0;
        }
    }
}
