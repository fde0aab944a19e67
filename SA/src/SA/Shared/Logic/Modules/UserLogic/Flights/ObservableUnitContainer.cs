/*
 * Makes each successful unit-count change observable by raising UnitChangedEvent with the unit's
 * parameters and the delta that was applied. The base class does the modification itself. This
 * override only reports the change afterwards, and it returns the base result unchanged.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public class ObservableUnitContainer : UnitContainer
    {
        /// <summary>
        /// Event is fired when some unit modified by a command. 
        /// </summary>
        public event Action<UnitChangedEventArgs> UnitChangedEvent;
        
        public ObservableUnitContainer(Fleet fleet) : base(fleet, null) { }

        public ObservableUnitContainer(List<Fleet.Unit> units) : base(units) { }
        
        /// <summary>
        /// The base change runs first, so listeners hear only of modifications whose result
        /// succeeded. The deltaCount value is forwarded exactly as it was received.
        /// </summary>
        protected override VoidResult ModifyUnitAmountFinal(UnitParams unitParams, int deltaCount, bool isBatchModify)
        {
            var result = base.ModifyUnitAmountFinal(unitParams, deltaCount, isBatchModify);
            
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null handler to invoke.
            var handler = UnitChangedEvent;
            if (handler != null && result.Success)
                handler(new UnitChangedEventArgs(unitParams, deltaCount));

            return result;
        }

        public class UnitChangedEventArgs : EventArgs
        {
			public UnitChangedEventArgs(UnitParams unitParams, int count)
			{
			    UnitParams = unitParams;
			    Count = count;
			}

		    public UnitParams UnitParams { get; private set; }

		    public int Count { get; private set; }
        }
    }
}
