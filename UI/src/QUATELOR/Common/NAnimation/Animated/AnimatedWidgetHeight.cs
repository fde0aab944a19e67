/*
 * Copies height, rounded to an int, onto the UIWidget on the same object every frame, also in edit
 * mode, and refreshes the widget at once.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	public class AnimatedWidgetHeight : MonoBehaviour
	{
	    public float height = 1f;
	    private UIWidget mWidget;
	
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
	            mWidget.height = Mathf.RoundToInt(height);
	            mWidget.SetDirty();
	            mWidget.Update();
	        }
	    }
	}
}
