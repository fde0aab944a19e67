/*
 * Keeps widget name strings for buttons. Constants ending in an underscore are prefixes to which
 * an identifier is appended, while the rest are full names.
 */
namespace QUATELOR.Common.Helpers.NConstants
{
    public static class NWidgetsNamesConstants
    {
        /// <summary>
        /// For example, BUTTON_GO_PREFIX followed by 5 gives buttonGo_5.
        /// </summary>
        public const string BUTTON_GO_PREFIX      = "buttonGo_";
        public const string BUTTON_TAKE_PREFIX    = "buttonTake_";
        public const string BUTTON_GOGOAL_PREFIX  = "buttonGoGoal_";
        public const string BUTTON_BUILD_PREFIX   = "button_build_";
        public const string BUTTON_RESEARCH_PREFIX= "button_research_";
        public const string BUTTON_UPGRADE_PREFIX = "button_upgrade_";
        public const string BUTTON_CLOSE          = "button_close";

        /// <summary>
        /// Full names for the fleet screen buttons, each starting with fleet_button_.
        /// </summary>
        public const string FLEET_BUTTON_INFO     = "fleet_button_info";
        public const string FLEET_BUTTON_PLANET   = "fleet_button_planet";
        public const string FLEET_BUTTON_BUILD    = "fleet_button_build";
        public const string FLEET_BUTTON_SPEED_UP = "fleet_button_speedUp";
        public const string FLEET_BUTTON_CANCEL   = "fleet_button_cancel";
        public const string FLEET_BUTTON_LOCKED_INFO = "fleet_button_lockedInfo";
    }
}
