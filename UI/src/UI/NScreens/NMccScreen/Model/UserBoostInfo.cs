/*
 * Describes a boost on the local player. Static boost types depend only on the buff passed in at
 * construction. Timed ones are read live from the client user's buffs on every property access, so
 * they never go stale but each read repeats the lookup.
 */
using System;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NScreens.NMccScreen.Model
{
    public class UserBoostInfo : IBoostInfo
    {
        private PublicBuff _staticBoost;

        public UserBoostInfo(BoostTypes type, PublicBuff staticBoost)
        {
            Type = type;
            _staticBoost = staticBoost;
        }

        public BoostTypes Type { get; private set; }

        public bool Static
        {
            get { return Flight.StaticBoosts.Contains(Type); }
        }

        public TimeSpan RemainingTime
        {
            get
            {
                if (Static)
                {
                    // A present static boost reports MaxValue as an unbounded duration. An absent
                    // one reports zero.
                    return _staticBoost != null ? TimeSpan.MaxValue : TimeSpan.Zero;
                }
                return CurrentBuff != null ? CurrentBuff.RemainingTime : TimeSpan.Zero;
            }
        }

        public string ItemId
        {
            get
            {
                if (Static)
                {
                    return _staticBoost != null ? _staticBoost.BoostPackId : string.Empty;
                }
                // Timed boosts report the running buff's item id, not a pack id from a public
                // snapshot.
                return CurrentBuff != null ? CurrentBuff.Params.Id : string.Empty;
            }
        }

        public bool Active
        {
            get { return Static ? _staticBoost != null : CurrentBuff != null; }
        }

        /// <summary>
        /// Takes the first of the user's buffs of this type; any later ones of the same type are
        /// ignored.
        /// </summary>
        private Buff CurrentBuff
        {
            get { return GameClient.Instance.User.Buffs.GetBuffsOfType(Type).FirstOrDefault(); }
        }
    }
}
