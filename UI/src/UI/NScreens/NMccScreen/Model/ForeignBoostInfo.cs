/*
 * Describes a boost owned by another player, built from a public buff snapshot. Static boost types
 * count as active whenever a buff is present. Timed boosts count as active until one second past
 * their disable time, using the shared clock.
 */
using System;
using System.Linq;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NScreens.NMccScreen.Model
{
    public class ForeignBoostInfo : IBoostInfo
    {
        private static readonly TimeSpan DeactivateSyncOffset = TimeSpan.FromSeconds(1);
        private PublicBuff _info;

        public ForeignBoostInfo(BoostTypes type, PublicBuff info)
        {
            Type = type;
            _info = info;
        }

        public BoostTypes Type { get; private set; }

        public string ItemId
        {
            get { return _info != null ? _info.BoostPackId : string.Empty; }
        }

        public bool Static
        {
            get { return Flight.StaticBoosts.Contains(Type); }
        }

        public bool Active
        {
            // The offset keeps a timed boost active for one extra second. For example, if the
            // disable time was 0.5 s ago, the remaining time is −0.5 s, plus 1 s gives 0.5 s, so
            // it is still active.
            get { return Static ? _info != null : (_info != null && GetRemainingTime(DeactivateSyncOffset) > TimeSpan.Zero); }
        }

        public TimeSpan RemainingTime
        {
            get { return GetRemainingTime(TimeSpan.Zero); }
        }

        /// <summary>
        /// Has no clamping, so RemainingTime turns negative once the disable time has passed. With
        /// no buff it is zero.
        /// </summary>
        private TimeSpan GetRemainingTime(TimeSpan offset)
        {
            return _info == null ? TimeSpan.Zero : _info.DisableTimeUTC - SharedTime.Instance.Now + offset;
        }
    }
}
