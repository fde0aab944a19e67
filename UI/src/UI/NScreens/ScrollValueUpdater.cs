/*
 * In every LateUpdate, passes the target view's visible list scroll value to its background.
 */
using UI.NScreens.LeaguesSystemScreen;
using UnityEngine;

namespace UI.NScreens {
	public class ScrollValueUpdater : MonoBehaviour {
		[SerializeField] LeagueSystemView _target;

		void LateUpdate() {
			_target.UpdateScrollValue();
		}
	}
}
