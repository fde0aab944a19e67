/*
 * Keeps a widget's anchors in step with the widgets it is anchored to. On enable it rebuilds both
 * serialized fields from its own UIWidget, then hooks the onChange of each source widget so that a
 * change re-resolves the anchors and marks the widget dirty. On disable it unhooks them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class NGUIWidgetAnchorsOnChange : MonoBehaviour
{
	[SerializeField] private List<UIWidget> _widgetsSourceList;

	[SerializeField] private UIWidget _widgetTarget;

	#region Monobehaviour
	
	protected void OnEnable()
	{
		Init();

		Subscribe();
	}

	#endregion
	
	private void Init()
	{
		_widgetTarget = this.GetComponent<UIWidget>();

		// Anchors without a target, or whose target has no UIWidget, are dropped, and Distinct
		// keeps a widget used by two anchors from being listed twice.
		_widgetsSourceList = new List<UIRect.AnchorPoint>
			{
				_widgetTarget.bottomAnchor, 
				_widgetTarget.topAnchor,
				_widgetTarget.leftAnchor, 
				_widgetTarget.rightAnchor
			}
			.Where((x) => x.target != null)
			.Select((x) => x.target.GetComponent<UIWidget>())
			.Where((x) => x != null)
			.Distinct()
			.ToList();
	}

	private void Subscribe()
	{
		if (_widgetTarget == null || !_widgetTarget.isAnchored)
		{
			return;
		}

		if (_widgetsSourceList == null)
		{
			return;
		}

		for (int i = 0; i < _widgetsSourceList.Count; i++)
		{
			var widgetSource = _widgetsSourceList[i];

			// Removing before adding keeps repeated enables from registering the handler more than
			// once.
			if (widgetSource.onChange != null)
			{
				widgetSource.onChange -= OnUIWidgetChangeHandler;
			}

			widgetSource.onChange += OnUIWidgetChangeHandler;
		}
	}

	private void OnUIWidgetChangeHandler()
	{
		if (_widgetsSourceList == null || _widgetTarget == null || !_widgetTarget.isAnchored)
		{
			return;
		}

		_widgetTarget.ResetAndUpdateAnchors();
		_widgetTarget.SetDirty();
	}

	protected void OnDisable()
	{
		Unsubscribe();
	}

	private void Unsubscribe()
	{
		if (_widgetsSourceList == null)
		{
			return;
		}

		for (int i = 0; i < _widgetsSourceList.Count; i++)
		{
			var widget = _widgetsSourceList[i];

			if (widget.onChange != null)
			{
				widget.onChange -= OnUIWidgetChangeHandler;
			}
		}
	}
}
