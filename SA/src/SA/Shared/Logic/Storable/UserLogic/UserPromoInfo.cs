/*
 * Serializable promo data: per-user promo state in UserPromoInfo, a fuller promo description in
 * UserPromoFullInfo, and the module that holds the per-user promo arrays, tier grant dates and
 * given promos. Key numbers are positions in the serialized array. UserPromoFullInfo puts shared
 * fields such as IsUsed at different indices than UserPromoInfo, so data serialized as one cannot
 * be read as the other.
 */
#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public sealed class UserPromoInfo
    {
        [Key(0)]
        public string PromoItemId { get; set; }

        [Key(1)]
        public bool IsUsed { get; set; }

        [Key(2)]
        public bool NeedTierRotation { get; set; }

        [Key(3)]
        public long LastShownDate { get; set; }
        
        [Key(4)]
        public int ShowDelay { get; set; }

        public UserPromoInfo()
        {

        }
    }

    [MessagePackObject]
    public sealed class UserPromoFullInfo
    {
        [Key(0)]
        public string PromoItemId { get; set; }

        [Key(1)]
        public Planet.ItemInfo[] IncludedItems { get; set; }

        [Key(2)]
        public bool IsUsed { get; set; }

        [Key(3)]
        public bool NeedTierRotation { get; set; }

        /// <summary>
        /// Nullable, so a promo with no tier serializes as nil rather than 0.
        /// </summary>
        [Key(4)]
        public int? Tier { get; set; }

        [Key(5)]
        public long LastShownDate { get; set; }

        [Key(6)]
        public int ShowDelay { get; set; }

        [Key(7)]
        public System.Collections.Generic.IDictionary<Modules.UserLogic.PromoParam.PromoIdScope, string> ScopeIds { get; set; }

        [Key(8)]
        public uint PromoDurationS { get; set; }

        [Key(9)]
        public string BannerPath { get; set; }

        [Key(10)]
        public string CharacterPicturePath { get; set; }

        [Key(11)]
        public uint Credits { get; set; }
        
        [Key(12)]
        public uint BonusCredits { get; set; }

        [Key(13)]
        public uint Profit { get; set; }

        [Key(14)]
        public uint MccLevel { get; set; }
    }

    /// <summary>
    /// Element of UserPromoModuleInfo.TierGivenDates; it pairs a tier with a date.
    /// </summary>
    [MessagePackObject]
    public sealed class TierGivenDateInfo
    {
        [Key(0)]
        public int Tier { get; set; }

        [Key(1)]
        public System.DateTime Date { get; set; }
    }

    /// <summary>
    /// Has no explicit constructor and initializes nothing, so every array here is null until
    /// filled, even though UserInfo creates the module itself.
    /// </summary>
    [MessagePackObject]
    public sealed class UserPromoModuleInfo
    {
        [Key(0)]
        public UserPromoInfo[] PromosInfo { get; set; }

        [Key(1)]
        public System.DateTime LastPaymentDate { get; set; }

        [Key(2)]
        public TierGivenDateInfo[] TierGivenDates { get; set; }

        [Key(3)]
        public string[] BoughtPromos { get; set; }

        [Key(4)]
        public GivenPromoInfo[] GivenPromos { get; set; }

        [Key(5)]
        public string[] ScheduledPromos { get; set; }
    }

    /// <summary>
    /// Element of UserPromoModuleInfo.GivenPromos; it pairs a promo Id with a date.
    /// </summary>
    [MessagePackObject]
    public sealed class GivenPromoInfo
    {
        [Key(0)]
        public string Id { get; set; }

        [Key(1)]
        public System.DateTime Date { get; set; }
    }
}
