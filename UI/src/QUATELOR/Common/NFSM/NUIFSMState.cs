using System.Collections.Generic;

namespace QUATELOR.Common.NFSM
{
    /// <summary>
    /// A state of a <see cref="NUIFSMSystem"/>: its id and the transitions that lead out of it. The system calls
    /// DoBeforeLeaving on the old state and DoBeforeEntering on the new one; the owner calls Update and Refresh on the
    /// current state.
    /// </summary>
    public abstract class NUIFSMState
    {
        protected readonly Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();
        protected StateID stateID;

        public StateID ID => stateID;

        /// <summary>
        /// A transition already set for this state is replaced; NullTransition and NullStateID are ignored.
        /// </summary>
        public void AddTransition(Transition transition, StateID id)
        {
            if (transition == Transition.NullTransition || id == StateID.NullStateID)
            {
                return;
            }

            map[transition] = id;
        }

        public void DeleteTransition(Transition transition)
        {
            map.Remove(transition);
        }

        /// <summary>
        /// The state the transition leads to from here, or NullStateID when it leads nowhere.
        /// </summary>
        public StateID GetOutputState(Transition transition)
        {
            StateID id;
            return map.TryGetValue(transition, out id) ? id : StateID.NullStateID;
        }

        public virtual void DoBeforeEntering()
        {
        }

        public virtual void DoBeforeLeaving()
        {
        }

        public abstract void Update();

        public abstract void Refresh();
    }
}
