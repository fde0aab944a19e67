/*
 * Serializable params descriptor holding a class id, a 64-bit timestamp and a tier string at keys
 * 0 to 2; DownloadableParamsTransferInfo extends it from key 3.
 */
using MessagePack;

#pragma warning disable

namespace SA.Shared.Logic.Transferable.Params
{
    [MessagePackObject]
    public class ParamsTransferInfo
    {
        public ParamsTransferInfo()
        {
        }

        #region Storage

        [Key(0)]
        public string ClassId { get; set; }

        [Key(1)]
        public long Timestamp { get; set; }

        [Key(2)]
        public string Tier { get; set; }

        #endregion
    }
}
