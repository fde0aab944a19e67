/*
 * Holds sort, skip and limit paging options serialized by MessagePack.
 */
using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public struct FindOptions
    {
        /// <summary>
        /// Shared value built once; because this is a struct, each use gets its own copy.
        /// </summary>
        public static readonly FindOptions Default =
            new FindOptions
            {
                Sort  = SortEnum.None,
                Skip  = 0,
                Limit = 5
            };

        [Key(0)]
        public SortEnum Sort;

        [Key(1)]
        public int Skip;

        [Key(2)]
        public int Limit;
    }
}
