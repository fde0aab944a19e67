/*
 * Edit-fleet menu entry, available only on the current user's own slot.
 */
namespace UI.NScreens
{
    public class RallyEditFleetOption : RallyBaseOption
    {
        public override string OptionTitle => "rallyscreen_option_edit_fleet";

        public override bool OptionIsAvailable => Model.CanEditFleet;
    }
}
