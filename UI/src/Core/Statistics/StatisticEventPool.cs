using System;
using System.Collections.Generic;
using SA.Shared.Logic.Statistics.Events.Abstract;

namespace Core.Statistics
{
    /// <summary>
    /// Reuses statistics events by type. Released events are sanitized before they are handed out
    /// again; events are made through their non-public constructors. Safe to use from several
    /// threads.
    /// </summary>
    public class StatisticEventPool
    {
        private readonly Dictionary<Type, Stack<StatisticsEvent>> _free = new Dictionary<Type, Stack<StatisticsEvent>>();

        public TEvent Take<TEvent>() where TEvent : StatisticsEvent
        {
            lock (_free)
            {
                Stack<StatisticsEvent> stack;
                if (_free.TryGetValue(typeof(TEvent), out stack) && stack.Count > 0)
                {
                    return (TEvent)stack.Pop();
                }
            }

            return (TEvent)Activator.CreateInstance(typeof(TEvent), true);
        }

        public void Release(StatisticsEvent statisticsEvent)
        {
            if (statisticsEvent == null)
            {
                return;
            }

            statisticsEvent.Sanitize();
            lock (_free)
            {
                Stack<StatisticsEvent> stack;
                if (!_free.TryGetValue(statisticsEvent.GetType(), out stack))
                {
                    stack = new Stack<StatisticsEvent>();
                    _free.Add(statisticsEvent.GetType(), stack);
                }

                stack.Push(statisticsEvent);
            }
        }
    }
}
