using System.Collections.Generic;

namespace QUATELOR.Common.NFSM
{
    /// <summary>
    /// A finite state machine of <see cref="NUIFSMState"/>s. The first state added is the current one; a transition
    /// the current state has no way out for is ignored.
    /// </summary>
    public class NUIFSMSystem
    {
        private readonly List<NUIFSMState> _states = new List<NUIFSMState>();

        public NUIFSMState CurrentState { get; private set; }

        public StateID CurrentStateID => CurrentState != null ? CurrentState.ID : StateID.NullStateID;

        public StateID PreviousStateID { get; private set; }

        /// <summary>
        /// A state whose id is already in the machine is not added again.
        /// </summary>
        public void AddState(NUIFSMState state)
        {
            if (state == null || _states.Exists(s => s.ID == state.ID))
            {
                return;
            }

            _states.Add(state);
            if (CurrentState == null)
            {
                CurrentState = state;
            }
        }

        public void DeleteState(StateID id)
        {
            _states.RemoveAll(s => s.ID == id);
        }

        public void PerformTransition(Transition transition)
        {
            if (CurrentState == null || transition == Transition.NullTransition)
            {
                return;
            }

            var targetId = CurrentState.GetOutputState(transition);
            var target = _states.Find(s => s.ID == targetId);
            if (target == null)
            {
                return;
            }

            PreviousStateID = CurrentState.ID;
            CurrentState.DoBeforeLeaving();
            CurrentState = target;
            CurrentState.DoBeforeEntering();
        }
    }
}
