/*
 * Tracks a user's premium currency as two balances, paid and free, plus lifetime counters for
 * amounts added to each and amounts spent. It is rebuilt from a stored UserPremiumModuleInfo and
 * written back through ToInfo. Every deduction takes from the free balance first and then from the
 * paid balance.
 */
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.ResourcesLogic
{
    public class PremiumModule
    {
        public uint ForPay { get; private set; }
        public uint ForFree { get; private set; }
        public uint ForPayOverall { get; private set; }
        public uint ForFreeOverall { get; private set; }
        public uint SpentOverall { get; private set; }

        private readonly FreeDailyIncome _freeDailyIncome;

        public uint FreeDailyIncome => _freeDailyIncome.Value;

        public uint Total => ForPay + ForFree;

        /// <summary>
        /// A null info leaves every balance and counter at zero and starts a fresh daily-income
        /// tracker.
        /// </summary>
        public PremiumModule(UserPremiumModuleInfo info)
        {
            if (info == null)
            {
                _freeDailyIncome = new FreeDailyIncome();
                return;
            }

            ForFree = info.ForFree;
            ForPay = info.ForPay;
            ForPayOverall = info.ForPayOverall;
            ForFreeOverall = info.ForFreeOverall;
            SpentOverall = info.SpentOverall;

            FreeDailyIncomeInfo freeDailyIncomeInfo = info.FreeDailyIncome;
            // A missing daily-income record also falls back to a fresh tracker.
            _freeDailyIncome = freeDailyIncomeInfo == null
                ? new FreeDailyIncome()
                : new FreeDailyIncome(freeDailyIncomeInfo.DayStartTime, freeDailyIncomeInfo.Value);
        }

        public void AddForPay(uint value)
        {
            ForPay += value;
            ForPayOverall += value;
        }

        public void AddForFree(int value)
        {
            // The checked cast throws OverflowException for a negative value, so a negative amount
            // cannot wrap into a huge free grant.
            AddForFree(checked((uint) value));
        }

        public void AddForFree(uint value)
        {
            ForFree += value;
            ForFreeOverall += value;
            // Only free grants feed the daily-income tracker; paid additions never reach it.
            _freeDailyIncome.AddOrUpdate(value);
        }

        /// <summary>
        /// This deduction never fails: when the amount exceeds the total, both balances end at
        /// zero. SpentOverall is left unchanged.
        /// </summary>
        public void Remove(uint value)
        {
            if (ForFree > value)
            {
                ForFree -= value;
                return;
            }

            // With ForFree 5, ForPay 10 and value 8, the 3 left after the free balance comes off
            // the paid balance, leaving 7.
            value -= ForFree;
            ForFree = 0;

            if (ForPay > value)
            {
                ForPay -= value;
                return;
            }

            ForPay = 0;
        }

        public uint Spend(uint value)
        {
            // An unaffordable spend changes nothing and returns 0, so callers can treat 0 as a
            // refusal.
            if (value > Total)
                return 0;

            if (value <= ForFree)
                ForFree -= value;
            else
            {
                // With ForFree 5, ForPay 10 and value 8, fromPay is 3 and ForPay ends at 7.
                uint fromPay = value;
                fromPay -= ForFree;
                ForFree = 0;
                ForPay -= fromPay;
            }

            // The return value equals the requested amount on success.
            SpentOverall += value;
            return value;
        }

        public bool Has(uint value)
        {
            return value <= Total;
        }

        public void ToInfo(UserInfo info)
        {
            info.PremiumModule = new UserPremiumModuleInfo
            {
                ForFree = ForFree,
                ForPay = ForPay,
                ForPayOverall = ForPayOverall,
                ForFreeOverall = ForFreeOverall,
                SpentOverall = SpentOverall,
                FreeDailyIncome = new FreeDailyIncomeInfo
                {
                    DayStartTime = _freeDailyIncome.DayStartTime,
                    Value = _freeDailyIncome.Value
                }
            };
        }
    }
}
