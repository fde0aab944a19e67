/*
 * Moves a rover along a linked chain of waypoints each frame, steering toward the next one,
 * blending speed between waypoints and optionally pausing at stops. The current speed drives the
 * dirt particle emission, the drive animation speed and a child cubemap rotation.
 * NextRoverWaypoint must be set before Start for the path to begin; when the chain ends it becomes
 * null and movement stops.
 */
using System;
using Core;
using DG.Tweening;
using Game.Common.Visual;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using Server;
using UI.Helpers;
using UnityEngine;

namespace Game.LocalMode.Visual.Rover
{
    public class RoverController : MonoBehaviour
    {
        public RoverWaypoint NextRoverWaypoint;
        private RoverWaypoint _prevRoverWaypoint;
        /// <summary>
        /// Speed blending state: _prevSpeed is the target of the previous segment and _nextSpeed
        /// that of the current one; _prevSpeed starts at zero, so the first segment accelerates
        /// from rest.
        /// </summary>
        public float _currentSpeed;
        public float _prevSpeed;
        public float _nextSpeed;
        public float Speed;
        /// <summary>
        /// The rover counts as arrived once it is within this distance of the waypoint.
        /// </summary>
        public float SwitchWaypointDistance = 4f;
        /// <summary>
        /// Seconds since the current segment began; drives acceleration.
        /// </summary>
        public float _lastSwitchTime;
        public float RotationSpeed = 360;
        public float DirtParticleRate = 2;
        public float ParticleMinSpeed = 0.4f;
        public float timeScale = 1;
        public float CubemapRotationSpeed = 180;
        public Animator[] _animator;

        /// <summary>
        /// Length of the current segment, used to turn the remaining distance into progress.
        /// </summary>
        private float _distanceBtwWaypoints;
        private Transform _myTransform;
        /// <summary>
        /// Seconds left to wait at a stop; zero means not waiting.
        /// </summary>
        private float _waitCooldown;
        private ParticleSystem _particleSystem;

        [HideInInspector] public CubemapRotation _cubemapRotation;

        void Start()
        {
            _particleSystem = transform.GetComponentInChildren<ParticleSystem>();
            _cubemapRotation = transform.GetComponentInChildren<CubemapRotation>();
            _myTransform = transform;
            _waitCooldown = 0;
            if (NextRoverWaypoint != null)
            {
                // The first segment is measured from the rover's own position instead of from a
                // previous waypoint.
                _nextSpeed = Speed * NextRoverWaypoint.SpeedMultiplier;
                _distanceBtwWaypoints = Vector3.Distance(_myTransform.position, NextRoverWaypoint.transform.position);
            }

            // Only the first animator is used.
            _animator[0].Play("RoverDrive");
        }

        void Update()
        {
            // Writes the global time scale every frame, so this field affects the whole game, not
            // just the rover.
            Time.timeScale = timeScale;

            // Emission scales with speed relative to Speed, e.g. DirtParticleRate 2 at half speed
            // gives 1, and drops to zero below ParticleMinSpeed.
            _particleSystem.SetEmissionRate(DirtParticleRate * (_currentSpeed / Speed));
            if (_currentSpeed < ParticleMinSpeed)
                _particleSystem.SetEmissionRate(0);


            if (NextRoverWaypoint != null)
            {
                _animator[0].speed = (_currentSpeed / Speed) * 0.5f;

                // While waiting, the rover stays in place and only counts down; the frame after
                // the countdown drops below zero advances to the next waypoint and resumes
                // driving.
                if (_waitCooldown > 0)
                {
                    _waitCooldown -= Time.deltaTime;
                    return;
                }

                if (_waitCooldown < 0)
                {
                    _waitCooldown = 0;
                    NextWaypoint();
                    if (NextRoverWaypoint == null)
                        return;
                    _animator[0].Play("RoverDrive");
                }

                _lastSwitchTime += Time.deltaTime;
                float distance = Vector3.Distance(_myTransform.position, NextRoverWaypoint.transform.position);
                Vector3 distVect;
                // Progress along the segment: 0 at its start, 1 at the waypoint; e.g. 5 left of 20
                // gives 0.75.
                float lerp_r = Mathf.Abs(1 - distance / _distanceBtwWaypoints);
                // Speeding up follows time scaled by the waypoint's Acceleration (Acceleration 0.5
                // reaches full speed after 2 s); slowing down follows progress, so the rover
                // reaches its lower speed as it arrives.
                if (_nextSpeed > _prevSpeed)
                    _currentSpeed = Mathf.Lerp(_prevSpeed, _nextSpeed,
                        Mathf.Clamp01(_lastSwitchTime * NextRoverWaypoint.Acceleration));
                else
                    _currentSpeed = Mathf.Lerp(_prevSpeed, _nextSpeed, Mathf.Clamp01(lerp_r));
                if (!NextRoverWaypoint.Backward)
                {
                    distVect = (NextRoverWaypoint.transform.position - _myTransform.position).normalized;
                    // Turning strength grows with progress, so steering is gentle early in a
                    // segment.
                    _myTransform.rotation = Quaternion.Slerp(_myTransform.rotation,
                        Quaternion.LookRotation(distVect, Vector3.up),
                        lerp_r * NextRoverWaypoint.RotationSpeedMultiplier * RotationSpeed * Time.deltaTime);
                    _myTransform.Translate(Vector3.forward * _currentSpeed * Time.deltaTime);
                }
                else
                {
                    // For backward waypoints the rover faces away from the target and reverses
                    // toward it.
                    distVect = (NextRoverWaypoint.transform.position - _myTransform.position).normalized * (-1);
                    _myTransform.rotation = Quaternion.Slerp(_myTransform.rotation,
                        Quaternion.LookRotation(distVect, Vector3.up),
                        lerp_r * NextRoverWaypoint.RotationSpeedMultiplier * RotationSpeed * Time.deltaTime);
                    _myTransform.Translate(-Vector3.forward * _currentSpeed * Time.deltaTime);
                }

                // Called every frame inside the radius, hence the zero-cooldown check before a
                // wait starts.
                if (distance <= SwitchWaypointDistance)
                    CheckStopForSeconds();

                _cubemapRotation.Speed = CubemapRotationSpeed * (_currentSpeed * 0.5f) / (Speed);
            }
        }

        /// <summary>
        /// A stop waypoint starts a wait and the idle animation only when no wait is running;
        /// otherwise the rover advances at once.
        /// </summary>
        private void CheckStopForSeconds()
        {
            if (NextRoverWaypoint.StopForSeconds > 0)
            {
                if (Math.Abs(_waitCooldown) < Mathf.Epsilon)
                {
                    _waitCooldown = NextRoverWaypoint.StopForSeconds;
                    _animator[0].Play("RoverIdle");
                }
            }
            else
            {
                NextWaypoint();
            }
        }

        /// <summary>
        /// Shifts to the next linked waypoint and re-measures the segment; a target with a stop
        /// gets zero speed, so the rover slows into it. At the end of the chain the target is
        /// cleared, which stops movement in Update.
        /// </summary>
        void NextWaypoint()
        {
            if (NextRoverWaypoint.NextWaypoint != null)
            {
                _prevRoverWaypoint = NextRoverWaypoint;
                NextRoverWaypoint = NextRoverWaypoint.NextWaypoint;
                _distanceBtwWaypoints =
                    Vector3.Distance(_prevRoverWaypoint.transform.position, NextRoverWaypoint.transform.position);
                _prevSpeed = _nextSpeed;
                if (NextRoverWaypoint.StopForSeconds > 0)
                    _nextSpeed = 0;
                else
                    _nextSpeed = Speed * NextRoverWaypoint.SpeedMultiplier;
                _lastSwitchTime = 0;
            }
            else
            {
                uLogger.Log("No next waypoint. Path ended at " + NextRoverWaypoint.gameObject.name);
                _nextSpeed = 0;
                NextRoverWaypoint = null;
            }
        }
    }
}
