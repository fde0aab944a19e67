/*
 * Watches the scroll panel's size and, when a width or height is odd, moves that axis's chosen
 * anchor offset by one pixel, or back again, then reapplies the anchors. Awake picks the anchor
 * for each axis once, from the resize sides; any other side value leaves that axis alone.
 */
using UnityEngine;

namespace QUATELOR.Common {
	[RequireComponent(typeof(UIScrollView), typeof(UIPanel))]
	public class NScrollResizer : MonoBehaviour {
		public HorizontalScrollResizeSide horizontalResizeSide;
		public VerticalScrollResizeSide verticalResizeSide;

		/// <summary>
		/// When set, the component disables itself after the first size change it handles.
		/// </summary>
		public bool executeOnce = true;

		UIPanel uiPanel;

		int startHorizontalAnchorAbsolute;
		int startVerticalAnchorAbsolute;

		UIRect.AnchorPoint horizontalAnchorPoint;
		UIRect.AnchorPoint verticalAnchorPoint;

		/// <summary>
		/// These start at 0, so the first Update with a non-zero size runs OnChange.
		/// </summary>
		int lastWidth;
		int lastHeight;

		void Awake() {
			uiPanel = gameObject.GetComponent<UIPanel>();

			horizontalAnchorPoint = horizontalResizeSide == HorizontalScrollResizeSide.RIGHT ? uiPanel.rightAnchor :
				horizontalResizeSide == HorizontalScrollResizeSide.LEFT ? uiPanel.leftAnchor : null;

			verticalAnchorPoint = verticalResizeSide == VerticalScrollResizeSide.TOP ? uiPanel.topAnchor :
				verticalResizeSide == VerticalScrollResizeSide.BOTTOM ? uiPanel.bottomAnchor : null;

			startHorizontalAnchorAbsolute = horizontalAnchorPoint == null ? 0 : horizontalAnchorPoint.absolute;
			startVerticalAnchorAbsolute = verticalAnchorPoint == null ? 0 : verticalAnchorPoint.absolute;
		}

		void Update() {
			if(lastWidth != uiPanel.width || lastHeight != uiPanel.height) {
				OnChange();

				lastWidth = (int)uiPanel.width;
				lastHeight = (int)uiPanel.height;

				if(executeOnce) {
					enabled = false;
				}
			}
		}

		void OnChange() {
			if(horizontalAnchorPoint != null) {
				ChangeIfMust((int)uiPanel.width, horizontalAnchorPoint, startHorizontalAnchorAbsolute);
			}

			if(verticalAnchorPoint != null) {
				ChangeIfMust((int)uiPanel.height, verticalAnchorPoint, startVerticalAnchorAbsolute);
			}
		}

		void ChangeIfMust(int currentSize, UIRect.AnchorPoint anchorPoint, int startAnchorAbsolute) {
			if(currentSize % 2 != 0) {
				// Toggles between the start value and one less. Example: with start 4, an odd size
				// sets 3, and a later odd size restores 4.
				anchorPoint.absolute = anchorPoint.absolute == startAnchorAbsolute ? anchorPoint.absolute - 1 : startAnchorAbsolute;

				uiPanel.ResetAnchors();
				uiPanel.UpdateAnchors();
			}
		}
	}

}
