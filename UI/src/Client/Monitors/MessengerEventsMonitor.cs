/*
 * Turns events from the game client's messenger into virtual hooks that subclasses override.
 * ReloadValues reads the messenger from GameClient before calling base.ReloadValues. Subscribe
 * attaches seven hooks to the messenger and its Store, and Unsubscribe detaches the same seven
 * with Del. InitInternal also calls the connection hook once after the base initialisation, so a
 * subclass runs its connection handling at init as well as on each later attach to the server.
 */
using System;
using Client.Wrappers;
using SA.Messenger.Models;
using Core;

namespace Client.Monitors
{
    /// <summary>
    /// Provides monitoring for messenger events.
    /// </summary>
    public class MessengerEventsMonitor : EventsMonitor
    {
        protected ClientMessenger Messenger { get; private set; }

        protected override void InitInternal ()
		{
			base.InitInternal ();
			// Called directly once, in addition to the OnAttachedToServer subscription below.
			MessengerConnectionEstablished ();
		}

		protected override void ReloadValues ()
        {
            // Subscribe and Unsubscribe both dereference Messenger and its Store, so this
            // assignment must have run before either of them.
            Messenger = GameClient.Instance.ClientMessenger;

            base.ReloadValues();
        }

        protected override void Subscribe()
        {
            base.Subscribe();

           
			Messenger.OnAttachedToServer.Subscribe (MessengerConnectionEstablished);
            Messenger.Store.ContactMessageReceivedEvent.Subscribe(ContactMessageReceived);
            Messenger.Store.GroupMessageReceivedEvent.Subscribe(ChannelMessageReceived);
            Messenger.Store.FriendsAddedEvent.Subscribe(ContactsAdded);
            Messenger.Store.FriendsDeletedEvent.Subscribe(ContactsDeleted);
            Messenger.Store.ContactUnreadCounterChangedEvent.Subscribe( ContactUnreadCounterChanged );
            Messenger.Store.GroupUnreadCounterChangedEvent.Subscribe( ChannelUnreadCounterChanged );
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

			// Each Del must pass the same handler that Subscribe attached, or that handler stays
			// attached to the messenger.
			Messenger.OnAttachedToServer.Del (MessengerConnectionEstablished);
            Messenger.Store.ContactMessageReceivedEvent.Del(ContactMessageReceived);
            Messenger.Store.GroupMessageReceivedEvent.Del(ChannelMessageReceived);
            Messenger.Store.FriendsAddedEvent.Del(ContactsAdded);
            Messenger.Store.FriendsDeletedEvent.Del(ContactsDeleted);
            Messenger.Store.ContactUnreadCounterChangedEvent.Del( ContactUnreadCounterChanged );
            Messenger.Store.GroupUnreadCounterChangedEvent.Del( ChannelUnreadCounterChanged );
        }

        /// <summary>
        /// All hooks are empty by default, so a subclass overrides only the events it cares about.
        /// </summary>
        protected virtual void ChannelUnreadCounterChanged( long contactId, int newCount) { }
        protected virtual void ContactUnreadCounterChanged(long contactId, int newCount) { }

        protected virtual void ContactsDeleted(Contact[] contactsDeleted) { }
        protected virtual void ContactsAdded(Contact[] contactsAdded) { }

        protected virtual void ChannelMessageReceived(Message newMessage, Group group) { }
        protected virtual void ContactMessageReceived(Message newMessage) { }
		protected virtual void MessengerConnectionEstablished() {}
    }
}
