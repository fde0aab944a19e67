/*
 * Settings for one value-change notification: pivots, font size, duration, an optional icon
 * sprite, an offset and a local-map flag.
 */
using UnityEngine;

namespace QUATELOR.Widgets
{
	public class ValueChangeNotificationWidgetParams
	{
		public UIWidget.Pivot Pivot = UIWidget.Pivot.BottomRight;
		public UIWidget.Pivot AnchorPivot = UIWidget.Pivot.BottomRight;
		public int FontSize = 22;
		public float Time = 2f;
		public string CustomIconSpriteName;
		public Vector3 LocalOffset;
		public bool ForceLocalMapMode;
	}
}
