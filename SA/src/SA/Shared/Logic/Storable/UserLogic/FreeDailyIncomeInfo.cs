/*
 * Free daily income state: the start time of a day and a uint value, stored at keys 0 and 1.
 */
using MessagePack;
using System;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    public sealed class FreeDailyIncomeInfo {
        public FreeDailyIncomeInfo() { }

        [Key(0)]
        public DateTime DayStartTime {
            get;
            set;
        }

        [Key(1)]
        public uint Value {
            get;
            set;
        }
    }
}
