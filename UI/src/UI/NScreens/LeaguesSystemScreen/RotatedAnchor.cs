/*
 * Resizes its own UIWidget from a target widget with the axes swapped, adding twice each offset,
 * and resets its local position to zero. It refreshes after each enable, every frame when
 * _resizeOnUpdate is set, on every Update in the editor, and from the context menu.
 */
using UnityEngine;

namespace UI.NScreens.LeaguesSystemScreen
{
    [ExecuteInEditMode]
    public class RotatedAnchor : MonoBehaviour
    {
        #region Serialized Fields

        [SerializeField]
        private UIWidget _anchorTarget;
        [SerializeField]
        private bool _resizeOnUpdate;
        [SerializeField]
        private int _offsetX;
        [SerializeField]
        private int _offsetY;

        #endregion

        #region Private Variables

        private bool _needRefresh;

        #endregion

        #region Methods

        private void OnEnable()
        {
            _needRefresh = true;
        }

        private void Update()
        {
            if(Application.isEditor)
                UpdateAnchor();
        }

        private void LateUpdate()
        {
            if (_needRefresh || _resizeOnUpdate)
            {
                _needRefresh = false;
                UpdateAnchor();
            }
        }

        [ContextMenu("Update Anchor")]
        private void UpdateAnchor()
        {
            UIWidget widget = GetComponent<UIWidget>();
            transform.localPosition = Vector3.zero;
            // Example: a target 100 wide and 40 high with offsets 5 and 10 gives width 40 + 10 =
            // 50 and height 100 + 20 = 120.
            widget.width = _anchorTarget.height + _offsetX * 2;
            widget.height = _anchorTarget.width + _offsetY * 2;
    }

    #endregion
}
}
