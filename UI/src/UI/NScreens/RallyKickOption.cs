/*
 * Kick menu entry, available to the slot's own user or the commander.
 */
namespace UI.NScreens
{
    public class RallyKickOption : RallyBaseOption
    {
        /// <summary>
        /// Own slot as commander reads cancel, own slot otherwise reads exit, and anyone else's
        /// slot reads kick.
        /// </summary>
        public override string OptionTitle
        {
            get
            {
                if (Model.IsCurrentUser)
                {
                    if (Model.IsCommander) return "rallyscreen_cancel";
                }
                else
                {
                    return "rallyscreen_option_kick";
                }

                return "rallyscreen_option_exit";
            }
        }

        public override bool OptionIsAvailable => Model.CanKickUser;
    }
}
