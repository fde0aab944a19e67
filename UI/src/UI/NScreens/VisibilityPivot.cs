/*
 * Each late update copies the pivot widget's isVisible onto the target object's active state. It
 * does nothing if either reference is unassigned.
 */
namespace UI.NScreens {
    using UnityEngine;

    public class VisibilityPivot : MonoBehaviour {
        [SerializeField] private UIWidget _pivot;
        [SerializeField] private GameObject _target;

        private void LateUpdate() {
            if (_pivot == null || _target == null) {
                return;
            }
            var currentState = _target.activeSelf;
            var shouldBeVisible = _pivot.isVisible;
            // SetActive is called only when the state differs, so the target is not toggled every
            // frame.
            if (currentState != shouldBeVisible) {
                _target.SetActive(shouldBeVisible);
            }
        }
    }
}
