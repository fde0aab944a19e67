/*
 * Switches this object's UILabel between a full and a reduced font setup, based on the font size
 * the label ends up using. SetText first forces the full setup and lets the label fit the text. If
 * the fitted font size is at or below the breaking size, it switches to the reduced setup and
 * reassigns the text. Calls made while the object is inactive are stored and replayed by
 * LateUpdate.
 */
using UnityEngine;

public class NWidgetLabelCustomFont : MonoBehaviour
{
	[SerializeField]
	UIFont _fullFont;

	[SerializeField]
	int _fullFontSize;

	[SerializeField]
	int _fullMaxLines;

	[SerializeField]
	int _breakingFontSize;

	[SerializeField]
	UIFont _reducedFont;

	[SerializeField]
	int _reducedFontSize;

	[SerializeField]
	int _reducedMaxLines;

	UILabel _label;
	CachedCall _cachedCall;

	/// <summary>
	/// Starts true to match the full setup. SetState only applies fonts when this value changes or
	/// the call is forced.
	/// </summary>
	bool _isStateAboveBreakingPoint = true;

	UILabel Label
	{
		get { return _label ?? (_label = GetComponent<UILabel>()); }
	}

	public void SetText(string text)
	{
		if(!gameObject.activeInHierarchy)
		{
			_cachedCall = new CachedCall(text);
			return;
		}
		_cachedCall = null;
		// The label is forced back to the full setup before measuring, so a previous reduced state
		// cannot affect the fitted size.
		SetState(true, true);

		Label.UpdateAnchors();
		Label.text = text;
		Label.ProcessText(false, true);

		// For example, with a breaking size of 20, a label that shrinks to 18 gives false, so the
		// reduced font, size and line count are applied.
		var isStateAboveBreakingPoint = Label.finalFontSize > _breakingFontSize;
		if(SetState(isStateAboveBreakingPoint))
		{
			Label.UpdateAnchors();
			Label.text = text;
		}
	}

	bool SetState(bool isStateAboveBreakingPoint, bool isForced = false)
	{
		if(!isForced && _isStateAboveBreakingPoint == isStateAboveBreakingPoint)
		{
			return false;
		}
		_isStateAboveBreakingPoint = isStateAboveBreakingPoint;

		Label.bitmapFont = isStateAboveBreakingPoint ? _fullFont : _reducedFont;
		Label.fontSize = isStateAboveBreakingPoint ? _fullFontSize : _reducedFontSize;
		Label.maxLineCount = isStateAboveBreakingPoint ? _fullMaxLines : _reducedMaxLines;
		return true;
	}

	void LateUpdate()
	{
		if(_cachedCall == null)
		{
			return;
		}
		SetText(_cachedCall.Text);
		_cachedCall = null;
	}

	class CachedCall
	{
		public readonly string Text;

		public CachedCall(string text)
		{
			Text = text;
		}
	}
}
