/*
 * Notice carrying a corporation's current and next salary, an assets info object and a flag for
 * whether the salary is ready.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices.Corporations
{
    [MessagePackObject]
    public sealed class CorporationAssetsUpdatedNotice : Notice
    {
        /// <summary>
        /// The empty constructor leaves every value at its default and serves deserialization.
        /// </summary>
        public CorporationAssetsUpdatedNotice()
        {
        }

        /// <summary>
        /// Fills all four keys in argument order; the assets info is stored by reference, not
        /// copied.
        /// </summary>
        public CorporationAssetsUpdatedNotice(int currentSalary, int nextSalary, CorporationAssetsInfo assetsInfo, bool isSalaryReady)
        {
            CurrentSalary = currentSalary;
            NextSalary = nextSalary;
            AssetsInfo = assetsInfo;
            IsSalaryReady = isSalaryReady;
        }

        [Key(0)]
        public int CurrentSalary { get; set; }

        [Key(1)]
        public int NextSalary { get; set; }

        [Key(2)]
        public CorporationAssetsInfo AssetsInfo { get; set; }

        [Key(3)]
        public bool IsSalaryReady { get; set; }
    }
}
