/*
 * Every frame, also in edit mode, writes xPosition into this transform's local X and keeps Y and
 * Z. It then marks the UIWidget on the same object dirty and updates it, so the widget reflects
 * the move at once.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	public class AnimatedXPosition : MonoBehaviour
	{
		[SerializeField]
	    public float xPosition = 1f;
	    private Transform mTrans;
	    private UIWidget mWidget;
	    
	    public float XPosition
	    {
	        get => xPosition;
	        set => xPosition = value;
	    }
	    
	    private void OnEnable()
	    {
	        mTrans = transform;
	        mWidget = GetComponent<UIWidget>();
	        Update();
	    }
	    
	
	    private void Update()
	    {
	        if (mTrans != null)
	        {
	        	// Vector3 is a struct, so it is edited as a copy and written back whole.
	        	var position = mTrans.localPosition;
	            position.x = xPosition;
	            mTrans.localPosition = position;
	            // Needs a UIWidget on the same object; only the transform is checked for null.
	            mWidget.SetDirty();
	            mWidget.Update();
	        }
	    }
	}
}
