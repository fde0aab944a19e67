namespace Client.Base.Validation
{
    using System.Collections.Generic;

    /// <summary>
    /// Matches events done locally (unconfirmed) with the server's confirmations, whichever comes
    /// first. A confirmation that arrives before the local event is kept until the event is added;
    /// then the pair is matched and both are forgotten.
    /// </summary>
    public abstract class EventValidatorBase<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> _unconfirmed = new Dictionary<TKey, TValue>();
        private readonly HashSet<TKey> _confirmed = new HashSet<TKey>();

        public int ConfirmedCount
        {
            get { return _confirmed.Count; }
        }

        public int UnConfirmedCount
        {
            get { return _unconfirmed.Count; }
        }

        public bool HasUnconfirmed
        {
            get { return _unconfirmed.Count > 0; }
        }

        public bool IsUnconfirmed(TKey id)
        {
            return _unconfirmed.ContainsKey(id);
        }

        public bool IsConfirmed(TKey id)
        {
            return _confirmed.Contains(id);
        }

        /// <summary>
        /// A local event; it is confirmed at once when the server's confirmation came first.
        /// </summary>
        public void AddUnconfirmed(TKey id, TValue value)
        {
            if (_confirmed.Remove(id))
            {
                OnConfirmed(id, value);
                return;
            }

            _unconfirmed[id] = value;
            OnUnconfirmedAdded(id, value);
        }

        /// <summary>
        /// The server's confirmation; it confirms the waiting local event, or waits for it.
        /// </summary>
        public void AddConfirmed(TKey id)
        {
            TValue value;
            if (_unconfirmed.TryGetValue(id, out value))
            {
                _unconfirmed.Remove(id);
                OnConfirmed(id, value);
                return;
            }

            _confirmed.Add(id);
            OnConfirmedAdded(id);
        }

        public void Clear()
        {
            _unconfirmed.Clear();
            _confirmed.Clear();
        }

        protected abstract void OnConfirmed(TKey id, TValue value);

        protected abstract void OnConfirmedAdded(TKey id);

        protected abstract void OnUnconfirmedAdded(TKey id, TValue value);
    }
}
