using JetBrains.Annotations;
using JALMENIA.Shared.Logic.Modules.World.Corporations;
using JALMENIA.Shared.Logic.Storable.Corporations;

namespace JALMENIA.Shared.Client.Corporations
{
    /// <summary>
    /// An application result that also carries the corporation info received from the join event.
    /// </summary>
    public sealed class CorporationFinalApplicationResult : CorporationApplicationResult
    {
        [NotNull]
        public MemberCorporationInfo CorporationInfo { get; }

        public CorporationFinalApplicationResult(
            [NotNull] MemberCorporationInfo corporationInfo,
            [NotNull] CorporationApplicationRequest applicationRequest) : base(applicationRequest)
        {
            CorporationInfo = corporationInfo;
        }
    }
}
