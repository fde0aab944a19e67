/*
 * Switches from a current content state to a target one, taking a callback.
 */
using System;

namespace QUATELOR.Widgets.Deprecated.NContentModes
{
    public interface IStateTransition
    {
        void Activate(IContentState currentState, IContentState targetState, Action callback);
    }
}
