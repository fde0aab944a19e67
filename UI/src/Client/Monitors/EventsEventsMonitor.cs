/*
 * Relays client warnings to UI listeners by attaching handlers to the event warnings and the user
 * warnings, and republishing each signal through one of the public EventTrigger fields. The base
 * class calls Subscribe and Unsubscribe as the monitor is activated and deactivated. Power changes
 * pass their old and new values straight through. League changes drop the incoming ids and publish
 * the current LeagueParam from the league store.
 */
using System;
using Client.Base;
using Client.LogicContext;
using Client.Utilities;
using Client.Wrappers;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Parameters;
using Client.LogicContext.Warnings;
using Client.ModelsProviders;
using UnityEngine;
using EventArgs = System.EventArgs;


namespace Client.Monitors
{
    public class EventsEventsMonitor : EventsMonitor
    {
        /// <summary>
        /// Both stores resolve through the null-conditional operator, so they yield null while no
        /// GameClient instance exists.
        /// </summary>
        public new ClientEventsStore EventsStore => GameClient.Instance?.EventsStore;
        public new ClientLeagueStore LeagueStore => GameClient.Instance?.LeagueStore;

        /// <summary>
        /// Изменение показателя могущества
        /// </summary>
        public EventTrigger<long, long> OnPowerValueChanged = new EventTrigger<long, long>();

        /// <summary>
        /// Изменение лиги пользователя
        /// </summary>
        public EventTrigger<LeagueParam> OnUserLeagueChanged = new EventTrigger<LeagueParam>();

        /// <summary>
        /// Изменение лиги корпорации пользователя
        /// </summary>
        public EventTrigger<LeagueParam> OnCorporationLeagueChanged = new EventTrigger<LeagueParam>();

        /// <summary>
        /// Изменение могущества корпорации пользователя
        /// </summary>
        public EventTrigger<long, long> OnCorporationPowerChanged = new EventTrigger<long, long>();

        /// <summary>
        /// Резкое изменение ивентов
        /// </summary>
        public EventTrigger OnEventsDrasticallyChanged = new EventTrigger();

        /// <summary>
        /// Ивенты загружены
        /// </summary>
        public EventTrigger OnEventsLoaded = new EventTrigger();

        /// <summary>
        /// Set by Subscribe and cleared by Unsubscribe, it removes the four user-warning handlers
        /// from the warnings object that was current when they were added.
        /// </summary>
        private Action _detachUserWarnings;

        protected override void Subscribe()
        {
            EventWarnings.OnEventsChangedDrastically.Subscribe(EventsDrasticallyChanged);
            EventWarnings.OnEventsLoaded.Subscribe(EventsLoaded);
            UserWarnings.PowerValueChanged += PowerValueChanged;
            UserWarnings.OnUserLeagueChanged += UserLeagueChanged;
            UserWarnings.OnCorporationLeagueChanged += CorporationLeagueChanged;
            UserWarnings.OnCorporationPowerChanged += CorporationPowerChanged;
            // Capturing the instance in a local makes the detach lambda remove handlers from the
            // same object they were added to, even if the logic context later returns another one.
            var warnings = UserWarnings;
            _detachUserWarnings = () =>
            {
                warnings.PowerValueChanged -= PowerValueChanged;
                warnings.OnUserLeagueChanged -= UserLeagueChanged;
                warnings.OnCorporationLeagueChanged -= CorporationLeagueChanged;
                warnings.OnCorporationPowerChanged -= CorporationPowerChanged;
            };
        }

        protected override void Unsubscribe()
        {
            // Runs before the null check, so the user-warning handlers are removed even when the
            // logic context is no longer reachable.
            _detachUserWarnings?.Invoke();
            _detachUserWarnings = null;
            // EventWarnings is reached through GameClient.Instance.LogicContext, which would throw
            // once the client or its context is gone, so detaching from it is skipped then.
            if (GameClientController == null || GameClientController.LogicContext == null)
                return;

            if (EventWarnings != null)
            {
                EventWarnings.OnEventsChangedDrastically.Del(EventsDrasticallyChanged);
                EventWarnings.OnEventsLoaded.Del(EventsLoaded);
            }
        }

        private void CorporationPowerChanged(long oldValue, long value)
        {
            OnCorporationPowerChanged.Publish(oldValue, value);
        }

        //Warnings
        private void EventsLoaded()
        {
            OnEventsLoaded.Publish();
        }

        /// <summary>
        /// The league ids are not forwarded, and subscribers get the user's LeagueParam as the
        /// league store holds it when the warning arrives, which needs LeagueStore to be non-null
        /// here.
        /// </summary>
        private void UserLeagueChanged(int oldLeagueId, int newLeagueId)
        {
            OnUserLeagueChanged.Publish(LeagueStore.UserLeagueParams);
        }

        private void CorporationLeagueChanged(int oldLeagueId, int newLeagueId)
        {
            OnCorporationLeagueChanged.Publish(LeagueStore.CorporationLeagueParams);
        }

        private void EventsDrasticallyChanged()
        {
            OnEventsDrasticallyChanged.Publish();
        }

        private void PowerValueChanged(long powerPrevious, long powerNew)
        {
            OnPowerValueChanged.Publish(powerPrevious, powerNew);
        }
    }
}
