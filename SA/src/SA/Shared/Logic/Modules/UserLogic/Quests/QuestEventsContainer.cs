/*
 * Registry, guarded by a single lock, that maps an event type plus an optional string target id to
 * a list of handlers, and calls Check on each matching handler when that event is raised.
 * Subscribe, Unsubscribe, Invoke and Clear all lock the same dictionary. Handlers run outside the
 * lock, over a copied array, so a handler may subscribe or unsubscribe while its own Check is
 * running.
 */
using System;
using System.Collections.Generic;
using SA.Common;

namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    public class QuestEventsContainer<TEventHandler> : IQuestEventsContainer<TEventHandler> where TEventHandler : IQuestEventHandler
    {
        private readonly Dictionary<QuestEventKey, List<TEventHandler>> _dependenciesDictionary =
            new Dictionary<QuestEventKey, List<TEventHandler>>();

        public void Subscribe(QuestEventType eventType, TEventHandler eventHandler, string targetId = null)
        {
            // None is rejected by Subscribe, Unsubscribe and Invoke alike, so no key is ever
            // stored or looked up with it.
            if (eventType == QuestEventType.None)
            {
                throw new ArgumentOutOfRangeException(nameof(eventType));
            }

            var key = new QuestEventKey(targetId, eventType);

            lock (_dependenciesDictionary)
            {
                if (!_dependenciesDictionary.TryGetValue(key, out List<TEventHandler> dependenciesList))
                {
                    dependenciesList = new List<TEventHandler>();
                    _dependenciesDictionary.Add(key, dependenciesList);
                }

                // Adding the same handler twice is logged and ignored, so a handler runs only once
                // per Invoke even if it is bound twice.
                if (dependenciesList.Contains(eventHandler))
                {
                    SA.Common.SharedProviders.SharedLogs.Instance.LogWarning("Tried to add an already existing dependancy: "  + key.ToString());
                }
                else
                {
                    dependenciesList.Add(eventHandler);
                }
            }
        }

        public void Unsubscribe(QuestEventType eventType, TEventHandler eventHandler, string targetId = null)
        {
            if (eventType == QuestEventType.None)
            {
                throw new ArgumentOutOfRangeException(nameof(eventType));
            }

            var key = new QuestEventKey(targetId, eventType);

            lock (_dependenciesDictionary)
            {
                var dependenciesList = _dependenciesDictionary.GetValueOrDefault(key);

                dependenciesList?.Remove(eventHandler);

                // An empty list is removed from the dictionary so that unused keys do not pile up.
                // When the key is missing, the list is null, the test is false, and the else
                // branch does nothing.
                if (dependenciesList?.Count == 0)
                {
                    _dependenciesDictionary.Remove(key);
                }
                else
                {
                    dependenciesList?.TrimExcess();
                }
            }
        }

        public void Invoke(QuestEventType eventType, QuestUserEventArgs args, string targetId = null)
        {
            if (eventType == QuestEventType.None)
            {
                throw new ArgumentOutOfRangeException(nameof(eventType));
            }

            var key = new QuestEventKey(targetId, eventType);

            TEventHandler[] dependenciesArray;

            lock (_dependenciesDictionary)
            {
                var dependenciesList = _dependenciesDictionary.GetValueOrDefault(key);

                if (dependenciesList == null)
                {
                    return;
                }

                // Copying under the lock lets handlers run without holding it. It also stops a
                // handler that unsubscribes itself, for example when it finishes, from changing
                // the list while that list is being looped over.
                dependenciesArray = dependenciesList.ToArray();
            }

            foreach (var dependency in dependenciesArray)
            {
                dependency.Check(args);
            }
        }

        public void Clear()
        {
            lock (_dependenciesDictionary)
            {
                _dependenciesDictionary.Clear();
            }
        }
    }
}
