/*
 * Moves this object over time from a start pose to a target object's pose, shaped by an animation
 * curve, and blends the child camera's field of view toward the target's spring arm value.
 * SetRoute records the starting state and the target, then sets the moving flag. Update advances
 * the blend each frame until the elapsed time passes the duration. When _refreshOnUpdate is set
 * and a spring arm is known, Update only copies that arm's field of view and skips all movement.
 */
using System;
using QUATELOR;
using UnityEngine;

namespace Core.Utilities.Other
{
    public class MovingCameraComponent : MonoBehaviour
    {
        [SerializeField] private Vector3 _startPosition;
        [SerializeField] private Vector3 _startRotation = new Vector3(0, 0, 0);
        [SerializeField] private AnimationCurve curve;
        [SerializeField] private bool _refreshOnUpdate;

        private Vector3 _lastCameraPosition;
        private Vector3 _lastCameraRotation;

        private UnityEngine.GameObject _finalComponent;
        private bool _isMoving;
        private float _time;
        private float _elapsed;
        private bool _startFromStartPosition;


        private float _lastFieldOfView = 20f;

        private Camera _camera;

        /// <summary>
        /// The camera is looked up once among children, including inactive ones, and reused after
        /// that.
        /// </summary>
        private Camera Camera => _camera ?? (_camera = GetComponentInChildren<Camera>(true));

        private SpringArmCameraComponent _springArmCameraComponent;
        public event Action StartMoving = () => { };


        public void Update()
        {
            if (_refreshOnUpdate && _springArmCameraComponent != null)
            {
                Camera.fieldOfView = _springArmCameraComponent.FieldOfView;
                return;
            }

            if (!_isMoving)
            {
                return;
            }

            // Normalized progress: with _time 2 and _elapsed 0.5, t is 0.25. Elapsed time is added
            // only after this frame is applied, so the first frame uses t = 0.
            var t = Mathf.Clamp01(_elapsed / _time);

            gameObject.transform.position = Vector3.Lerp(_startFromStartPosition ? _startPosition : 
                    _lastCameraPosition, _finalComponent.transform.position,
                curve.Evaluate(t));
            
            gameObject.transform.rotation = Quaternion.Lerp(
                _startFromStartPosition ? Quaternion.Euler(_startRotation) : Quaternion.Euler(_lastCameraRotation), _finalComponent.transform.rotation,
                curve.Evaluate(t));

            if (_springArmCameraComponent != null)
            {
                // Linear blend from the field of view captured in SetRoute, ignoring the curve:
                // from 20 toward 60 at t 0.25 gives 30. The result is floored at 0.1.
                var value = _lastFieldOfView * (1 - t) + t * _springArmCameraComponent.FieldOfView;
                Camera.fieldOfView = value > 0.1f ? value : 0.1f;
            }

            // The move stops on the first frame after elapsed time passes the duration, and that
            // frame has already applied t = 1, so the final pose is exactly the target's.
            if (_elapsed > _time)
            {
                _isMoving = false;
                return;
            }

            _elapsed += Time.deltaTime;
        }

        public void SetRoute(UnityEngine.GameObject finalPointComponent, float time, bool startFromFirstCameraPoint, bool animate = false)
        {
            // The target must have a parent. When that parent has no SpringArmCameraComponent, the
            // field of view is left unchanged during the move.
            _springArmCameraComponent =
                finalPointComponent.transform.parent.GetComponent<SpringArmCameraComponent>();


            _lastFieldOfView = Camera.fieldOfView;
            _finalComponent = finalPointComponent;
            _time = time;
            _elapsed = 0;
            _isMoving = true;
            _startFromStartPosition = startFromFirstCameraPoint;

            // The current pose is saved only when the move starts from it; otherwise the
            // serialized start pose is used.
            if (!_startFromStartPosition)
            {
                _lastCameraPosition = gameObject.transform.position;
                _lastCameraRotation = gameObject.transform.rotation.eulerAngles;
            }

            if (animate)
            {
                StartMoving();
            }
        }
    }
}
