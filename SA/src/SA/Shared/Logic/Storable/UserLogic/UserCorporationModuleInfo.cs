/*
 * Per-user corporation state: a one-time reward flag and a history list, which stays null until
 * assigned because the constructor sets nothing.
 */
#region

using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Storable.Corporations;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public sealed class UserCorporationModuleInfo
    {
        public UserCorporationModuleInfo()
        {
        }

        [Key(0)]
        public bool IsJoinOrCreateRawardReceived { get; set; }

        [Key(1)]
        public IList<HistoricalCorporationInfo> CorporationHistory { get; set; }
    }
}
