/*
 * Drives a UILabel's integer font size from the float Size, rounding with Mathf.RoundToInt and
 * writing only when the rounded value changes. OnEnable sets Size from the label's current font
 * size.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	[System.Serializable]
	public class AnimatedUILabelSize : MonoBehaviour
	{
	    public float size;
	    /// <summary>
	    /// Starts at 0 and is not seeded in OnEnable, so the first LateUpdate writes the size once
	    /// unless it rounds to 0.
	    /// </summary>
	    private int _cachedFontScale;
	    private UILabel _label;
	    private float _cachedFontSize = 18;
	    
	    public float Size
	    {
	        get => size;
	        set => size = value;
	    }
	
	    protected virtual void OnEnable()
	    {
	        if (_label == null)
	            _label = GetComponent<UILabel>();
	
	        if (_label != null)
	        {
	            _cachedFontSize = _label.fontSize;
	            Size = _cachedFontSize;
	        }
	    }
	
	    protected void LateUpdate()
	    {
	        if (_label == null)
	            return;
	
	        if (_cachedFontScale == Mathf.RoundToInt(Size))
	            return;
	
	        // Example: Size 17.6 rounds to 18, so fontSize becomes 18 and the cache holds 18 until
	        // Size rounds to another value.
	        _label.fontSize = Mathf.RoundToInt(Size);
	        _cachedFontScale = Mathf.RoundToInt(Size);
	    }
	}
}
