using System.Collections.Generic;
using UnityEngine;

namespace UI.NScreens
{
	public class ItemTeleportFx : MonoBehaviour
	{
		[SerializeField] private Animator _animator;
		[SerializeField] private List<GameObject> _backObject;
		[SerializeField] private List<GameObject> _foreObjects;
		
		private const string ShowFxStateName = "ShowTeleportFx";

		private Transform _target;
		
		/// <summary>
		/// Update keeps the effect on the target every frame.
		/// </summary>
		public void PlayAt(Transform target, bool isBackground)
		{
			_target = target;
			Play(isBackground);
		}

		public void PlayAt(Vector3 position, bool isBackground)
		{
			// _target is cleared, so a target set earlier no longer pulls the effect back to that
			// target on the next Update.
			_target = null;
			transform.position = position;
			Play(isBackground);
		}

		private void Play(bool isBackground)
		{
			// Restarts the state from its beginning (normalized time 0) even when it is already
			// playing.
			_animator.Play(ShowFxStateName, -1, 0);

			_backObject.ForEach(o => o.SetActive(isBackground));
			_foreObjects.ForEach(o => o.SetActive(!isBackground));
		}

		private void Update()
		{
			if (_target != null)
			{
				transform.position = _target.position;
			}
		}
	}
}
