/*
 * Backs the locked state by forwarding the model's planet unit count changes as UnitsCountChanged.
 * It lets the Stats substate through only when ships of the unit exist.
 */
using System;
using Client.Base;
using Client.Helpers;

namespace UI.NScreens.ShipyardScreen.States
{
    public class ShipyardLockedViewModel : ShipyardBaseViewModel
    {
        public event Action ButtonVisibilityChanged = () => { };
        public event Action UnitsCountChanged = () => { };

        #region ViewModel
       
        public ShipyardLockedViewModel()
        {
            Model.OnPlanetUnitsCountChanged += OnPlanetUnitsCountChanged;
        }

        public bool SubstateButtonVisible => HasShips();

        public int UnitCount => UserPlanetHelper.GetUnitCountOnPlanet(UnitId);
        #endregion

        public override void EnterSubstate(ShipyardSubstate substate)
        {
            ButtonVisibilityChanged();
            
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
            // Counts the unit both in the planet fleet and in the bunker fleet. For example, 0 in
            // the fleet and 3 in the bunker gives 3, so Stats is allowed.
            var count =
                Model.UserPlanet.Fleet.GetUnitCount(UnitId)
                + Model.UserPlanet.BunkerBuilding.Fleet.GetUnitCount(UnitId);

            return count > 0;
        }
        
        private void OnPlanetUnitsCountChanged()
        {
            UnitsCountChanged();
        }
    }
}
