/*
 * Holds fixed feature switches. The static constructor ORs the listed flags into one mask, and
 * IsEnabled tests a flag against that mask.
 */
using System;

namespace SA.Shared.Logic.SharedLogic.Utilities
{
    public static class Features
    {
        [Flags]
        public enum FeatureFlags
        {
            None = 0,
            DailyEvents = 1 << 0,
            SignalFlightsOnNpcDestruction = 1 << 1
        }
        private static readonly FeatureFlags _enabledFeatures;
        
        static Features()
        {
            // Only DailyEvents is listed, so IsEnabled(SignalFlightsOnNpcDestruction) returns
            // false.
            FeatureFlags[] flags = new[]
            {
                FeatureFlags.DailyEvents,
            };
            
            foreach (var flag in flags)
            {
                _enabledFeatures |= flag;
            }
        }
        
        /// <summary>
        /// HasFlag(None) is always true, because every mask contains zero bits.
        /// </summary>
        public static bool IsEnabled(FeatureFlags feature)=>_enabledFeatures.HasFlag(feature);
    }
}
