/*
 * Scroll-view helpers for NGUI panels. Most methods turn the panel's worldCorners into panel-local
 * space and take the difference of corners 0 and 2 as the visible size. They then compare widget
 * edges with that region along whichever axis the view scrolls, horizontal when
 * canMoveHorizontally is set and vertical otherwise. Scroll requests go to
 * NScrollView.CenterOnWidget when available and otherwise to CenterOn here, which moves the panel
 * by a spring or at once. GetScrollPosition and SetScrollPosition snapshot and restore both the
 * panel transform and its clip offset, which must change together. The rest handles anchoring
 * items and checking whether content fits or is visible.
 */
using QUATELOR.Common;
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens
{
	public static class ListHelper
	{
		public static void ScrollToWidgetTopLeft(UIWidget widget, NScrollView scrollView, bool instant = false)
		{
			var panel = scrollView.panel;
			var corners = scrollView.panel.worldCorners;
			var topLeft = panel.transform.InverseTransformPoint(corners[0]);
			var bottomRight = panel.transform.InverseTransformPoint(corners[2]);
			var offset = bottomRight - topLeft;
			Vector2 move;
			if (scrollView.canMoveHorizontally)
			{
				// The shift is half the view minus half the widget along the scroll axis: a
				// 400-wide view and a 100-wide widget give 150. That is how far the widget's
				// center sits from the view center when its edge touches the view edge.
				move = (offset.x / 2 - widget.width / 2f) * Vector2.right;
			}
			else
			{
				move = (offset.y / 2 - widget.height / 2f) * Vector2.up;
			}
			// The spring is stopped first so a running spring animation does not fight the new
			// centering.
			scrollView.DisableSpring();
			scrollView.CenterOnWidget(widget, instant, move);
		}

		public static bool ScrollIntoView(UIWidget widget, UIScrollView scrollView, bool instant = false, float leftOffset = 0, float rightOffset = 0,
			float bottomOffset = 0, float topOffset = 0)
		{
			// Offset order is left, right, bottom, top, matching offsets[0] to offsets[3] below.
			var offsets = new[] { leftOffset, rightOffset, bottomOffset, topOffset };
			return ScrollIntoView(widget, scrollView, scrollView.panel.worldCorners, offsets, instant);
		}

		public static bool ScrollIntoView(UIWidget widget, UIScrollView scrollView, Vector3[] panelCorners, bool instant = false)
		{
			var offsets = new float[4];
			return ScrollIntoView(widget, scrollView, panelCorners, offsets, instant);
		}

		/// <summary>
		/// Returns false and does nothing when the widget already lies inside the panel on the
		/// scroll axis; returns true after asking for a scroll.
		/// </summary>
		public static bool ScrollIntoView(UIWidget widget, UIScrollView scrollView, Vector3[] panelCorners, float[] offsets, bool instant = false)
		{
			var panel = scrollView.panel;
			var panelTopLeft = panel.transform.InverseTransformPoint(panelCorners[0]);
			var panelBottomRight = panel.transform.InverseTransformPoint(panelCorners[2]);
			// Widget corners are built from local (0, -height) and (width, 0), so the widget's
			// local origin is treated as its top-left corner.
			var widgetBottomLeft = widget.transform.TransformPoint(Vector3.down * widget.height);
			var widgetTopRight = widget.transform.TransformPoint(Vector3.right * widget.width);
			var relativeBottomLeft = panel.transform.InverseTransformPoint(widgetBottomLeft);
			var relativeTopRight = panel.transform.InverseTransformPoint(widgetTopRight);
			bool isVisibleHorizontally;
			if (scrollView.canMoveHorizontally)
			{
				isVisibleHorizontally = relativeBottomLeft.x >= panelTopLeft.x && relativeTopRight.x <= panelBottomRight.x;
			}
			else
			{
				isVisibleHorizontally = relativeBottomLeft.y >= panelTopLeft.y && relativeTopRight.y <= panelBottomRight.y;
			}
			if (isVisibleHorizontally)
			{
				return false;
			}
			// Despite the name this is the panel's visible size, not the widget's.
			var widgetSize = panelBottomRight - panelTopLeft;
			var widgetCenterShift = Vector2.zero;
			if (scrollView.canMoveHorizontally)
			{
				if (relativeBottomLeft.x < panelTopLeft.x)
				{
					// Puts the widget's near edge just inside the panel edge, inset by clip
					// softness and the caller's margin: view 400, widget 100, softness 10 and
					// offset 5 give a shift of -135.
					widgetCenterShift = (-widgetSize.x / 2 + widget.width / 2f + panel.clipSoftness.x + offsets[0]) * Vector2.right;
				}
				else if (relativeTopRight.x > panelBottomRight.x)
				{
					widgetCenterShift = (widgetSize.x / 2 - widget.width / 2f - panel.clipSoftness.x - offsets[1]) * Vector2.right;
				}
			}
			else if (relativeBottomLeft.y < panelTopLeft.y)
			{
				widgetCenterShift = (-widgetSize.y / 2 + widget.height / 2f + panel.clipSoftness.y + offsets[2]) * Vector2.up;
			}
			else if (relativeTopRight.y > panelBottomRight.y)
			{
				widgetCenterShift = (widgetSize.y / 2 - widget.height / 2f - panel.clipSoftness.y - offsets[3]) * Vector2.up;
			}
			var centeringScrollView = scrollView as NScrollView;
			if (centeringScrollView != null)
			{
				// NScrollView centers on its own; any other scroll view goes through CenterOn with
				// a centered pivot.
				centeringScrollView.CenterOnWidget(widget, instant, widgetCenterShift);
			}
			else
			{
				CenterOn(widget, scrollView, instant, widgetCenterShift, UIWidget.Pivot.Center);
			}
			return true;
		}

		/// <summary>
		/// Returns quietly when the target or panel is missing; springStrength only matters for the
		/// animated path.
		/// </summary>
		public static void CenterOn(UIWidget target, UIScrollView scrollView, bool immediately, Vector3 offset, UIWidget.Pivot pivot, float springStrength = 8)
		{
			if (target == null || scrollView.panel == null)
			{
				return;
			}
			// Figure out the difference between the center of this widget and the center of the scroll view clipping region
			Transform panelTrans = scrollView.panel.cachedTransform;
			var targetCorners = target.worldCorners;
			var panelCorners = scrollView.panel.worldCorners;
			Vector3 targetPos;
			Vector3 panelPos;
			switch (pivot)
			{
				case UIWidget.Pivot.TopLeft:
					// NGUI corner order is bottom-left, top-left, top-right, bottom-right, so 1
					// aligns top-left corners and 3 aligns bottom-right corners.
					targetPos = targetCorners[1];
					panelPos = panelCorners[1];
					break;
				case UIWidget.Pivot.BottomRight:
					targetPos = targetCorners[3];
					panelPos = panelCorners[3];
					break;
				default:
					targetPos = (targetCorners[0] + targetCorners[2])*0.5f;
					panelPos = (panelCorners[2] + panelCorners[0])*0.5f;
					break;
			}

			var cp = panelTrans.InverseTransformPoint(targetPos);
			var cc = panelTrans.InverseTransformPoint(panelPos);
			// The offset is subtracted so the target ends up offset away from the chosen panel
			// point rather than on it.
			Vector3 scrollDelta = cp - cc - offset;

			// Restrict on drag
			if (!scrollView.canMoveHorizontally) scrollDelta.x = 0f;
			if (!scrollView.canMoveVertically) scrollDelta.y = 0f;
			scrollDelta.z = 0f;

			if (!immediately)
			{
				// The spring animates the panel toward the shifted position over later frames.
				SpringPanel.Begin(scrollView.panel.cachedGameObject, panelTrans.localPosition - scrollDelta, springStrength);
			}
			else
			{
				// Remove the spring (it will interfere with the dragging)
				var spr = scrollView.GetComponent<SpringPanel>();
				if (spr != null) spr.enabled = false;

				// Manually move the scroll view
				panelTrans.localPosition -= scrollDelta;
				// Moving the panel and adding the same delta to clipOffset keeps the clip region
				// fixed on screen while the content slides.
				Vector4 co = scrollView.panel.clipOffset;
				co.x += scrollDelta.x;
				co.y += scrollDelta.y;
				scrollView.panel.clipOffset = co;
			}
		}

		/// <summary>
		/// Measures only horizontal distance from the panel's corner 0 to a point half a widget
		/// width from each widget's origin. It keeps the first widget on ties and returns null for
		/// an empty sequence.
		/// </summary>
		public static UIWidget GetClosestToListStart(System.Collections.Generic.IEnumerable<UIWidget> widgets, UIScrollView scrollView, Vector3[] panelCorners = null)
		{
			UIWidget closestWidget = null;
			panelCorners = panelCorners ?? scrollView.panel.worldCorners;
			var panel = scrollView.panel;
			var panelTopLeft = panel.transform.InverseTransformPoint(panelCorners[0]);
			var minDistance = float.MaxValue;
			foreach (var widget in widgets)
			{
				var widgetCenterWorld = widget.transform.TransformPoint(Vector3.right * widget.width / 2);
				var widgetCenter = panel.transform.InverseTransformPoint(widgetCenterWorld);

				var distance = Mathf.Abs(panelTopLeft.x - widgetCenter.x);
				if (distance < minDistance)
				{
					minDistance = distance;
					closestWidget = widget;
				}
			}
			return closestWidget;
		}

		public static bool CanFitIntoView(System.Collections.Generic.List<UIWidget> widgets, NScrollView scrollView)
		{
			// An empty list is reported as not fitting.
			if (widgets.Count == 0)
			{
				return false;
			}
			var panel = scrollView.panel;
			var corners = scrollView.panel.worldCorners;
			var topLeft = panel.transform.InverseTransformPoint(corners[0]);
			var bottomRight = panel.transform.InverseTransformPoint(corners[2]);
			var viewHeap = bottomRight - topLeft;

			// Bounds are merged in each widget's parent space, so the widgets are expected to
			// share one parent for the union to be meaningful.
			var widgetBounds = widgets[0].CalculateBounds(widgets[0].transform.parent);
			foreach (var widget in System.Linq.Enumerable.Skip(widgets, 1))
			{
				var additionalBounds = widget.CalculateBounds(widget.transform.parent);
				widgetBounds.Encapsulate(additionalBounds);
			}
			if (scrollView.canMoveHorizontally)
			{
				return viewHeap.x >= widgetBounds.size.x;
			}
			return viewHeap.y >= widgetBounds.size.y;
		}

		public static void AnchorItemToList(GameObject item, UIScrollView scrollView)
		{
			AnchorItemToList(item, scrollView.transform);
		}

		public static void AnchorItemToList(GameObject item, Transform list)
		{
			var itemWidget = item.GetComponent<UIWidget>();
			// Stretches the item's left and right edges to the list's edges with no margin;
			// ResetAndUpdateAnchors applies the change at once.
			itemWidget.leftAnchor.target = list;
			itemWidget.leftAnchor.relative = 0;
			itemWidget.leftAnchor.absolute = 0;
			itemWidget.rightAnchor.target = list;
			itemWidget.rightAnchor.relative = 1;
			itemWidget.rightAnchor.absolute = 0;
			itemWidget.ResetAndUpdateAnchors();
		}

		public static bool IsTopVisible(UIScrollView scrollView, float offset = 1, bool ignoreChildrenBounds = true)
		{
			var relativeWidgetBounds = QUATELORMathHelper.CalculateRelativeWidgetBounds(scrollView.transform, scrollView.transform, false, false, ignoreChildrenBounds);
			// Top-left of the scroll content (min x, max y), pulled inward by offset as a small
			// tolerance.
			var scrollViewCenterTopWidgetLocalPos = new Vector3(relativeWidgetBounds.min.x, relativeWidgetBounds.max.y) + new Vector3(offset, -offset);
			var scrollViewCenterTopWidgetWorldPos = scrollView.transform.TransformPoint(scrollViewCenterTopWidgetLocalPos);

			var scrollViewCenterTopWorldPos = scrollView.panel.worldCorners[1];
			if (scrollView.canMoveVertically)
			{
				// True when the content's start edge has not passed the panel's top-left corner,
				// meaning the list is scrolled to its start on that axis.
				return scrollViewCenterTopWidgetWorldPos.y <= scrollViewCenterTopWorldPos.y;
			}
			return scrollViewCenterTopWidgetWorldPos.x >= scrollViewCenterTopWorldPos.x;
		}

		public static ScrollPosition GetScrollPosition(UIScrollView scrollView)
		{
			var scrollPosition = new ScrollPosition()
			{
				LocalPosition = scrollView.transform.localPosition,
				PanelOffset = scrollView.panel.clipOffset
			};
			return scrollPosition;
		}

		public static void SetScrollPosition(UIScrollView scrollView, ScrollPosition scrollPosition)
		{
			if (scrollPosition == null)
			{
				return;
			}
			// Restoring disables the spring so it cannot pull back to the old spot.
			// RestrictWithinBounds(true) then clamps at once if the content shrank since the
			// snapshot.
			scrollView.DisableSpring();
			scrollView.transform.localPosition = scrollPosition.LocalPosition;
			scrollView.panel.clipOffset = scrollPosition.PanelOffset;
			scrollView.RestrictWithinBounds(true);
		}

		public static bool IsContentOffscreen(QUATELOR.Widgets.WrapContent.NWrapContent wrapContent, Transform scrollView, Vector3[] corners)
		{
			// Content height: with MaxIndex 9 and item size 50, the items span 500 units below the
			// padding border.
			var topSpace = (wrapContent.MaxIndex + 1) * wrapContent.ItemWithPaddingsSize;
			var paddingBorder = wrapContent.transform.localPosition + Vector3.down * wrapContent.PaddingTopOrLeft;
			var bottomBorder = paddingBorder + Vector3.down * topSpace;
			var clippedPaddingBorder = scrollView.TransformPoint(paddingBorder);
			var clippedBottomBorder = scrollView.TransformPoint(bottomBorder);

			// Content counts as offscreen only when both its top and bottom borders are beyond the
			// same edge: corner 2 for the top, corner 0 for the bottom.
			var offscreenOnTop = clippedPaddingBorder.y > corners[2].y && clippedBottomBorder.y > corners[2].y;
			var offscreenOnBottom = clippedPaddingBorder.y < corners[0].y && clippedBottomBorder.y < corners[0].y;
			var isContentOffscreen = offscreenOnTop || offscreenOnBottom;
			return isContentOffscreen;
		}
	}

	/// <summary>
	/// Both values are needed because NGUI scrolling moves the panel transform and its clip offset
	/// together.
	/// </summary>
	public class ScrollPosition
	{
		public Vector3 LocalPosition { get; set; }
		public Vector2 PanelOffset { get; set; }
	}
}
