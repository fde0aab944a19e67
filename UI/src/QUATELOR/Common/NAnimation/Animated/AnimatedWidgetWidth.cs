/*
 * Copies width, rounded to an int, onto the UIWidget on the same object every frame, also in edit
 * mode. It then marks the widget dirty and updates it right away, so the new size shows in the
 * same frame.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	public class AnimatedWidgetWidth : MonoBehaviour
	{
	    public float width = 1f;
	    private UIWidget mWidget;
	
	    public float Width
	    {
	        get => width;
	        set => width = value;
	    }
	
	    private void OnEnable()
	    {
	        mWidget = GetComponent<UIWidget>();
	        Update();
	    }
	
	
	    private void Update()
	    {
	        if (mWidget != null)
	        {
	            // Mathf.RoundToInt rounds halves to even, so 12.5 gives 12 and 13.5 gives 14.
	            mWidget.width = Mathf.RoundToInt(width);
	            mWidget.SetDirty();
	            mWidget.Update();
	        }
	    }
	}
}
