/*
 * Defers scroll view setup to LateUpdate, so repeated Setup calls in one frame run once after
 * other updates. That pass repositions the table, either refreshes content or only invalidates
 * bounds, stops the spring, clamps within bounds and raises SetupCompleted.
 */
using System;
using QUATELOR.Widgets;
using SA.ExtensionMethods;
using UnityEngine;

namespace UI.NScreens
{
	public class ScrollViewHelper : MonoBehaviour
	{
		[SerializeField]
		NScrollView _scrollView;
		[SerializeField]
		UICenterOnChild _centerOnChild;
		[SerializeField]
		UIWidgetContainer _table;

		public event Action SetupCompleted = () => { };

		private bool _needSetup;
		private bool _refreshContentOnSetup;

		public void Setup(bool refreshContent = true)
		{
			_refreshContentOnSetup = refreshContent;
			_needSetup = true;
		}

		public void ResetPosition()
		{
			// Views that must not snap to the top are only clamped; otherwise the current centered
			// child is re-centered, and nothing happens if none is centered.
			if (_scrollView.ShouldNotSnapToTop)
			{
				_scrollView.RestrictWithinBounds(false, false, true);
			}
			else if (_centerOnChild.centeredObject != null)
			{
				_centerOnChild.CenterOn(_centerOnChild.centeredObject.transform, false);
			}
		}

		public void CenterOnWidget(UIWidget target, bool instant)
		{
			_scrollView.CenterOnWidget(target, instant, Vector2.zero);
		}

		private void LateUpdate()
		{
			if (_needSetup)
			{
				// The flag is cleared first so a Setup call from a SetupCompleted handler
				// schedules another pass.
				_needSetup = false;
				_table.Reposition();
				if (_refreshContentOnSetup)
				{
					_scrollView.OnContentRefreshed();
				}
				_scrollView.DisableSpring();
				if (!_refreshContentOnSetup)
				{
					_scrollView.InvalidateBounds();
				}
				_scrollView.RestrictWithinBounds();
				SetupCompleted();
			}
		}
	}
}
