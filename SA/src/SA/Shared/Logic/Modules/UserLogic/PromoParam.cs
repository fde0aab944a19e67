/*
 * Describes a promo offer: its item id, per-store ids, the included items, its timing, its display
 * paths, credit amounts and a level value. Two offers are equal only when every one of these
 * fields matches. The hash is built from the same fields, except the duration.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public class PromoParam
    {
        /// <summary>
        /// Members that differ only by letter case are separate enum values and separate dictionary
        /// keys.
        /// </summary>
        public enum PromoIdScope
        {
            None,
            GooglePlay,
            AppStore,
            apple,
            googlePlay,
        }
        
        public string PromoItemId { get; set; }
        public ItemInfo[] IncludedItems { get; set; }
        public IDictionary<PromoIdScope, string> ScopeIds { get; set; }

        public ushort ShowDelay { get; set; }
        public uint PromoDurationS { get; set; }
        
        public string BannerPath { get; set; }
        public string CharacterPicturePath { get; set; }

        public uint Credits { get; set; }
        public uint BonusCredits { get; set; }
        public uint Profit { get; set; }

        public uint MccLevel { get; set; }

        public override bool Equals(object obj)
        {
            if (!(obj is PromoParam param))
            {
                return false;
            }

            // IncludedItems are equal when both arrays are null, or when both are non-null and
            // hold equal elements in the same order. If only one is null, the offers are not
            // equal.
            return param.PromoItemId == PromoItemId
                   && param.ScopeIds.DictionaryEqual(ScopeIds)
                   && param.ShowDelay == ShowDelay
                   && param.PromoDurationS == PromoDurationS
                   && BannerPath == param.BannerPath
                   && CharacterPicturePath == param.CharacterPicturePath
                   && Credits == param.Credits
                   && BonusCredits == param.BonusCredits
                   && Profit == param.Profit
                   && MccLevel == param.MccLevel
                   && ((IncludedItems == null && param.IncludedItems == null)
                       || (IncludedItems != null && param.IncludedItems != null && IncludedItems.SequenceEqual(param.IncludedItems)));
        }

        /// <summary>
        /// PromoDurationS is compared in Equals but not hashed, which still keeps equal objects
        /// with equal hashes. Null PromoItemId, BannerPath or CharacterPicturePath hashes as
        /// zero.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = 13;
            // For example, a null PromoItemId gives 7 * 13 + 0 = 91 before ShowDelay is mixed in.
            hash = (7) * hash + (PromoItemId?.GetHashCode() ?? 0);
            hash = (7) * hash + ShowDelay.GetHashCode();
            hash = (7) * hash + (BannerPath?.GetHashCode() ?? 0);
            hash = (7) * hash + (CharacterPicturePath?.GetHashCode() ?? 0);
            hash = (7) * hash + Credits.GetHashCode();
            hash = (7) * hash + BonusCredits.GetHashCode();
            hash = (7) * hash + Profit.GetHashCode();
            hash = (7) * hash + MccLevel.GetHashCode();

            if (IncludedItems != null)
            {
                // Items are mixed in their array order, which matches the order-sensitive
                // comparison in Equals.
                foreach (var itemInfo in IncludedItems)
                {
                    hash = (7) * hash + itemInfo.GetHashCode();
                }
            }
            
            if (ScopeIds != null)
            {
                foreach (var pair in ScopeIds)
                {
                    hash = (7) * hash + pair.Key.GetHashCode();
                    hash = (7) * hash + pair.Value.GetHashCode();
                }
            }

            return hash;
        }
    }
}
