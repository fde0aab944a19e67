/*
 * Move-down entry, available when the rally model lets this ally move down.
 */
namespace UI.NScreens
{
    public class RallyMoveDownOption : RallyBaseOption
    {
        public override string OptionTitle => "rallyscreen_option_move_down";

        public override bool OptionIsAvailable => Model.CanMoveDown;
    }
}
