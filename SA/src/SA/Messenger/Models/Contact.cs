/*
 * Defines the full MessagePack-serialized contact record with integer keys, plus a bracketed
 * full-name helper and a debug string form.
 */
using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class Contact : IBasicContact
    {
        public Contact() { }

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
        /// League is key 5 here but key 6 in BasicContact.
        /// </summary>
        [Key(5)]
        public int League { get; set; }

        [Key(6)]
        public string AvatarUrl { get; set; }

        public string GetFullName()
        {
            return CorpTag != null
                       ? string.Format("[{0}]{1}", CorpTag, Nickname)
                       : Nickname;
        }

        /// <summary>
        /// Unlike GetFullName, a null tag still prints brackets: id 7, nickname "Bob" and no tag
        /// give "7.[]Bob".
        /// </summary>
        public override string ToString()
        {
            return $"{ContactId}.[{CorpTag ?? string.Empty}]{Nickname}";
        }
    }
}
