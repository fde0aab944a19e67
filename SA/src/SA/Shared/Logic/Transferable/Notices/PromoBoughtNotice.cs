/*
 * Promo update that also names the bought promo at key 2, after the inherited keys 0 and 1.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public sealed class PromoBoughtNotice : PromosUpdatedNotice
    {
        public PromoBoughtNotice()
        {
        }

        [Key(2)]
        public string Bought { get; set; }
    }
}
