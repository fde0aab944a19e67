/*
 * Notice reporting efficiency as two 64-bit values, actual and total, plus two 32-bit income
 * amounts for salary and assets.
 */
using MessagePack;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices.Corporations
{
    [MessagePackObject]
    public sealed class CorporationEfficiencyEarnedNotice : Notice
    {
        public CorporationEfficiencyEarnedNotice()
        {
        }

        /// <summary>
        /// Copies each argument unchanged; keys 0 to 3 follow the argument order.
        /// </summary>
        public CorporationEfficiencyEarnedNotice(long actualEfficiency, long totalEfficiency, int salaryIncome, int assetsIncome)
        {
            ActualEfficiency = actualEfficiency;
            TotalEfficiency = totalEfficiency;
            SalaryIncome = salaryIncome;
            AssetsIncome = assetsIncome;
        }

        /// <summary>
        /// The efficiency values are long, so amounts past 2,147,483,647 fit, unlike the int
        /// incomes at keys 2 and 3.
        /// </summary>
        [Key(0)]
        public long ActualEfficiency { get; set; }

        [Key(1)]
        public long TotalEfficiency { get; set; }

        [Key(2)]
        public int SalaryIncome { get; set; }

        [Key(3)]
        public int AssetsIncome { get; set; }
    }
}
