/*
 * Chat model for a private chat with one friend, keyed by the contact id. Deleting the chat
 * removes the friend, and sending posts to the contact through the base model's Transport.
 */
using Client.Wrappers.Messenger;
using SA.Messenger.Models;

namespace UI.NScreens.NMessengerScreen.Model
{
    /// <summary>
    /// A private chat with one contact of the messenger screen.
    /// </summary>
    public class MessengerScreenChatContactModel : MessengerBaseChatModel
    {
        public MessengerScreenChatContactModel(Contact contact) : base(contact.ContactId)
        {
            Contact = contact;
        }

        public Contact Contact { get; private set; }

        protected override SessionStorageType StorageType => SessionStorageType.Contact;

        public void UpdateContact(Contact contact)
        {
            Contact = contact;
            // Raises the change event so views drawn from the previous contact data refresh.
            RaiseDataHasChanged();
        }

        public override void DeleteChat()
        {
            if (Transport == null)
            {
                // Reported as failed at once so the caller is not left waiting.
                RaiseChatDeleted(false, "Messenger is not available");
                return;
            }

            // Deleting a private chat removes the contact from the friends list; the outcome
            // arrives through the callback.
            Transport.RemoveFriend(Id, result => RaiseChatDeleted(result.Succeed, result.Error));
        }

        public override void SendMessage(string text)
        {
            if (Transport == null)
            {
                return;
            }

            Transport.PostToContact(text, Id, result =>
            {
                if (!result.Succeed)
                {
                    // A failed post is only logged; the caller hears nothing.
                    uLogger.Log("PostToContact failed: " + result.Error, uLogLevel.Error);
                }
            });
        }
    }
}
