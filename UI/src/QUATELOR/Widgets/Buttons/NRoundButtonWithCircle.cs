/*
 * A UIButton that changes a CircleRotator's angular speed: every press or release event sets
 * _speedAfterPressed, and a click then sets _speedBeforePressed.
 */
using QUATELOR.Common;
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
	public class NRoundButtonWithCircle : UIButton
	{
		[SerializeField]
		private CircleRotator _rotator;

		[SerializeField]  
		private float _speedBeforePressed;
		
		[SerializeField]
		private float _speedAfterPressed;

		protected override void OnClick()
		{
			base.OnClick();
			_rotator.SetAngularSpeed(_speedBeforePressed);
		}

		protected override void OnPress(bool isPressed)
		{
			base.OnPress(isPressed);
			_rotator.SetAngularSpeed(_speedAfterPressed);
		}
	}
}
