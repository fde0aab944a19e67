/*
 * Holds message query paging options: sort order, start time and count.
 */
using System;

using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public struct FindMessagesOptions
    {
        /// <summary>
        /// This is a method, not a field, so From is read from UtcNow on each call;
        /// default(FindMessagesOptions) has Take 0.
        /// </summary>
        public static FindMessagesOptions Default()
        {
            return new FindMessagesOptions
                   {
                       Sort = SortEnum.Ascending,
                       From = DateTime.UtcNow,
                       Take = 50
                   };
        }

        [Key(0)]
        public SortEnum Sort;

        [Key(1)]
        public DateTime From;

        [Key(2)]
        public int Take;
    }
}
