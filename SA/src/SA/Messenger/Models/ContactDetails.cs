/*
 * Carries a contact's profile together with group memberships, friend and ignore lists and a ban
 * end time, serialized by MessagePack under keys 0 to 11.
 */
using System;
using System.Collections.Generic;

using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class ContactDetails
    {
        public ContactDetails() { }

        [Key(0)]
        public long ContactId { get; set; }

        [Key(1)]
        public string Nickname { get; set; }

        [Key(2)]
        public DateTime BannedTill { get; set; }

        /// <summary>
        /// The parameterless constructor leaves all four lists null, so readers must handle null as
        /// well as empty.
        /// </summary>
        [Key(3)]
        public IList<Group> PublicGroups { get; set; }

        [Key(4)]
        public IList<ContactGroup> PrivateGroups { get; set; }

        [Key(5)]
        public IList<Contact> Friends { get; set; }

        [Key(6)]
        public IList<Contact> Ignores { get; set; }

        [Key(7)]
        public int TextColor { get; set; }

        [Key(8)]
        public string AvatarUrl { get; set; }

        [Key(9)]
        public string CorpTag { get; set; }

        [Key(10)]
        public int CorpTier { get; set; }

        [Key(11)]
        public int League { get; set; }
    }
}
