/*
 * Defines a MessagePack-serializable contact summary with integer keys, a display-name helper and
 * an implicit conversion that copies every field from a full Contact.
 */
using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public sealed class BasicContact : IBasicContact
    {
        public BasicContact() { }

        /// <summary>
        /// Parameter order differs from key order, so pass arguments by this signature and not by
        /// the Key numbers.
        /// </summary>
        public BasicContact(
            long   contactId,
            string nickname,
            int    textColor,
            string corpTag,
            int    corpTier,
            string avatarUrl,
            int    league
        )
        {
            ContactId = contactId;
            Nickname  = nickname;
            TextColor = textColor;
            CorpTag   = corpTag;
            CorpTier  = corpTier;
            AvatarUrl = avatarUrl;
            League    = league;
        }

        [Key(0)]
        public long ContactId { get; set; }

        [Key(1)]
        public string Nickname { get; set; }

        [Key(2)]
        public string CorpTag { get; set; }

        [Key(3)]
        public int CorpTier { get; set; }

        [Key(4)]
        public int TextColor { get; set; }

        /// <summary>
        /// Keys 5 and 6 are AvatarUrl then League, the reverse of Contact, so serialized
        /// BasicContact and Contact data cannot be read as each other.
        /// </summary>
        [Key(5)]
        public string AvatarUrl { get; set; }

        [Key(6)]
        public int League { get; set; }

        /// <summary>
        /// Only a null CorpTag drops the brackets: tag "X" with nickname "Bob" gives "[X]Bob",
        /// while an empty tag gives "[]Bob".
        /// </summary>
        public string GetFullName()
        {
            return CorpTag != null
                       ? string.Format("[{0}]{1}", CorpTag, Nickname)
                       : Nickname;
        }

        public static implicit operator BasicContact(Contact contact)
        {
            return new BasicContact(
                contact.ContactId,
                contact.Nickname,
                contact.TextColor,
                contact.CorpTag,
                contact.CorpTier,
                contact.AvatarUrl,
                contact.League
            );
        }
    }
}
