/*
 * Holds one promotion offered to a user, built from either a short or a full stored record and
 * turned back into either form. The short form carries only the id, used flag, last-shown time,
 * show delay and tier-rotation flag. The full form adds the tier, included items, scope ids,
 * duration, banner and character art paths, credits, bonus credits, profit and MccLevel.
 * ExpireDate is derived from LastShownDate and PromoDurationS, so both should be set before it is
 * read.
 */
using System;
using System.Collections.Generic;
using SA.Common;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public sealed class UserPromo
    {
        public UserPromo()
        {
        }

        /// <summary>
        /// Fills only the five short-form fields. IncludedItems, Tier and ScopeIds stay null, and
        /// the numeric and path fields keep their defaults.
        /// </summary>
        public UserPromo(UserPromoInfo info) : this()
        {
            PromoItemId = info.PromoItemId;
            IsUsed = info.IsUsed;
            LastShownDate = info.LastShownDate;
            ShowDelay = info.ShowDelay;
            NeedTierRotation = info.NeedTierRotation;
        }

        /// <summary>
        /// Included items are passed in as Item objects rather than read from info. The items array
        /// and ScopeIds are shared references, not copies, so edits through either object show in
        /// the other.
        /// </summary>
        public UserPromo(UserPromoFullInfo info, Item[] includedItems)
        {
            PromoItemId = info.PromoItemId;
            IncludedItems = includedItems;
            IsUsed = info.IsUsed;
            NeedTierRotation = info.NeedTierRotation;
            Tier = info.Tier;
            LastShownDate = info.LastShownDate;
            ShowDelay = info.ShowDelay;
            ScopeIds = info.ScopeIds;
            PromoDurationS = info.PromoDurationS;
            BannerPath = info.BannerPath;
            CharacterPicturePath = info.CharacterPicturePath;
            Credits = info.Credits;
            BonusCredits = info.BonusCredits;
            Profit = info.Profit;
            MccLevel = info.MccLevel;
        }

        public string PromoItemId { get; set; }
        public Item[] IncludedItems { get; set; }
        public bool IsUsed { get; set; }
        public bool NeedTierRotation { get; set; }
        public int? Tier { get; set; }
        public long LastShownDate { get; set; }
        public int ShowDelay { get; set; }
        public IDictionary<PromoParam.PromoIdScope, string> ScopeIds { get; set; }
        public uint PromoDurationS { get; set; }
        public string BannerPath { get; set; }
        public string CharacterPicturePath { get; set; }
        public uint Credits { get; set; }
        public uint BonusCredits { get; set;  }
        public uint Profit { get; set; }
        public uint MccLevel { get; set; }

        /// <summary>
        /// LastShownDate is read as a tick count, so it must lie within DateTime's tick range or
        /// the constructor throws. A PromoDurationS of 3600 gives an expiry one hour after that
        /// moment. A promo built from the short form has PromoDurationS zero, so it expires at
        /// LastShownDate itself.
        /// </summary>
        public DateTime ExpireDate => new DateTime(LastShownDate).AddSeconds(PromoDurationS);

        public UserPromoFullInfo ToFullInfo()
        {
            // A null IncludedItems stays null; otherwise each item is converted through its own
            // ToInfo. ScopeIds is handed over as the same dictionary.
            var info = new UserPromoFullInfo
            {
                PromoItemId = PromoItemId,
                IncludedItems = IncludedItems?.SelectAsArray(i => i.ToInfo()),
                IsUsed = IsUsed,
                NeedTierRotation = NeedTierRotation,
                Tier = Tier,
                LastShownDate = LastShownDate,
                ShowDelay = ShowDelay,
                ScopeIds = ScopeIds,
                PromoDurationS = PromoDurationS,
                BannerPath = BannerPath,
                CharacterPicturePath = CharacterPicturePath,
                Credits = Credits,
                BonusCredits = BonusCredits,
                Profit = Profit,
                MccLevel = MccLevel,
            };
            return info;
        }

        public UserPromoInfo ToInfo()
        {
            // Drops every full-form field. Calling ToInfo and then the short-form constructor
            // therefore loses the tier, items, scope ids, duration and payout values.
            return new UserPromoInfo
            {
                IsUsed = IsUsed,
                LastShownDate = LastShownDate,
                PromoItemId = PromoItemId,
                ShowDelay = ShowDelay,
                NeedTierRotation = NeedTierRotation
            };
        }
    }
}
