/*
 * Copies another label's text onto this object's UILabel each time the original raises onChange.
 * It subscribes in OnEnable and unsubscribes in OnDisable, and this also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NWidgetLabelDuplicate : MonoBehaviour
{
	[SerializeField]
	UILabel _originalLabel;

	UILabel _label;

	UILabel Label
	{
		get { return _label ?? (_label = GetComponent<UILabel>()); }
	}

	void OnEnable()
	{
		_originalLabel.onChange += HandleOriginalLabelValueChanged;
	}

	void OnDisable()
	{
		_originalLabel.onChange -= HandleOriginalLabelValueChanged;
	}

	void HandleOriginalLabelValueChanged()
	{
		Label.text = _originalLabel.text;
	}
}
