/*
 * Converts FunnelDataType enum values into FunnelDataReason string enums. The static constructor
 * caches each value's name once in a dictionary, so later calls skip repeated enum ToString calls.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Stat;
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;

namespace SA.Shared.Logic.Statistics.Events
{
    public static class FunnelDataTypeUtility
    {
        private static readonly Dictionary<FunnelDataType, string> FunnelDataTypes;

        static FunnelDataTypeUtility()
        {
            FunnelDataType[] values = (FunnelDataType[])Enum.GetValues(typeof(FunnelDataType));
            FunnelDataTypes = new Dictionary<FunnelDataType, string>(values.Length);

            foreach (FunnelDataType value in values)
            {
                FunnelDataTypes.Add(value, value.ToString());
            }
        }

        public static FunnelDataReason GetString(this FunnelDataType funnelDataType)
        {
            // A value missing from the dictionary throws KeyNotFoundException, as happens with an
            // integer cast to FunnelDataType that matches no defined member.
            return StringEnum.Create<FunnelDataReason>(FunnelDataTypes[funnelDataType]);
        }
    }
}
