/*
 * Holds at most one user for a side at a given index. It raises SlotUpdated when a user is set,
 * when the slot is cleared and when its user reports a state change, which is how the side learns
 * to recompute.
 */
using System;
using JetBrains.Annotations;

namespace UI.NScreens
{
    public class RallySlot
    {
        public event Action<RallySlot> SlotUpdated = s => { };

        public RallySlot(int index, [NotNull] RallySide side)
        {
            Index = index;
            Side = side;
        }

        public int Index { get; private set; }
        [CanBeNull] public RallyUser User { get; private set; }
        [NotNull] public RallySide Side { get; private set; }

        public bool SetUser([NotNull] RallyUser user)
        {
            // An occupied slot is left unchanged and returns false, so callers must Clear it first
            // to replace the user.
            if (User != null)
            {
                return false;
            }

            User = user;
            User.StateChanged += OnUserStateChanged;
            SlotUpdated(this);

            return true;
        }

        public void Clear()
        {
            if (User != null)
            {
                User.StateChanged -= OnUserStateChanged;
                User = null;
            }

            // SlotUpdated is raised even when the slot was already empty.
            SlotUpdated(this);
        }

        private void OnUserStateChanged()
        {
            SlotUpdated(this);
        }
    }
}
