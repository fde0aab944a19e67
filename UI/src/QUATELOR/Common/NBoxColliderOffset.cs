/*
 * Sizes and centres a box collider to match a sibling widget. The values are recalculated each
 * time the component is enabled, including in edit mode.
 */
using UnityEngine;

namespace QUATELOR.Common
{
	[ExecuteInEditMode]
	[RequireComponent(typeof (BoxCollider), typeof (UIWidget))]
	public class NBoxColliderOffset : MonoBehaviour
	{

		public Vector2 Offset;
		public Vector2 Extents;

		private bool _initialized;
		private UIWidget _widget;
		private BoxCollider _collider;

		private void OnEnable()
		{
			Init();
			UpdateSizeAnCenter();
		}

		private void UpdateSizeAnCenter()
		{
			if ( null == this._widget || null == this._collider ) { return; }

			// Extents enlarges the box beyond the widget on each axis. For example, a 100x40
			// widget with Extents (20,10) gets a 120x50 box.
			this._collider.size = this._widget.localSize + this.Extents;
			var offset = this.Offset;

			// The collider centre is local to the widget's pivot, so each pivot shifts Offset by
			// half the size toward the widget's middle. A TopLeft 100x40 widget with zero Offset
			// gets centre (50,-20), while a Center pivot keeps Offset as it is.
			switch (this._widget.pivot)
			{
				case UIWidget.Pivot.TopLeft: offset.x += this._widget.localSize.x / 2f; offset.y -= this._widget.localSize.y / 2f; break;
				case UIWidget.Pivot.Top: offset.x += 0f; offset.y -= this._widget.localSize.y / 2f; break;
				case UIWidget.Pivot.TopRight: offset.x -= this._widget.localSize.x / 2f; offset.y -= this._widget.localSize.y / 2f; break;
				case UIWidget.Pivot.Left: offset.x += this._widget.localSize.x / 2f; offset.y += 0f; break;
				case UIWidget.Pivot.Center: offset.x += 0f; offset.y += 0f; break;
				case UIWidget.Pivot.Right: offset.x -= this._widget.localSize.x / 2f; offset.y += 0f; break;
				case UIWidget.Pivot.BottomLeft: offset.x += this._widget.localSize.x / 2f; offset.y += this._widget.localSize.y / 2f; break;
				case UIWidget.Pivot.Bottom: offset.x += 0f; offset.y += this._widget.localSize.y / 2f; break;
				case UIWidget.Pivot.BottomRight: offset.x -= this._widget.localSize.x / 2f; offset.y += this._widget.localSize.y / 2f; break;
			}

			this._collider.center = offset;
		}

		private void Init()
		{
			if (_initialized)
			{
				return;
			}

			_widget = GetComponent<UIWidget>();
			_collider = GetComponent<BoxCollider>();

			_initialized = true;
		}
	}
}
