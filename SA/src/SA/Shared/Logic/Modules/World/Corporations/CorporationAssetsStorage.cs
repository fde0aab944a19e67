/*
 * Holds a corporation's assets and salary figures and copies them to and from the stored record
 * field by field.
 */
using System;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Modules.World.Corporations
{
    public sealed class CorporationAssetsStorage
    {
        public CorporationAssetsStorage()
        {
        }

        public CorporationAssetsStorage(CorporationAssetsInfo info)
        {
            // A null record leaves every number at zero and both times at DateTime.MinValue.
            if (info == null) return;
            Assets = info.Assets;
            LastSalaryTime = info.LastSalaryTime;
            Salary = info.Salary;
            SalaryDelta = info.SalaryDelta;
            AssetsIncome = info.AssetsIncome;
            NextSalaryTime = info.NextSalaryTime;
        }

        public int Assets { get; set; }
        public int Salary { get; set; }
        public int SalaryDelta { get; set; }
        public int AssetsIncome { get; set; }

        public DateTime LastSalaryTime { get; set; }
        public DateTime NextSalaryTime { get; set; }

        /// <summary>
        /// Writes all six fields back, so a storage built from a record and converted again gives
        /// the same values.
        /// </summary>
        public CorporationAssetsInfo ToInfo() => new CorporationAssetsInfo
        {
            Assets = Assets,
            LastSalaryTime = LastSalaryTime,
            Salary = Salary,
            AssetsIncome = AssetsIncome,
            SalaryDelta = SalaryDelta,
            NextSalaryTime = NextSalaryTime
        };
    }
}
