/*
 * Declares a content state that can be activated, deactivated and asked for its GameObject.
 */
using UnityEngine;

namespace QUATELOR.Widgets.Deprecated.NContentModes
{
    public interface IContentState
    {
        void Activate();
        GameObject GetGameObject();
        void Deactivate();
    }
}
