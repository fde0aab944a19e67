/*
 * Pairs the application request from the server reply with the corporation info from the joined
 * event. CorporationActions builds it when an application completes and passes it to the caller.
 */
using JetBrains.Annotations;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Client.Corporations
{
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
