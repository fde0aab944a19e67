using DG.Tweening;
using UnityEngine;

namespace QUATELOR.Common.NAnimation.NAnimationController
{
	[RequireComponent(typeof(UIButton))]
	public class QUATELORBaseAnimatedButton : MonoBehaviour
	{
		public UIButton Button;

		private UISprite _sprite;
		private Tweener _scaleTweener;

		private void Awake()
		{
			if (null == Button)
			{
				Button = GetComponent<UIButton>();
			}

			if (null == Button)
			{
				return;
			}

			// The sprite is taken from the button's tween target, not from this object; Animate
			// scales that sprite.
			_sprite = Button.tweenTarget.GetComponent<UISprite>();
		}

		public void Animate()
		{
			if (null == Button)
			{
				return;
			}

			// Completes and kills the previous punch, so rapid taps restart the bounce
			// instead of stacking scale offsets.
			if (null != _scaleTweener)
			{
				_scaleTweener.Kill(true);
			}

			// Punches the scale by -0.1 on x and y over 0.15 s, with 0 vibrato and 0.5 elasticity,
			// so the sprite shrinks briefly and returns.
			_scaleTweener = _sprite.gameObject.transform.DOPunchScale(new Vector3(-0.1f, -0.1f), 0.15f, 0, 0.5f).SetAutoKill();
		}
	}
}
