using System;

namespace QUATELOR.Widgets.Deprecated.NContentModes
{
    /// <summary>
    /// Plain switch: the current state goes off, the target comes on, then the callback runs.
    /// </summary>
    public class CommonStateTransition : IStateTransition
    {
        public void Activate(IContentState currentState, IContentState targetState, Action callback)
        {
            if (currentState != null)
            {
                currentState.Deactivate();
            }

            if (targetState != null)
            {
                targetState.Activate();
            }

            if (callback != null)
            {
                callback();
            }
        }
    }
}
