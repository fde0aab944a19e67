/*
 * Toggles a tooltip on click and hides it when focus leaves, unless a listed widget is selected in
 * the same frame. Select records a deselection as a pending hide and a selection as suppression;
 * Update applies a pending hide and clears both flags every frame.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Utilities.Extensions;
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Tooltips
{
	public class OnClickVisibilityController : TooltipVisibilityController
	{
		[SerializeField] private GameObject _suppressHideContainer;
		[SerializeField] private List<GameObject> _suppressHideWidgets;

		private bool _hidePending;
		private bool _suppressHide;

		private void OnClick()
		{
			// A click while the tooltip is visible only hides it and leaves the flags alone.
			if (Visible)
			{
				OnHideTooltip();
				return;
			}
			OnShowTooltip();
			
			_hidePending = false;
			_suppressHide = false;
		}

		private void OnSelect(bool selected)
		{
			Select(selected);
		}

		private void OnSuppressHideWidgetSelected(GameObject go, bool selected)
		{
			Select(selected);
		}

		private void Select(bool selected)
		{
			// Selection changes while the tooltip is hidden are ignored.
			if (!Visible) return;

			if (selected)
			{
				_suppressHide = true;
			}
			else
			{
				_hidePending = true;
			}
		}

		/// <summary>
		/// Editor-only menu action that appends every child widget with a Collider; running it
		/// again appends the same objects again.
		/// </summary>
		[ContextMenu("Collect Widgets")]
		private void CollectWidgets()
		{
			if (_suppressHideContainer == null)
			{
				return;
			}
			
			var suppressHideWidgets = _suppressHideContainer.GetComponentsInChildren<UIWidget>(true);

			var colliders = suppressHideWidgets
				.Where(w => w.GetComponent<Collider>() != null)
				.Select(w => w.gameObject);

			_suppressHideWidgets.AddRange(colliders);
		}

		private void Start()
		{
			foreach (var widget in _suppressHideWidgets)
			{
				// The select handlers are attached once, in Start, and are not removed here.
				UIEventListener.Get(widget).onSelect += OnSuppressHideWidgetSelected;
			}
		}

		private void Update()
		{
			// A deselection and a selection in the same frame cancel out, so the tooltip stays
			// open.
			if (Visible && _hidePending && !_suppressHide)
			{
				OnHideTooltip();
			}

			_suppressHide = false;
			_hidePending = false;
		}
	}
}
