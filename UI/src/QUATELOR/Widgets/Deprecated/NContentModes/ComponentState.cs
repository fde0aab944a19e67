using UnityEngine;

namespace QUATELOR.Widgets.Deprecated.NContentModes
{
    /// <summary>
    /// A content mode that is a component on its own GameObject: activating it shows the GameObject, deactivating
    /// hides it.
    /// </summary>
    public abstract class ComponentState : MonoBehaviour, IContentState
    {
        public virtual void Activate()
        {
            gameObject.SetActive(true);
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }

        public virtual void Deactivate()
        {
            gameObject.SetActive(false);
        }
    }
}
