/*
 * Parameter object carrying the LinkMessage that NShareLinkSubScreen casts to and passes to its
 * model.
 */
using QUATELOR.Screens;
using UI.NScreens.NMessengerScreen.MessengerChat;

namespace UI.NSubScreens.NShareLinkSubScreen
{
    public class NShareLinkSubScreenParams : SubwindowScreenParameters
    {
        public LinkMessage LinkMessage;

        public NShareLinkSubScreenParams(LinkMessage linkMessage)
        {
            LinkMessage = linkMessage;
        }
    }
}
