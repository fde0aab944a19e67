/*
 * Extension helpers that look up a buff's boost pack in the game parameters by BoostPackId to get
 * its boost type and quantity. Both buff shapes are handled the same way.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable;

namespace UI.NScreens.NMccScreen.Model
{
    public static class PublicBuffHelper
    {
        public static BoostTypes GetBoostType(this BuffPublicInfo info)
        {
            return GameParams.Instance.GetItem(info.BoostPackId).BuffType;
        }

        public static float GetBoostValue(this BuffPublicInfo info)
        {
            return GameParams.Instance.GetItem(info.BoostPackId).Quantity;
        }

        public static BoostTypes GetBoostType(this PublicBuff info)
        {
            return GameParams.Instance.GetItem(info.BoostPackId).BuffType;
        }

        public static float GetBoostValue(this PublicBuff info)
        {
            return GameParams.Instance.GetItem(info.BoostPackId).Quantity;
        }

        /// <summary>
        /// Returns null for a null sequence. Otherwise returns the first buff whose pack resolves
        /// to the requested type, or null if none does.
        /// </summary>
        public static PublicBuff GetBuff(this IEnumerable<PublicBuff> buffs, BoostTypes boostType)
        {
            return buffs == null ? null : buffs.FirstOrDefault(b => b.GetBoostType() == boostType);
        }
    }
}
