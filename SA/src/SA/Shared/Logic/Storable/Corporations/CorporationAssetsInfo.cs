using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// Stored assets of a corporation and the salary its members draw from them.
    /// </summary>
    [MessagePackObject]
    public sealed class CorporationAssetsInfo
    {
        [Key(0)]
        public int Assets { get; set; }

        [Key(1)]
        public int Salary { get; set; }

        [Key(2)]
        public int SalaryDelta { get; set; }

        [Key(3)]
        public int AssetsIncome { get; set; }

        [Key(4)]
        public DateTime LastSalaryTime { get; set; }

        [Key(5)]
        public DateTime NextSalaryTime { get; set; }
    }
}
