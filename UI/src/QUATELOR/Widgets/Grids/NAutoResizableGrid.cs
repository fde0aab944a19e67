/*
 * Sizes the UIWidget on the same object to fit its children, then lays them out. Reposition sets
 * the widget's width (horizontal) or height (any other arrangement) from the child count, then
 * runs the base layout. AddChildAndReAnchorIt adds a prefab instance and anchors it to the grid.
 * Both set up the cached widget and transform through InitIfNotYet, so they work even before Init
 * has run.
 */
using UnityEngine;
using QUATELOR.Common.Deprecated;

namespace QUATELOR.Widgets.Grids
{
	[RequireComponent(typeof(UIWidget))]
	public class NAutoResizableGrid : UIGrid
	{
		private UIWidget uiWidget;
		private Transform ownTransform;
		private bool inited;

		public T AddChildAndReAnchorIt<T>(GameObject prefab) where T : Component
		{
			var go = NGUITools.AddChild(gameObject, prefab);
			go.name = prefab.name;
			var uiRect = go.GetComponent<UIRect>();
			if (uiRect != null)
			{
				InitIfNotYet();
				if (arrangement == Arrangement.Horizontal)
					NAnchorsSeterUtil.SetBottomTopAnchor(uiRect, ownTransform);
				else
					NAnchorsSeterUtil.SetLeftRightAnchor(uiRect, ownTransform);
			}
			return go.GetComponent<T>();
		}
		
		public override void Reposition()
		{
			InitIfNotYet();
			// childCount includes inactive children, and the cast truncates: 4 children with
			// cellWidth 120.5 give 482.
			if (arrangement == Arrangement.Horizontal)
				uiWidget.width = (int)(ownTransform.childCount * this.cellWidth);
			else
				uiWidget.height = (int)(ownTransform.childCount * this.cellHeight);
			
			base.Reposition();
		}

		protected override void Init()
		{
			base.Init();
			InitIfNotYet();
		}

		private void InitIfNotYet()
		{
			if (inited) return;
			uiWidget = GetComponent<UIWidget>();
			ownTransform = GetComponent<Transform>();
			inited = true;
		}
	}
}
