/*
 * On Awake, anchors this object's UIWidget with fixed absolute anchors to its parent on all four
 * sides.
 */
using UnityEngine;
using QUATELOR.Common.Deprecated;

namespace QUATELOR.Widgets
{
    public class WindowBackgroundAnchorHelper : MonoBehaviour
    {
        private void Awake()
        {
            var widget = GetComponent<UIWidget>();
            var parentTransform = transform.parent;
            NAnchorsSeterUtil.SetAbsoluteAnchorsFixed(widget, parentTransform, parentTransform, parentTransform, parentTransform);
            // After that, anchors are updated only when the widget is enabled, not every frame.
            widget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
        }
    }
}
