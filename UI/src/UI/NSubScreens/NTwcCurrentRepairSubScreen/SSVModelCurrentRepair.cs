/*
 * Supplies the current-repair view with the units under repair, their total power and fleet
 * volume, and a finished signal. On activation it copies the repair's units into a list. From that
 * copy it computes the power, using the user's bonuses, and the volume. While subscribed, it turns
 * the monitor's revive-completed event into OnRepairFinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Monitors;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;

namespace UI.NSubScreens.NTwcCurrentRepairSubScreen
{
    public sealed class SSVModelCurrentRepair : ViewModelBase<SSParamsCurentRepair, TwcEventsMonitor>
    {
        public event Action OnRepairFinished;

        public long RevivedPower { get; private set; }

        public long RevivedVolume { get; private set; }
        
        public List<UnitInfo> UnitsRevived { get; private set; }
        
        public SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings.UnitRepair UnitRepair
        {
            get { return ViewParams.UnitRepair; }
        }

        protected override void OnActivated()
        {
            UnitsRevived = ViewParams.UnitRepair.UnitsToRepair.ToList();

            RevivedPower = Fleet.CalculateTotalPower(UnitsRevived, Model.User.Bonuses);
            RevivedVolume = Fleet.CalculateFleetUnits(UnitsRevived);
        }

        protected override void Subscribe()
        {
            Model.OnRepairWorkshopReviveCompleted += RepairWorkshopReviveCompleted;
        }

        protected override void Unsubscribe()
        {
            Model.OnRepairWorkshopReviveCompleted -= RepairWorkshopReviveCompleted;
        }

        private void RepairWorkshopReviveCompleted(SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings.UnitRepair unitRepair)
        {
            // The repair passed in is not compared with UnitRepair, so every completion the
            // monitor reports raises OnRepairFinished.
            OnRepairFinished.SafeInvoke();
        }
    }
}
