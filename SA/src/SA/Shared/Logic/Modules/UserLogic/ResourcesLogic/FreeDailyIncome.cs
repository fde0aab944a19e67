/*
 * Accumulates an unsigned amount per day. AddOrUpdate adds to the running total until today's date
 * is a full day past DayStartTime. It then restarts the total at the new value and moves
 * DayStartTime to today. Reading Value calls AddOrUpdate(0), so a stale total reads as 0.
 */
using System;
using SA.Common.SharedProviders;
namespace SA.Shared.Logic.Modules.UserLogic.ResourcesLogic
{
    public class FreeDailyIncome
    {
        private uint _value;
        /// <summary>
        /// A MinValue start makes the first call reset.
        /// </summary>
        public FreeDailyIncome() : this(DateTime.MinValue, 0) { }

        public FreeDailyIncome(DateTime startTime, uint value)
        {
            DayStartTime = startTime;
            _value = value;
        }

        public void AddOrUpdate(uint value)
        {
            DateTime now = SharedTime.Instance.Now.Date;
            if (now - DayStartTime >= TimeSpan.FromDays(1))
            {
                _value = value;
                DayStartTime = now;
            }
            else
            {
                _value += value;
            }
        }

        public uint Value
        {
            get
            {
                AddOrUpdate(0);
                return _value;
            }
        }

        public DateTime DayStartTime { get; private set; }
    }
}
