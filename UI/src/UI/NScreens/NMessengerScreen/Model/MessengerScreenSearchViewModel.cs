/*
 * Forwards find-contact and add-friend requests to the client messenger and turns each
 * asynchronous result into one of four events. Init and Uninit bracket a session, and callbacks
 * arriving after Uninit are dropped. Filtered search hits are pushed into Contacts for the view to
 * show.
 */
using System;
using System.Linq;
using Client.Base;
using SA.Messenger.Models;

namespace UI.NScreens.NMessengerScreen.Model
{
    /// <summary>
    /// Model of the find-a-friend view: searches contacts by nickname (the viewer and current friends left out) and
    /// adds a found contact as a friend.
    /// </summary>
    public class MessengerScreenSearchViewModel
    {
        public event Action ContactsSearchSuccessEvent;
        public event Action ContactsSearchFailEvent;
        public event Action<Contact> AddFriendAttemptSuccessEvent;
        public event Action AddFriendAttemptFailEvent;

        /// <summary>
        /// Checked by every callback so a closed view gets no late events or list changes.
        /// </summary>
        private bool _active;

        public MessengerListSource<Contact> Contacts { get; } = new MessengerListSource<Contact>();

        public void Init()
        {
            _active = true;
            Contacts.Set(null);
        }

        public void Uninit()
        {
            _active = false;
        }

        public void SearchForNewContacts(string mask)
        {
            var messenger = GameClient.Instance.ClientMessenger;
            if (!messenger.Available)
            {
                // An unavailable messenger fails synchronously, before any request is sent.
                ContactsSearchFailEvent?.Invoke();
                return;
            }

            messenger.Transport.FindContact(mask, result =>
            {
                if (!_active)
                {
                    return;
                }

                if (!result.Succeed)
                {
                    ContactsSearchFailEvent?.Invoke();
                    return;
                }

                // The friends check uses the transport as it is at callback time, so friendships
                // made while the search ran are taken into account.
                var transport = messenger.Transport;
                // A null result counts as no hits. Null entries, the user's own contact and
                // current friends are left out, e.g. hits A, self and friend B leave only A.
                var found = (result.Value ?? new Contact[0])
                    .Where(c => c != null && c.ContactId != transport.ContactId && transport.GetFriend(c.ContactId) == null);
                Contacts.Set(found);
                ContactsSearchSuccessEvent?.Invoke();
            });
        }

        public void AddFriend(Contact contact)
        {
            var messenger = GameClient.Instance.ClientMessenger;
            if (contact == null || !messenger.Available)
            {
                // A null contact is reported the same way as an unavailable messenger.
                AddFriendAttemptFailEvent?.Invoke();
                return;
            }

            messenger.Transport.AddFriend(contact.ContactId, result =>
            {
                if (!_active)
                {
                    return;
                }

                if (result.Succeed)
                {
                    // When the server sends back no contact, the one passed in is reported
                    // instead.
                    AddFriendAttemptSuccessEvent?.Invoke(result.Value ?? contact);
                }
                else
                {
                    AddFriendAttemptFailEvent?.Invoke();
                }
            });
        }
    }
}
