/*
 * Static entry point that creates and posts statistics events through one shared
 * StatisticsContext. Init must run before CreateEvent or PostEvent, because both use the stored
 * context directly. Calling Init again replaces that context for every caller.
 */
using System;
using SA.Shared.Logic.Statistics;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace Core.Statistics
{
    public static class ClientStatistics
    {
        private static StatisticsContext _context;

        public static void Init(StatisticsContext statisticsContext)
        {
            if (statisticsContext == null)
                throw new ArgumentNullException("statisticsContext");

            _context = statisticsContext;
        }

        public static TEvent CreateEvent<TEvent>()
            where TEvent : StatisticsEvent
        {
            return _context.CreateEvent<TEvent>();
        }

        public static void PostEvent<TEvent>(TEvent statisticsEvent)
            where TEvent : StatisticsEvent
        {
            _context.PostEvent(statisticsEvent);
        }
    }
}
