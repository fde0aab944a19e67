/*
 * Copies TopColor and BotColor onto the top and bottom gradient colors of the UILabel on the same
 * object. This happens every LateUpdate without a change check, after OnEnable has fetched the
 * label.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	[RequireComponent(typeof (UILabel))]
	public class AnimatedTextGradient : MonoBehaviour
	{
		private UILabel mLabel;
		[SerializeField] private Color _topColor = Color.white;
		[SerializeField] private Color _botColor = Color.white;

		public Color TopColor
		{
			get { return _topColor; }
			set { _topColor = value; }
		}

		public Color BotColor
		{
			get { return _botColor; }
			set { _botColor = value; }
		}

		private void OnEnable()
		{
			mLabel = GetComponent<UILabel>();
		}

		private void LateUpdate()
		{
			mLabel.gradientTop = _topColor;
			mLabel.gradientBottom = _botColor;
		}
	}
}
