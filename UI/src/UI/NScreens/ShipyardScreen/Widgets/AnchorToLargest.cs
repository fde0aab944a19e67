/*
 * Each frame, finds the target whose widget bounds, measured relative to this object's parent, are
 * the widest. When that target changes, it re-anchors this widget's left and right edges to it.
 * The anchor offsets captured in OnEnable from the widget's own setup are reused, so only the
 * anchor target changes.
 */
using System.Collections.Generic;
using UnityEngine;


namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class AnchorToLargest : MonoBehaviour
    {
	#region Private members

	[SerializeField] private List<Transform> _targetWidgets = null;

	private UIWidget _widget = null;
	private Transform _target = null;
	private int _leftAbsolute;
	private float _leftRelative;
	private int _rightAbsolute;
	private float _rightRelative;

	#endregion


	#region Private methods

	private void OnEnable()
	{
	    _widget = GetComponent<UIWidget>();
	    _leftAbsolute = _widget.leftAnchor.absolute;
	    _leftRelative = _widget.leftAnchor.relative;
	    _rightAbsolute = _widget.rightAnchor.absolute;
	    _rightRelative = _widget.rightAnchor.relative;
	}


	private void Update()
	{
	    // Find the largest target widget
	    Transform target = null;
	    float targetWidth = 0;
	    foreach (var t in _targetWidgets)
	    {
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform.parent, t);
		// The strict comparison keeps the first listed target on a tie and never picks a
		// zero-width target; if no target has width, the anchors stay as they are.
		if (b.size.x > targetWidth)
		{
		    targetWidth = b.size.x;
		    target = t;
		}
	    }

	    // If the largest anchor widget changed, update anchors
	    if (target != null && target != _target)
	    {
		var leftAnchor = new UIRect.AnchorPoint();
		leftAnchor.target = target;
		leftAnchor.absolute = _leftAbsolute;
		leftAnchor.relative = _leftRelative;

		var rightAnchor = new UIRect.AnchorPoint();
		rightAnchor.target = target;
		rightAnchor.absolute = _rightAbsolute;
		rightAnchor.relative = _rightRelative;

		_widget.leftAnchor = leftAnchor;
		_widget.rightAnchor = rightAnchor;
		// Applies the rebuilt anchor points at once, instead of waiting for the widget's own
		// anchor update.
		_widget.ResetAndUpdateAnchors();

		_target = target;
	    }
	}

	#endregion
    }
}
