/*
 * Pairs ContactDetails with an online flag per long id; Details is a serialized public field, not
 * a property.
 */
using System;
using System.Collections.Generic;

using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class ContactDetailsWithStatus
    {
        public ContactDetailsWithStatus() { }

        [Key(0)]
        public ContactDetails Details;

        [Key(1)]
        public IDictionary<long, Boolean> FriendsOnlineStatus { get; set; }
    }
}
