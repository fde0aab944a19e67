/*
 * Private-message menu entry, available for every user except the current one.
 */
namespace UI.NScreens
{
    public class RallyMessageOption : RallyBaseOption
    {
        public override string OptionTitle => "messenger_chat_contextmenu_pm";

        public override bool OptionIsAvailable => !Model.IsCurrentUser;
    }
}
