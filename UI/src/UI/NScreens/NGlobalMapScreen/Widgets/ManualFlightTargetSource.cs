/*
 * Makes a flight target source that stays unfollowed until MarkStarted is called, and passes
 * selection changes on to its fleet line when one exists.
 */
using Game.GlobalMode.Visual.Fleets;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using UnityEngine;

namespace UI.NScreens.NGlobalMapScreen.Widgets
{
    public class ManualFlightTargetSource : FlightTargetSource
    {
        private bool _started;

        public ManualFlightTargetSource(IFlight flight, FleetLine line, FleetLineController linesController) : base(
            flight, line, linesController)
        {
        }

        public void MarkStarted()
        {
            _started = true;
        }

        public void Select()
        {
            if (Line != null) Line.OnSelected();
        }

        public void Deselect()
        {
            if (Line != null) Line.OnDeselected();
        }

        public override bool ShouldFollow()
        {
            // Both checks must pass, so this is false before MarkStarted whatever the base
            // returns.
            return _started && base.ShouldFollow();
        }
    }
}
