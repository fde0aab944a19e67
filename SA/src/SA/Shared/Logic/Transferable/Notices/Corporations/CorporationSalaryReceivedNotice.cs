/*
 * Notice recording an integer premium together with a DateTime.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices.Corporations
{
    [MessagePackObject]
    public sealed class CorporationSalaryReceivedNotice : Notice
    {
        public CorporationSalaryReceivedNotice()
        {
        }

        /// <summary>
        /// Stores both values unchanged; the time keeps whatever DateTimeKind the caller passed, as
        /// no conversion is done here.
        /// </summary>
        public CorporationSalaryReceivedNotice(int premium, DateTime time)
        {
            Premium = premium;
            Time = time;
        }

        [Key(0)]
        public int Premium { get; set; }

        [Key(1)]
        public DateTime Time { get; set; }
    }
}
