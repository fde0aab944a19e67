/*
 * Params transfer info that also carries compressed contents as raw bytes at key 3, after the
 * three inherited keys.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable.Params
{
    [MessagePackObject]
    public sealed class DownloadableParamsTransferInfo : ParamsTransferInfo
    {
        public DownloadableParamsTransferInfo()
        {
        }

        [Key(3)]
        public byte[] CompressedContents { get; set; }
    }
}
