/*
 * Model for the share-link screen that holds the link, exposes target chat ids from messenger and
 * user data, and posts the link text. It extends MessengerEventsMonitor and reads that class's
 * Messenger and User members. Init sets the link and calls InitInternal; Uninit calls
 * UninitInternal.
 */
using Client.Monitors;
using Comfort.Common;
using SA.Messenger.Models;
using UI.NScreens.NMessengerScreen.MessengerChat;

namespace UI.NSubScreens.NShareLinkSubScreen
{
    public class NShareLinkSubScreenModel : MessengerEventsMonitor
    {
        public LinkMessage LinkMessage { get; private set; }
        
        public long WorldCorporationId
        {
            // The world chat is taken to be the first public group, so an empty group list throws
            // here.
            get { return Messenger.Transport.GetPublicGroups()[0].GroupId; }
        }

        public long CorporationChannelId
        {
            get { return User.Corporations.MessengerGroupId; }
        }

        public bool IsInCorporation
        {
            get { return User.Corporations.InCorporation; }
        }

        public bool Init(LinkMessage linkMessage)
        {
            LinkMessage = linkMessage;

            InitInternal();
            return Messenger.Available;
        }

        public void Uninit()
        {
            UninitInternal();
        }

        public bool SendMessage(long id, bool isGroup)
        {
            if (!Messenger.Available)
            {
                return false;
            }
            // The link is sent as its ToString text, so LinkMessage defines the wire format.
            string linkMessageText = LinkMessage.ToString();
            // Group posts take no callback. Contact posts log an error when the confirmation
            // reports failure. A true return means the post was handed to the transport, not that
            // it arrived.
            if (isGroup)
            {
                Messenger.Transport.PostToGroup(linkMessageText, id);
            }
            else
            {
                Messenger.Transport.PostToContact(linkMessageText, id, new Callback<MessagePostConfirmation>(result =>
                {
                    if (!result.Succeed)
                    {
                        uLogger.Log("PostToContact to contact failed: " + result.Error, uLogLevel.Error);
                    }
                }));
            }
            return true;
        }
    }
}
