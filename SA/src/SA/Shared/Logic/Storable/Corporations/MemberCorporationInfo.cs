using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// The corporation as its members see it: the public profile with its news and assets.
    /// </summary>
    [MessagePackObject]
    public sealed class MemberCorporationInfo : CorporationInfo
    {
        public MemberCorporationInfo()
        {
        }

        public MemberCorporationInfo(MemberCorporationInfo info) : base(info)
        {
            News = info.News;
            Assets = info.Assets;
        }

        [Key(12)]
        public CorporationNewsInfo News { get; set; }

        [Key(13)]
        public CorporationAssetsInfo Assets { get; set; }
    }
}
