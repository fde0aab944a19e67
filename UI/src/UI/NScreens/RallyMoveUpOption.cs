/*
 * Move-up entry, available when the rally model lets this ally move up.
 */
namespace UI.NScreens
{
    public class RallyMoveUpOption : RallyBaseOption
    {
        public override string OptionTitle => "rallyscreen_option_move_up";

        public override bool OptionIsAvailable => Model.CanMoveUp;
    }
}
