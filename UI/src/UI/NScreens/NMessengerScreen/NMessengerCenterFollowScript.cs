/*
 * Positions this widget under a wrapper widget and snaps the parent's UICenterOnChild onto it;
 * Setup records the start position that Recenter then subtracts.
 */
using UnityEngine;

namespace UI.NScreens.NMessengerScreen
{
	public class NMessengerCenterFollowScript : MonoBehaviour
	{
		private UICenterOnChild _centeringScript;
		private Vector3 _initialPosition;

		protected UICenterOnChild CenteringScript
		{
			get
			{
				if (_centeringScript == null)
				{
					_centeringScript = transform.parent.GetComponent<UICenterOnChild>();
				}

				return _centeringScript;
			}
		}

		public void Setup(UIWidget wrapper)
		{
			CenteringScript.enabled = false;
			GetComponent<UIWidget>().UpdateAnchors();
			_initialPosition = transform.localPosition;
			Recenter(wrapper);
		}

		public void Recenter(UIWidget wrapper)
		{
			// Wrapper position, lowered by its height, minus the recorded start: wrapper y 100,
			// height 40, start y 20 gives y 40.
			transform.localPosition = wrapper.transform.localPosition - new Vector3(0.0f, wrapper.height) - _initialPosition;
			CenteringScript.CenterOn(transform, false);
		}
	}
}
