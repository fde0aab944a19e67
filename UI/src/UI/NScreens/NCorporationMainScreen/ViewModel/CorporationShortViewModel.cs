using System;
using Client.Base;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace UI.NScreens.NCorporationMainScreen.ViewModel
{
    /// <summary>
    /// The corporation's details for the main screen's short views: the leader's name (from the members) and the
    /// corporation's stats. A failed stats load gives null.
    /// </summary>
    public sealed class CorporationShortViewModel
    {
        private readonly CorporationMembersCollection _members;

        public CorporationShortViewModel(CorporationMembersCollection members)
        {
            _members = members;
        }

        /// <summary>
        /// The leader's name, or an empty string when no leader is found.
        /// </summary>
        public void LoadLeaderName(Action<string> onLoaded)
        {
            _members.LoadMembers(members =>
            {
                var leader = _members.FindByRank(CorporationRank.Leader);
                onLoaded?.Invoke(leader != null && leader.Name != null ? leader.Name : string.Empty);
            });
        }

        public void LoadCorporationStats(Action<CorporationStatsInfo> onLoaded)
        {
            GameClient.Instance.CorporationSystem.Actions.GetOwnCorporationInfo(result =>
            {
                onLoaded?.Invoke(result.Success && result.Data != null ? result.Data.Stats : null);
            });
        }
    }
}
