/*
 * Show-on-map menu entry, always available for the slot's user.
 */
namespace UI.NScreens
{
    public class RallyMapOption : RallyBaseOption
    {
        public override string OptionTitle => "messenger_chat_contextmenu_goto";

        public override bool OptionIsAvailable => true;
    }
}
