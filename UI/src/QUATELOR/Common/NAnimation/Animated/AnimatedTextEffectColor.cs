/*
 * Copies EffectColor onto the effect color of the UILabel on the same object every LateUpdate,
 * with no change check; OnEnable fetches the label first.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	[RequireComponent(typeof (UILabel))]
	public class AnimatedTextEffectColor : MonoBehaviour
	{
		private UILabel mLabel;
		[SerializeField] private Color _effectColor = Color.white;

		public Color EffectColor
		{
			get { return _effectColor; }
			set { _effectColor = value; }
		}

		private void OnEnable()
		{
			mLabel = GetComponent<UILabel>();
		}

		private void LateUpdate()
		{
			mLabel.effectColor = _effectColor;
		}
	}
}
