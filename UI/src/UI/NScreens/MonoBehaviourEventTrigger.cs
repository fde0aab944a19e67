/*
 * Forwards each LateUpdate call to the OnLateUpdate event, whose empty default handler lets it be
 * raised with no subscribers.
 */
using System;
using UnityEngine;

namespace UI.NScreens {
	public class MonoBehaviourEventTrigger : MonoBehaviour {
		public event Action OnLateUpdate = () => {};

		private void LateUpdate() {
			OnLateUpdate();
		}
	}
}
