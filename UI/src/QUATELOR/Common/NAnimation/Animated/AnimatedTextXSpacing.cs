/*
 * Applies XSpacing to a UILabel's horizontal spacing whenever it moves by more than float.Epsilon
 * from the last value applied.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	[RequireComponent(typeof (UILabel))]
	public class AnimatedTextXSpacing : MonoBehaviour
	{
		[SerializeField] private float _xSpacing;
		private float _cachedXSpacing;
		private UILabel mLabel;

		public float XSpacing
		{
			get { return _xSpacing; }
			set { _xSpacing = value; }
		}

		private void OnEnable()
		{
			if (mLabel == null)
			{
				mLabel = GetComponent<UILabel>();
				// Float spacing is switched on once, when the label is first fetched.
				mLabel.useFloatSpacing = true;
			}

			LateUpdate();
		}

		protected void LateUpdate()
		{
			// The cache starts at 0, so a spacing of 0 is never written.
			if (Mathf.Abs(_xSpacing - _cachedXSpacing ) <= float.Epsilon)
			{
				return;
			}
			
			_cachedXSpacing = _xSpacing;
			// Both fields are set: 2.7 gives spacingX 2 and floatSpacingX 2.7.
			mLabel.spacingX = (int) _xSpacing;
			mLabel.floatSpacingX = _xSpacing;
		}
	}
}
