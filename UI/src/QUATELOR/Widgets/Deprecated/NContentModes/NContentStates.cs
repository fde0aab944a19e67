using System.Collections.Generic;

namespace QUATELOR.Widgets.Deprecated.NContentModes
{
    /// <summary>
    /// The content modes of one screen area, of which at most one is active. Init deactivates them all; Switch goes
    /// from the current mode to the named one through a transition; Uninit deactivates the current one.
    /// </summary>
    public class NContentStates
    {
        private NContentStatesSource _source;
        private NStateId _currentId;

        public IContentState Current { get; private set; }

        public void Init(NContentStatesSource source)
        {
            _source = source;
            Current = null;
            _currentId = null;

            foreach (var state in source.States.Values)
            {
                if (state != null)
                {
                    state.Deactivate();
                }
            }
        }

        /// <summary>
        /// Switching to the mode that is already current does nothing.
        /// </summary>
        public void Switch(NStateId id, IStateTransition transition = null)
        {
            IContentState target;
            if (_source == null || !_source.States.TryGetValue(id, out target) || target == null)
            {
                return;
            }

            if (Equals(_currentId, id) && Current == target)
            {
                return;
            }

            var previous = Current;
            Current = target;
            _currentId = id;

            if (transition != null)
            {
                transition.Activate(previous, target, null);
                return;
            }

            if (previous != null)
            {
                previous.Deactivate();
            }

            target.Activate();
        }

        public T GetCurrent<T>() where T : class
        {
            return Current as T;
        }

        public void Uninit()
        {
            if (Current != null)
            {
                Current.Deactivate();
            }

            Current = null;
            _currentId = null;
            _source = null;
        }
    }

    public class NContentStatesSource
    {
        public Dictionary<NStateId, IContentState> States { get; private set; }

        public NContentStatesSource(Dictionary<NStateId, IContentState> states)
        {
            States = states;
        }
    }
}
