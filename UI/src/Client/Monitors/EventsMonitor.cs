/*
 * Base class for UI monitors that register themselves with the game client as listeners and expose
 * the logic context's warning sources to subclasses. Activate and Deactivate go through a private
 * subscribe and unsubscribe pair guarded by a flag. Subclasses plug in through the Subscribe,
 * Unsubscribe and ReloadValues hooks.
 */
using Client.Base;
using Client.LogicContext;
using Client.LogicContext.Warnings;
using Client.ModelsProviders;
using Client.Utilities;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using static SA.Shared.Logic.Modules.UserLogic.User;
using SA.Shared.Logic.Modules.UserLogic;

namespace Client.Monitors
{
    public class EventsMonitor : ISourceModelProvider, IGameClientListener
    {
        public User User { get; private set; }
        protected GameClientController GameClientController => GameClient.Instance;
        /// <summary>
        /// Dereferences GameClient.Instance without a null check, so this and every warnings
        /// property below throw if no client instance exists.
        /// </summary>
        protected ClientLogicContext LogicContext => GameClient.Instance.LogicContext;
        protected ILocalMapWarnings LocalMapWarnings => LogicContext.LocalMapWarnings;
        protected IGlobalMapWarnings GlobalMapWarnings => LogicContext.GlobalMapWarnings;
        protected IBuffWarnings BuffWarnings => LogicContext.BuffWarnings;
        protected ICorporationWarnings CorporationWarnings => LogicContext.CorporationWarnings;
        protected IUserStateChangeEvents UserStateChangeEvents => LogicContext.UserStateChangeEvents;
        protected ClientUserWarnings UserWarnings => LogicContext.ClientUserWarnings;
        protected EventWarnings EventWarnings => LogicContext.EventWarnings;

        /// <summary>
        /// Keeps subscribing and unsubscribing idempotent, so a second call of either without the
        /// other does nothing.
        /// </summary>
        private bool _subscribed;

        public void Activate()
        {
            InitInternal();
        }

        public void Deactivate()
        {
            UninitInternal();
        }

        protected virtual void InitInternal()
        {
            ListenerValid = true;
            // The name carries the runtime type, so each subclass gets a distinct listener name.
            ListenerName = $"Custom Monitor {GetType()}";
            // Unsubscribing first makes a repeated Activate tear down the existing bindings and
            // build fresh ones, where the flag alone would ignore the second call.
            UnsubscribeInternal();
            SubscribeInternal();
        }

        protected virtual void UninitInternal()
        {
            UnsubscribeInternal();
        }

        private void SubscribeInternal()
        {
            if (_subscribed) return;
            // User is refreshed before the hooks run, so subclass Subscribe code sees the current
            // user state.
            ReloadValues();
            GameClient.Instance.AddListener(this);
            Subscribe();
            _subscribed = true;
        }

        protected virtual void Subscribe()
        {
        }

        private void UnsubscribeInternal()
        {
            if (!_subscribed) return;
            GameClient.Instance.RemoveListener(this);
            Unsubscribe();
            _subscribed = false;
        }

        protected virtual void Unsubscribe()
        {
        }

        protected virtual void ReloadValues()
        {
            User = GameClient.Instance.UserProvider.State;
        }

        public virtual void Reconnect()
        {
        }


        public string ListenerName { get; protected set; }
        public bool ListenerValid { get; protected set; }

        public void ClearEvent()
        {
        }
    }
}
