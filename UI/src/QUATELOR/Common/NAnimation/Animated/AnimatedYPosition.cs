/*
 * Every frame, also in edit mode, writes yPosition into this transform's local Y and keeps X and
 * Z. It then marks the UIWidget on the same object dirty and updates it, so the widget reflects
 * the move at once.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	public class AnimatedYPosition : MonoBehaviour
	{
		[SerializeField]
	    public float yPosition = 1f;
	    private Transform mTrans;
	    private UIWidget mWidget;
	    
	    public float YPosition
	    {
	        get => yPosition; 
			set => yPosition = value;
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
	            position.y = yPosition;
	            mTrans.localPosition = position;
	            // Needs a UIWidget on the same object; only the transform is checked for null.
	            mWidget.SetDirty();
	            mWidget.Update();
	        }
	    }
	}
}
