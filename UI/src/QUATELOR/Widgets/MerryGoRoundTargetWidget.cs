/*
 * Moves a marker to follow a target transform and shows or hides it through Animator states. An
 * external caller drives ForcedUpdate with a time value. While the move tween is idle, the marker
 * snaps to the target. While it runs, the marker is interpolated from a start point, stored
 * relative to the target's parent, toward the target. Positions are computed in the parent's local
 * space. Show or hide calls made while inactive are cached and replayed on enable, and
 * OnStateHidden stops the tween and parks the object.
 */
using UnityEngine;
using DG.Tweening;
using QUATELOR.Common;
using QUATELOR.StaticHelpers;
using QUATELOR.Common.NAnimation.AnimationStateControllers;

namespace QUATELOR.Widgets
{
	public class MerryGoRoundTargetWidget : MonoBehaviour, IAnimatorStateControllerHiddenListener
	{
		const float DefaultAnimationTime = 1f;
		const Ease DefaultAnimationEase = Ease.OutQuad;
		
		/// <summary>
		/// The tween is advanced only by the time passed to ForcedUpdate.
		/// </summary>
		readonly NManualTween _moveTween = new NManualTween(DefaultAnimationEase, DefaultAnimationTime);

		Transform _followTargetParent;
		Transform _followTarget;
		Vector3 _startRelativePosition;

		Transform _transform;
		Transform _parentTransform;
		Animator _animator;

		float _time;

		float _animationDuration = DefaultAnimationTime;

		CachedCall _cachedCall;

		bool _isInited;

		[SerializeField]
		bool _modifyAnimationSpeedViaDuration = true;

		void Awake()
		{
			_animator = GetComponent<Animator>();
			_transform = transform;
		}

		void Start()
		{
			_parentTransform = transform.parent;
			_isInited = true;
		}

		void OnEnable()
		{
			if(_cachedCall != null)
			{
				Play(_cachedCall);
			}
		}

		/// <summary>
		/// Does nothing before Start has stored the parent. Following is skipped while the tween
		/// runs, so only one of the two steps writes the position.
		/// </summary>
		public void ForcedUpdate(float time)
		{
			if(!_isInited)
			{
				return;
			}
			_time = time;
			var newLocalPosition = transform.localPosition;
			var hasMoved = false;
			FollowPosition(ref newLocalPosition, ref hasMoved);
			UpdateMoveTween(ref newLocalPosition, ref hasMoved);

			if(hasMoved)
			{
				// Converts the local result back to world space through the parent.
				transform.position = _parentTransform.TransformPoint(newLocalPosition);
			}
		}

		void FollowPosition(ref Vector3 newLocalPosition, ref bool hasMoved)
		{
			if(_followTarget == null)
			{
				return;
			}
			if(_moveTween.IsAnimating)
			{
				return;
			}
			newLocalPosition = _parentTransform.InverseTransformPoint(_followTarget.position);
			// The position is only written when it differs by more than epsilon.
			if((_transform.localPosition - newLocalPosition).sqrMagnitude > float.Epsilon)
			{
				hasMoved = true;
			}
		}

		void UpdateMoveTween(ref Vector3 newLocalPosition, ref bool hasMoved)
		{
			if(!_moveTween.IsAnimating)
			{
				return;
			}
			_moveTween.UpdateTween(_time);
			// The start point is rebuilt from the target's parent on every call, so it moves with
			// that parent during the tween.
			var from = _followTargetParent.TransformPoint(_startRelativePosition);
			var positionToMove = Vector3.Lerp(from, _followTarget.position, _moveTween.TweenCoefficent);
			newLocalPosition = _parentTransform.InverseTransformPoint(positionToMove);
			hasMoved = true;
		}

		public void Setup(float animationDuration, Ease moveAnimationEase)
		{
			_animationDuration = animationDuration;
			_moveTween.Setup(moveAnimationEase, animationDuration);
		}
		
		public void StepToNewPosition(Transform target, float startTime, bool immediately = false)
		{
			_followTarget = target;
			_followTargetParent = _followTarget.parent;

			// Records the current position relative to the new target's parent, as the tween's
			// start point.
			_startRelativePosition = _followTargetParent.InverseTransformPoint(transform.position);

			if(immediately)
			{
				transform.position = _followTarget.position;
				return;
			}
			_moveTween.StartTween();
		}

		public void Appear(Transform target, float startTime, bool immediately = false)
		{
			_followTarget = target;
			_followTargetParent = _followTarget.parent;
			// Snaps to the target before playing the show state.
			transform.position = _followTarget.position;
			Play(true, immediately);
		}

		public void Disappear(float startTime, bool immediately = false)
		{
			Play(false, immediately);
		}

		void Play(CachedCall cachedCall)
		{
			Play(cachedCall.IsShown, cachedCall.Immediately);
		}

		void Play(bool isShown, bool immediately)
		{
			if(!gameObject.activeInHierarchy)
			{
				// Only the latest call is kept, and OnEnable replays it.
				_cachedCall = new CachedCall(isShown, immediately);
				return;
			}
			_cachedCall = null;

			var state = isShown
				? immediately ? "Shown" : "Show"
				: immediately ? "Hidden" : "Hide";
			// The clips run at speed 1/duration, so clips authored one second long take
			// _animationDuration seconds. A zero duration gives infinite speed. Until Setup runs,
			// the default duration is used.
			_animator.speed = _modifyAnimationSpeedViaDuration ? 1 / _animationDuration : 1;
			_animator.Play(state);
		}

		public void OnStateHidden()
		{
			// Stops the tween and drops the target, so ForcedUpdate stops moving the object until
			// a new target is set.
			_moveTween.Kill();
			_followTarget = null;
			transform.localPosition = CommonUIHelper.HiddenPosition;
		}

		class CachedCall
		{
			public readonly bool IsShown;
			public readonly bool Immediately;

			public CachedCall(bool isShown, bool immediately)
			{
				IsShown = isShown;
				Immediately = immediately;
			}
		}
	}
}
