#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// All counters are unsigned, so they cannot go below zero; adding past uint.MaxValue wraps
    /// around unless the code is checked.
    /// </summary>
    [MessagePackObject]
    public sealed class UserPremiumModuleInfo
    {
        /// <summary>
        /// FreeDailyIncome stays null until assigned.
        /// </summary>
        public UserPremiumModuleInfo()
        {
        }

        /// <summary>
        /// Amount of the premium currency payedd for real money
        /// </summary>
        [Key(0)]
        public uint ForPay { get; set; }

        /// <summary>
        /// Amount of the premium currency received just of charity
        /// </summary>
        [Key(1)]
        public uint ForFree { get; set; }

        /// <summary>
        /// Overall amount of the premium currency payedd for real money in whole player life
        /// </summary>
        [Key(2)]
        public uint ForPayOverall { get; set; }

        /// <summary>
        /// Overall amount of the premium currency received just of charity in whole player life
        /// </summary>
        [Key(3)]
        public uint ForFreeOverall { get; set; }

        /// <summary>
        /// Overall amount of the premium currency spent in whole player life
        /// </summary>
        [Key(4)]
        public uint SpentOverall { get; set; }

        /// <summary>
        /// Free daily income information container
        /// </summary>
        [Key(5)]
        public FreeDailyIncomeInfo FreeDailyIncome { get; set; }
    }
}
