/*
 * Turns one- and two-finger touch input into camera drag and pinch motion, with inertia after
 * release. UpdateControlState sorts the touch count into NoTouch, Dragging or Pinching.
 * UpdateCamera then rebuilds the Points list when the state changes. With touches down, it samples
 * them by raycasting onto TouchPlane and calls the overridable UpdateZoom and UpdatePosition; with
 * no touches, it calls UpdateCameraNoTouch. When fingers lift, DragMovementEnded or
 * PinchMovementEnded starts a DOTween sequence that eases MoveVelocity or ZoomVelocity to zero
 * over a time taken from a friction table. Any new touch kills those sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUATELOR;
using SA.Shared.Client;
using SA.Shared.Logic.Utilities;
using UnityEngine;
using DG.Tweening;

namespace Game.Common.Input {
	/// <summary>
	/// Controller that manipulates camera depending on touches
	/// </summary>
	public abstract class CameraTouchController : MonoBehaviour {
		
		#region Fields
		#region Public

		/// <summary>
		/// Camera used in UpdateTouch to turn each touch's screen position into a ray.
		/// </summary>
		public Camera _cam;
		public Transform _cameraContTransform;

		public float CamMovementFriction;

		public float CamZoomFriction;
		
		/// <summary>
		/// Set by Init to 1 / (MinZoom - MaxZoom), so subclasses can multiply instead of divide;
		/// equal zoom limits give an infinite value.
		/// </summary>
		protected float MaxZoomForNormalizingReversed;

		protected float MaxZoom;
		protected float MinZoom;

		/// <summary>
		/// Per-second velocities, built from a per-frame delta multiplied by deltaTimeReversed.
		/// </summary>
		protected Vector3 MoveVelocity;
		protected Vector3 ZoomVelocity;
		/// <summary>
		/// Weight given to the old speed when slowing down: an old speed of 10 and a new speed of 0
		/// give Lerp(0, 10, 0.6) = 6.
		/// </summary>
		protected const float MoveVelocityFadeCoeff = 0.6f;

		protected Vector3 InertialCamZoomVelocity;

		/// <summary>
		/// Because StationaryStayTimeTillTrigger is 0, the first frame on which every touch is
		/// stationary already latches _allTouchesStationary.
		/// </summary>
		private float _stationaryTimer;
		private const float StationaryStayTimeTillTrigger = 0f;
		/// <summary>
		/// Lets OnInputBegan fire once per gesture; cleared when a gesture starts off the UI.
		/// </summary>
		private bool _onInputBeganSent;
		
		#region Delegates

		/// <summary>
		/// OnDragBegan and OnMovementEnded start with empty handlers so they can be raised
		/// directly; OnInputBegan has none and is raised through NullCheckInvoke.
		/// </summary>
		public event Action OnDragBegan = () => { };
		public event Action OnInputBegan;
		public event Action OnMovementEnded = () => { };

		#endregion
		
		#endregion
		#region Protected

		protected ControlState PrevState;
		protected ControlState CurrentState;

		/// <summary>
		/// One entry per tracked finger, replaced in UpdateCamera with one default entry for
		/// dragging or two for pinching; UpdateTouch writes only indexes below Count.
		/// </summary>
		protected List<AdvancedTouch> Points = new List<AdvancedTouch>();

		// Mid point of all touches in screen coordinates
		protected Vector3? CurrMidPointScreen;

		/// <summary>
		/// Cleared to null by UpdateCamera on every state change, so a new gesture does not
		/// continue from the previous gesture's mid point.
		/// </summary>
		protected Vector3 PrevMidPointWorldPos;
		protected Vector3? CurrMidPointWorldPos;

		/// <summary>
		/// Inertia tweens; UpdateControlState kills them and sets them to null as soon as one or
		/// two fingers are down.
		/// </summary>
		private Sequence _moveVelocityToZeroSequence;
		private Sequence _zoomVelocityToZeroSequence;

		/// <summary>
		/// One row of a stop-time table: a normalized speed at or below UseForSpeedUpToNormalized
		/// eases to zero over TimeTillFullStop seconds.
		/// </summary>
		private struct FrictionSetting {
			public float UseForSpeedUpToNormalized;
			public float TimeTillFullStop;

			public FrictionSetting(float useForSpeedUpToNormalized, float timeTillFullStop) {
				UseForSpeedUpToNormalized = useForSpeedUpToNormalized;
				TimeTillFullStop = timeTillFullStop;
			}
		}

		/// <summary>
		/// At -1, both checks in GetIgnoreChangeMovement pass on the first frame the movement turns
		/// more than _maximumDirectionChangeWithoutSpeedReset (120 degrees).
		/// </summary>
		private const int ChangeDirectionMinUpdates = -1;
		private const float ChangeDirectionMinTime = -1f;
		private float _maximumDirectionChangeWithoutSpeedReset = 120f;
		/// <summary>
		/// If a pinch ended within this many seconds before a drag ends, the drag's inertia is
		/// dropped.
		/// </summary>
		private const float BlockInertialVelocitySinceLastPinchForTime = 0.7f;

		/// <summary>
		/// Rows are in rising threshold order and the first row at or above the speed wins, so a
		/// normalized speed of 0.5 stops in 0.65 s.
		/// </summary>
		private FrictionSetting[] _moveFrictionSettings = {
			new FrictionSetting(0.1f, 0.2f),
			new FrictionSetting(0.35f, 0.65f),
			new FrictionSetting(0.8f, 1f),
			new FrictionSetting(1f, 1.3f)
		};

		/// <summary>
		/// Same lookup for zoom: a normalized zoom speed of 0.3 stops in 0.25 s.
		/// </summary>
		private FrictionSetting[] _zoomFrictionSettings = {
			new FrictionSetting(0.1f, 0.1f),
			new FrictionSetting(0.35f, 0.25f),
			new FrictionSetting(0.7f, 0.45f),
			new FrictionSetting(1f, 0.85f)
		};

		#endregion
		#region Private

		/// <summary>
		/// Count and time the frames spent turning sharply; reset when a gesture ends or a pinch
		/// frame runs.
		/// </summary>
		private int _changeDirectionUpdates;
		private float _changeDirectionTimer;
		
		public enum ControlState {
			NoTouch,
			Dragging,
			Pinching
		}

		#endregion
		#region Tweaking

		/// <summary>
		/// Multiplies MaxDragInertialVelocity to give MaxMoveVelocity.
		/// </summary>
		protected abstract float InertialSpeedCoeff { get; }

		/// <summary>
		/// Plane that touch rays are cast onto; a ray that misses it yields a world point of
		/// Vector3.zero.
		/// </summary>
		protected abstract Plane TouchPlane { get; }

		#endregion
		#endregion
		#region Properties

		/// <summary>
		/// The magnitude divided by MaxMoveVelocity; it can exceed 1 while dragging and is clamped
		/// to 1 when the drag ends.
		/// </summary>
		protected float CurrentNormalizedMoveVelocity { get; private set; }
		protected float CurrentMoveVelocityMagnitude { get; private set; }
		protected Vector3 CurrentMoveVelocityDirection { get; private set; }

		#region Pinch

		private float MaxDragInertialVelocity {
			get { return ClientGameParams.Instance.MaxDragInertialVelocity; }
		}

		protected virtual float MaxPinchInertialVelocity {
			get { return ClientGameParams.Instance.MaxPinchInertialVelocity; }
		}

		/// <summary>
		/// float.MinValue means no recent pinch: adding 0.7 still leaves it far below Time.time.
		/// </summary>
		private float _lastPinchTime = float.MinValue;
		/// <summary>
		/// Latched "all fingers resting" state, updated in the first UpdateTouches pass.
		/// </summary>
		private bool _allTouchesStationary = true;

		#endregion
		#region Move
		
		protected bool MoveVelocityIsZero {
			get { return CurrentMoveVelocityMagnitude < 0.001f; }
		}

		private bool _movingStopped;

		private bool _zoomingStopped;

		private bool _isZooming;

		/// <summary>
		/// When true, a pinch also pans by following the mid point between the two fingers.
		/// </summary>
		protected virtual bool MoveCameraWhileZooming {
			get { return true; }
		}

		protected virtual float MaxMoveVelocity {
			get { return MaxDragInertialVelocity * InertialSpeedCoeff; }
		}
		
		#endregion
		#endregion
		
		#region MonoBehaviour
		#region Public

		public bool IsZooming {
			get { return _isZooming; }
			private set { _isZooming = value; }
		}

		#endregion
		#endregion

		#region Methods

		#region Public

		/// <summary>
		/// Must be called on Awake, to set up internal state
		/// </summary>
		public virtual void Init(float maxZoom, float minZoom) {
			// Must run before any use of MaxZoomForNormalizingReversed.
			MaxZoom = maxZoom;
			MinZoom = minZoom;
			MaxZoomForNormalizingReversed = 1f / (MinZoom - MaxZoom);
		}
		
		/// <summary>
		/// Clears every part of the move velocity, so a gesture that starts or rests leaves no
		/// inertia behind.
		/// </summary>
		public void ResetMoveVelocity() {
			MoveVelocity = Vector3.zero;
			CurrentMoveVelocityMagnitude = 0f;
			CurrentNormalizedMoveVelocity = 0f;
			CurrentMoveVelocityDirection = Vector3.zero;
		}

		public void ResetZoomVelocity() {
			ZoomVelocity = Vector3.zero;

			InertialCamZoomVelocity = Vector3.zero;
		}

		#region Cancel inertia

		/// <summary>
		/// Acts only when the value differs from _movingStopped. It then raises OnMovementEnded and
		/// clears both flags. DragMovementEnded sets the field to false before assigning true, so
		/// the event fires on every drag end.
		/// </summary>
		private bool MovingStopped {
			set {
				if (_movingStopped == value) {
					return;
				}

				OnMovementEnded();
				_movingStopped = false;
				_zoomingStopped = false;
			}
		}

		/// <summary>
		/// Same pattern for zoom; PinchMovementEnded clears the field first so the event fires on
		/// every pinch end.
		/// </summary>
		private bool ZoomingStopped {
			set {
				if (_zoomingStopped == value) {
					return;
				}

				OnMovementEnded();
				_movingStopped = false;
				_zoomingStopped = false;
			}
		}

		#endregion

		#endregion
		#region Protected

		/// <summary>
		/// Reads PrevState and CurrentState as UpdateControlState left them, so a state change is
		/// seen on the frame it happened.
		/// </summary>
		public void UpdateCamera(float deltaTime, float deltaTimeReversed) {
			if (PrevState != CurrentState) {
				CurrMidPointScreen = null;
				CurrMidPointWorldPos = null;

				if (CurrentState == ControlState.Pinching) {
					// Two entries, so indexes 0 and 1 exist for UpdateTouch and the mid point
					// calculation.
					Points = new List<AdvancedTouch> {default(AdvancedTouch), default(AdvancedTouch)};
				}

				if (CurrentState == ControlState.Dragging) {
					Points = new List<AdvancedTouch> {default(AdvancedTouch)};
					OnDragBegan();
				}
			}

			if (CurrentState == ControlState.NoTouch) {
				UpdateCameraNoTouch(deltaTime, deltaTimeReversed);
			}
			else {
				UpdateCameraWithTouch(deltaTime, deltaTimeReversed);
			}
		}

		#endregion

		#region Private
		#region Common

		/// <summary>
		/// Empty hooks; subclasses do the actual camera motion here.
		/// </summary>
		protected virtual void UpdateCameraNoTouch(float deltaTime, float deltaTimeReversed) {
		}

		protected virtual void UpdateZoom(float deltaTimeReversed) {
		}

		protected virtual void UpdatePosition(float deltaTime, float deltaTimeReversed) {
		}

		#region Inertia

		private const string First = "FRST>>";

		/// <summary>
		/// Returns false with both outs false when there is a nonzero delta, a current velocity and
		/// a turn of more than 120 degrees. In that case the caller takes the new velocity
		/// outright: velocity to the right with a delta to the left counts as a 180 degree
		/// reversal. Any other input sets both outs true. The true return, with the outs set to
		/// true and false, is reached only while the min-time or min-update checks fail.
		/// </summary>
		protected bool GetIgnoreChangeMovement(Vector3 delta, float deltaTime, 
		                                       out bool ignoreChangeDirection, out bool nothingToChange) {
			if (delta.sqrMagnitude > float.Epsilon && !MoveVelocityIsZero && Vector3.Angle(delta, MoveVelocity) > _maximumDirectionChangeWithoutSpeedReset) {
				_changeDirectionTimer += deltaTime;
				++_changeDirectionUpdates;

				if (_changeDirectionTimer >= ChangeDirectionMinTime && _changeDirectionUpdates >= ChangeDirectionMinUpdates) {
					_changeDirectionTimer = 0f;
					_changeDirectionUpdates = 0;
					ignoreChangeDirection = false;
					nothingToChange = false;
					return false;
				}
				ignoreChangeDirection = true;
				nothingToChange = false;
				return true;
			}
								   
			ignoreChangeDirection = true;
			nothingToChange = true;
			return false;
		}

		/// <summary>
		/// The direction follows the finger each frame, while the speed is smoothed. For example, a
		/// delta of 0.2 with deltaTimeReversed 60 gives a new speed of 12; if the old speed was 20,
		/// the speed becomes Lerp(12, 20, 0.6) = 16.8. On an accepted reversal MoveVelocity is
		/// replaced first, so the speed drops straight to the new value.
		/// </summary>
		protected void UpdateMovementVelocity(Vector3 delta, float deltaTime, float deltaTimeReversed, out bool ignoreMovement) {
			Vector3 newMoveVelocity = delta * deltaTimeReversed;

			if (AllTouchesTemporarilyStationary) {
				ignoreMovement = false;
			}
			else if (!_allTouchesStationary) {
				CurrentMoveVelocityDirection = newMoveVelocity.sqrMagnitude > float.Epsilon ?
					newMoveVelocity.normalized : MoveVelocity.normalized;

				bool nothingToChange;
				bool ignoreChangeDirection;
				GetIgnoreChangeMovement(delta, deltaTime, out ignoreChangeDirection, out nothingToChange);

				ignoreMovement = false;

				if (!nothingToChange) {
					if (ignoreChangeDirection) {
						CurrentMoveVelocityDirection = MoveVelocity.normalized;
					}
					else {
						MoveVelocity = newMoveVelocity;
					}
				}
			}
			// If one tap is stayed more than time reactivate new all tap stationary condition
			else {
				// Fingers are latched as resting, so the direction is kept and the caller is told
				// to ignore the movement.
				ignoreMovement = true;
			}

			float currMoveVelocityMagnitude = MoveVelocity.magnitude;
			float newMoveVelocityMagnitude = newMoveVelocity.magnitude;

			if (currMoveVelocityMagnitude <= newMoveVelocityMagnitude) {
				CurrentMoveVelocityMagnitude = newMoveVelocityMagnitude;
			} else {
				CurrentMoveVelocityMagnitude = Mathf.Lerp(newMoveVelocityMagnitude, currMoveVelocityMagnitude, MoveVelocityFadeCoeff);
			}

			// Rebuilds MoveVelocity from the chosen direction and speed, which also applies a
			// small turn that did not replace MoveVelocity above.
			MoveVelocity = CurrentMoveVelocityDirection * CurrentMoveVelocityMagnitude;

			CurrentNormalizedMoveVelocity = CurrentMoveVelocityMagnitude / MaxMoveVelocity;
		}

		#endregion

		#endregion
		#region Touches Handling

		/// <summary>
		/// True only on frames where touches became stationary before the stationary timer reached
		/// its trigger.
		/// </summary>
		protected bool AllTouchesTemporarilyStationary { get; private set; }

		/// <summary>
		/// First sampling pass over at most two touches. An Ended phase counts as movement, so the
		/// lift frame still updates the camera. IsTouchStationary reads the phase that UpdateTouch
		/// just wrote.
		/// </summary>
		private void UpdateTouches(float deltaTime, out bool anyTouchIsMoved) {
			anyTouchIsMoved = false;
			bool allTouchesStationary = true;

			AllTouchesTemporarilyStationary = false;

			int length = Math.Min(2, UnityEngine.Input.touchCount);
			for (int i1 = 0, i2 = length; i1 < i2; i1++) {
				Touch touch = UnityEngine.Input.GetTouch(i1);

				if (!anyTouchIsMoved) {
					anyTouchIsMoved = touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended;
				}

				UpdateTouch(i1, First);

				// In Dragging, Points has one entry, so a second finger is not checked.
				if (allTouchesStationary && i1 < Points.Count) {
					allTouchesStationary = IsTouchStationary(Points[i1]);
				}
			}

			// The latch turns on after the timer condition and turns off as soon as any tracked
			// touch moves.
			if (!_allTouchesStationary && allTouchesStationary) {
				_stationaryTimer += deltaTime;

				if (_stationaryTimer >= StationaryStayTimeTillTrigger) {
					_allTouchesStationary = true;
					_stationaryTimer = 0f;
				}
				else {
					AllTouchesTemporarilyStationary = true;
					_allTouchesStationary = false;
				}
			}
			// Delta time failed but one of taps is not stationary
			else if (_allTouchesStationary && !allTouchesStationary) {
				_allTouchesStationary = false;
			}
		}

		/// <summary>
		/// Second pass after the hooks ran; since world points come from a ray through the camera,
		/// this re-bases them on the camera's new pose.
		/// </summary>
		private void UpdateTouches(float deltaTime) {
			int length = Math.Min(2, UnityEngine.Input.touchCount);

			for (int i1 = 0, i2 = length; i1 < i2; i1++) {
				UpdateTouch(i1, Second);
			}
		}

		private const string Second = "SCND>>";

		/// <summary>
		/// Keeps the screen position, the plane hit and the phase, then writes the updated entry
		/// back into the list.
		/// </summary>
		private void UpdateTouch(int touchIndex, string prefix) {
			Touch touch = UnityEngine.Input.GetTouch(touchIndex);

			Vector3 screenPoint = new Vector3(touch.position.x, touch.position.y, 0);

			Vector3 worldPoint = Vector3.zero;
			Ray ray = _cam.ScreenPointToRay(screenPoint);
			float distance;
			if (TouchPlane.Raycast(ray, out distance)) {
				worldPoint = ray.GetPoint(distance);
			}

			if (Points.Count <= touchIndex) {
				return;
			}

			AdvancedTouch point = Points[touchIndex];

			point.CurrTouchScreen = screenPoint;
			point.CurrTouchWorld = worldPoint;
			point.TouchPhase = touch.phase;

			Points[touchIndex] = point;
		}

		private void UpdateCameraWithTouch(float deltaTime, float deltaTimeReversed) {
			bool anyTouchIsMoved;
			UpdateTouches(deltaTime, out anyTouchIsMoved);

			if (anyTouchIsMoved) {
				switch (CurrentState) {
				case ControlState.Pinching:
					UpdateZoom(deltaTimeReversed);

					if (MoveCameraWhileZooming) {
						// Halfway point of the two fingers: (100,200) and (300,400) give
						// (200,300).
						CurrMidPointScreen = (Points[0].CurrTouchScreen - Points[1].CurrTouchScreen) * 0.5f + Points[1].CurrTouchScreen;
						
						UpdatePosition(deltaTime, deltaTimeReversed);
					}

					break;

				case ControlState.Dragging:
					CurrMidPointScreen = Points[0].CurrTouchScreen;

					UpdatePosition(deltaTime, deltaTimeReversed);
					break;
				}
			} else if (_allTouchesStationary) {
				ResetMoveVelocity();
				ResetZoomVelocity();
			}

			UpdateTouches(deltaTime);
		}

		private bool IsTouchStationary(AdvancedTouch touch) {
			return touch.TouchPhase == TouchPhase.Stationary;
		}

		#endregion
		#region Inertia End Handling

		/// <summary>
		/// Called once when a drag changes to NoTouch.
		/// </summary>
		private void DragMovementEnded() {
			_movingStopped = false;
			MovingStopped = true;

			// A pinch ended less than 0.7 s ago: move inertia is dropped, and any leftover zoom
			// velocity gets pinch inertia instead.
			if (_lastPinchTime + BlockInertialVelocitySinceLastPinchForTime >= Time.time) {
				ResetMoveVelocity();

				if (ZoomVelocity.sqrMagnitude > float.Epsilon) {
					PinchMovementEnded();
				}
				else {
					ZoomVelocity = Vector3.zero;
				}
				
				return;
			}
			
			ZoomVelocity = Vector3.zero;

			// Caps the starting speed: with a max of 50 and a speed of 80, the speed becomes 50
			// and the normalized speed 1.
			float maxMoveVelocity = MaxMoveVelocity;
			if (CurrentMoveVelocityMagnitude > maxMoveVelocity) {
				CurrentMoveVelocityMagnitude = maxMoveVelocity;
				CurrentNormalizedMoveVelocity = 1f;
				MoveVelocity = CurrentMoveVelocityDirection * maxMoveVelocity;
			}

			Vector3 startInertialSpeed = MoveVelocity;

			_moveVelocityToZeroSequence = DOTween.Sequence();
			_moveVelocityToZeroSequence.Pause();

			// Tweens a 0-to-1 factor down to 0 with InOutQuart over the friction-table time,
			// scaling the start velocity at each step.
			float speedPercent = 1f;
			float startNormalizedMoveVelocity = CurrentNormalizedMoveVelocity;
			
			_moveVelocityToZeroSequence.Append(DOTween.To(() => speedPercent,
														  value => {
															speedPercent = value;
															CurrentNormalizedMoveVelocity = startNormalizedMoveVelocity * speedPercent;
															MoveVelocity = startInertialSpeed * speedPercent;
															CurrentMoveVelocityMagnitude = MoveVelocity.magnitude;
														  }, 0f,
														  GetFullTimeMoveStop(CurrentNormalizedMoveVelocity))
												  .SetEase(Ease.InOutQuart)
												  .OnComplete(() => {
													  CurrentMoveVelocityDirection = Vector3.zero;
												  }));

			_moveVelocityToZeroSequence.Play();
		}

		/// <summary>
		/// Called on a pinch-to-NoTouch transition, with _lastPinchTime just set to Time.time, so
		/// the check below always zeroes MoveVelocity on that path.
		/// </summary>
		private void PinchMovementEnded() {
			if (_lastPinchTime + BlockInertialVelocitySinceLastPinchForTime >= Time.time) {
				MoveVelocity = Vector3.zero;
			}
			
			float zoomSpeedMagnitude = ZoomVelocity.magnitude;
			float maximumZoomSpeed = MaxPinchInertialVelocity;

			if (zoomSpeedMagnitude > maximumZoomSpeed) {
				ZoomVelocity = ZoomVelocity.normalized * maximumZoomSpeed;
			}

			_zoomingStopped = false;
			ZoomingStopped = true;

			// The cast truncates, so 3.9 is passed as 3.
			HandlePinchEnded((int) ZoomVelocity.magnitude);

			float zoomPercent = 1f;
			// At most 1 after the clamp: a speed of 5 against a max of 10 gives 0.5, which maps to
			// 0.45 s in the zoom table.
			float currentNormalizedZoomSpeedMagnitude = ZoomVelocity.magnitude / maximumZoomSpeed;

			_zoomVelocityToZeroSequence = DOTween.Sequence();
			_zoomVelocityToZeroSequence.Pause();

			_zoomVelocityToZeroSequence.Append(DOTween.To(() => zoomPercent,
														  value => {
															zoomPercent = value;

															float inertialZoomSpeed = currentNormalizedZoomSpeedMagnitude * zoomPercent;

															// Uses the current ZoomVelocity direction at each
															// step; once it reaches zero it stays zero. On
															// completion IsZooming goes false.
															ZoomVelocity = ZoomVelocity.normalized * MaxPinchInertialVelocity * inertialZoomSpeed;
														  },
														  0f,
														  GetFullTimeZoomStop(currentNormalizedZoomSpeedMagnitude))
												  .SetEase(Ease.InOutCirc)
												  .OnComplete(() => IsZooming = false));

			_zoomVelocityToZeroSequence.Play();
		}

		protected virtual void HandlePinchEnded(int magnitude) {
		}

		#endregion
		#region Full Stop Calculations

		/// <summary>
		/// Speeds past the last threshold, such as 1.4, fall through to the last row's 1.3 s.
		/// </summary>
		private float GetFullTimeMoveStop(float normalizedSpeed) {
			for (int i1 = 0, i2 = _moveFrictionSettings.Length; i1 < i2; i1++) {
				FrictionSetting setting = _moveFrictionSettings[i1];

				if (setting.UseForSpeedUpToNormalized >= normalizedSpeed) {
					return setting.TimeTillFullStop;
				}
			}

			return _moveFrictionSettings.Last().TimeTillFullStop;
		}

		private float GetFullTimeZoomStop(float normalizedSpeed) {
			for (int i1 = 0, i2 = _zoomFrictionSettings.Length; i1 < i2; i1++) {
				FrictionSetting setting = _zoomFrictionSettings[i1];

				if (setting.UseForSpeedUpToNormalized >= normalizedSpeed) {
					return setting.TimeTillFullStop;
				}
			}

			return _zoomFrictionSettings.Last().TimeTillFullStop;
		}

		#endregion
		#region Control State

		/// <summary>
		/// Zero touches or more than two both count as NoTouch; end-of-gesture handlers run only on
		/// the frame the state changes.
		/// </summary>
		public void UpdateControlState() {
			int count = UnityEngine.Input.touchCount;

			#region No touches

			if (count == 0 || count > 2) {
				_stationaryTimer = 0f;
				_changeDirectionTimer = 0f;
				_changeDirectionUpdates = 0;

				PrevState = CurrentState;
				CurrentState = ControlState.NoTouch;

				if (PrevState == ControlState.Dragging) {
					DragMovementEnded();
					// Cleared after DragMovementEnded has used it.
					_lastPinchTime = float.MinValue;
				}
				else if (PrevState == ControlState.Pinching) {
					_lastPinchTime = Time.time;
					PinchMovementEnded();
				}

				return;
			}

			#endregion
			#region Touches

			// Kill(false) stops without completing, so OnComplete callbacks such as clearing
			// IsZooming do not run.
			if (_moveVelocityToZeroSequence != null && _moveVelocityToZeroSequence.IsPlaying()) {
				_moveVelocityToZeroSequence.Kill(false);
			}

			_moveVelocityToZeroSequence = null;

			if (_zoomVelocityToZeroSequence != null && _zoomVelocityToZeroSequence.IsPlaying()) {
				_zoomVelocityToZeroSequence.Kill(false);
			}

			_zoomVelocityToZeroSequence = null;

			// Dragging
			if (count == 1) {
				MovingStopped = false;

				// A gesture that starts over UI returns early and leaves CurrentState as NoTouch.
				if (CurrentState == ControlState.NoTouch) {
					if (QUATELORSystem.IsOverUIExceptBackground) {
						return;
					}

					_onInputBeganSent = false;
				}

				// Depends on the drag vector that InputHelper.GetInfo accumulates, so OnInputBegan
				// waits until the finger has travelled past the threshold.
				if (InputHelper.DragThresholdCrossed() && !_onInputBeganSent) {
					ResetMoveVelocity();
					_stationaryTimer = 0f;
					OnInputBegan.NullCheckInvoke();
					_onInputBeganSent = true;
				}

				PrevState = CurrentState;
				CurrentState = ControlState.Dragging;

				// Pinch to drag records the time, so lifting within 0.7 s drops drag inertia.
				if (PrevState == ControlState.Pinching) {
					_lastPinchTime = Time.time;
				}
			}
			else if (count == 2) {
				IsZooming = true;

				ZoomingStopped = false;

				_changeDirectionTimer = 0f;
				_changeDirectionUpdates = 0;

				// Cleared on every two-finger frame; UpdateZoom, which runs later in UpdateCamera,
				// can set it again.
				ZoomVelocity = Vector3.zero;

				// The UI check and the reset also run when going from drag to pinch, so
				// OnInputBegan fires again when a second finger lands.
				if (CurrentState == ControlState.NoTouch || CurrentState == ControlState.Dragging) {
					if (QUATELORSystem.IsOverUIExceptBackground) {
						return;
					}

					_onInputBeganSent = false;
				}

				if (!_onInputBeganSent) {
					ResetMoveVelocity();
					ResetZoomVelocity();
					_stationaryTimer = 0f;
					OnInputBegan.NullCheckInvoke();
					_onInputBeganSent = true;
				}

				PrevState = CurrentState;
				CurrentState = ControlState.Pinching;
			}

			#endregion
		}

		#endregion

		#endregion
		#endregion
	}
}
