/*
 * Copies xScale and yScale into this transform's local scale, keeping Z, when either differs from
 * the current value by more than float.Epsilon. It then marks the UIWidget dirty and updates it.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	public class AnimatedScale : MonoBehaviour
	{
		private Transform mTrans;
		private UIWidget mWidget;
		[SerializeField] public float xScale = 1.0f;
		[SerializeField] public float yScale = 1.0f;

		public float XScale
		{
			get { return xScale; }
			set { xScale = value; }
		}

		public float YScale
		{
			get { return yScale; }
			set { yScale = value; }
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
				Vector3 scale = mTrans.localScale;
				if (!HasDifference(scale.x, xScale) && !HasDifference(scale.y, yScale))
					return;

				scale.x = xScale;
				scale.y = yScale;

				mTrans.localScale = scale;
				mWidget.SetDirty();
				mWidget.Update();
			}
		}

		private bool HasDifference(float a, float b)
		{
			// Any gap above float.Epsilon counts, so even tiny drift triggers a write.
			return Mathf.Abs(a - b) > float.Epsilon;
		}
	}
}
