/*
 * Pairs a last-checked time, given at construction, with an unread-message count that starts at
 * zero.
 */
using System;

namespace Client.Wrappers.Messenger
{
    public class MessagesStoreItem
    {
        public DateTime LastCheckedAt;
        public int CountOfUnreadMessages;

        public MessagesStoreItem(DateTime checkedDate)
        {
            LastCheckedAt = checkedDate;
        }
    }
}
