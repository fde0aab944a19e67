/*
 * Keeps up to three optional objects in step with the sibling UIToggle. The disabled-state object
 * shows while the toggle component is disabled; otherwise the on or off object shows according to
 * the toggle value.
 */
using UnityEngine;
using Core.Utilities.Extensions;

namespace QUATELOR.Common {
	[RequireComponent(typeof(UIToggle))]
	public class UIToggleHelper : MonoBehaviour {

		[SerializeField] private UIToggle _uiToggle;

		[SerializeField] private GameObject _gameObjectOnState;

		[SerializeField] private GameObject _gameObjectOffState;

		[SerializeField] private GameObject _gameObjectDisabledState;

		private void Awake() {
			if (_uiToggle == null) {
				_uiToggle = gameObject.GetComponent<UIToggle>();
			}
			
			_uiToggle.onChange.AddIfNotPresent(OnToggleChange);
		}

		/// <summary>
		/// Refreshing on enable and on disable keeps the objects correct even when the toggle
		/// changed while this component was inactive.
		/// </summary>
		private void OnEnable() {
			OnToggleChange();
		}

		private void OnDisable() {
			OnToggleChange();
		}

		public void OnToggleChange() {
			if (_gameObjectDisabledState != null) {
				_gameObjectDisabledState.SetActive(!_uiToggle.enabled);
			}

			if (_gameObjectOnState != null) {
				_gameObjectOnState.SetActive(_uiToggle.enabled && _uiToggle.value);
			}

			if (_gameObjectOffState != null) {
				_gameObjectOffState.SetActive(_uiToggle.enabled && !_uiToggle.value);
			}
		}
	}
}
