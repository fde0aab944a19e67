/*
 * Each frame turns this object so its forward axis points at the serialized target; the
 * context-menu entry runs the same rotation by hand in the editor.
 */
using UnityEngine;

namespace Game.Common.Visual
{
    public class LookAt : MonoBehaviour
    {
        [SerializeField]
        private Transform _target;

        #region Actions

        /// <summary>
        /// Looks the update.
        /// </summary>
        [ContextMenu("LookAt")]
        private void LookUpdate()
        {
            transform.LookAt(_target);
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update()
        {
            LookUpdate();
        }

        #endregion

    }
}
