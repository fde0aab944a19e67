/*
 * Tracks one touch point's current and previous position, in screen and world space, plus its
 * phase, so callers can read how far it moved since the last update. Each setter moves the stored
 * current value into the previous slot before storing the new one. On the first set there is no
 * current value yet, so previous becomes the new value and the first delta is zero. The delta
 * methods return zero until a current value has been set.
 */
using UnityEngine;

namespace Game.Common.Input
{
    public struct AdvancedTouch
    {
        private Vector3 _prevTouchScreen;
        private Vector3? _currentTouchScreen;

        private TouchPhase _touchPhase;

        public Vector3 PrevTouchScreen
        {
            get { return _prevTouchScreen; }
        }

        public Vector3 CurrTouchScreen
        {
            // Reading this before the first set throws, because the nullable has no value yet.
            get { return _currentTouchScreen.Value; }
            set
            {
                _prevTouchScreen = _currentTouchScreen ?? value;
                _currentTouchScreen = value;
            }
        }

        public TouchPhase TouchPhase
        {
            get { return _touchPhase; }
            set { _touchPhase = value; }
        }

        private Vector3 _prevTouchWorld;
        private Vector3? _currTouchWorld;
        
        public Vector3 PrevTouchWorld
        {
            get { return _prevTouchWorld; }
        }
         
        public Vector3 CurrTouchWorld
        {
            get { return _currTouchWorld.Value; }
            set
            {
                _prevTouchWorld = _currTouchWorld ?? value;
                _currTouchWorld = value;
            }
        }
        
        public Vector3 DeltaWorld()
        {
            if (_currTouchWorld != null)
                return (Vector3)_currTouchWorld - _prevTouchWorld;

            // Vector4.zero converts implicitly to a zero Vector3.
            return Vector4.zero;
        }
        
        public float DeltaWorldMagnitude()
        {
            if (_currTouchWorld != null)
                return ((Vector3)_currTouchWorld - _prevTouchWorld).magnitude;

            return 0;
        }
        
        public Vector3 DeltaScreen()
        {
            if (_currentTouchScreen != null)
                return (Vector3)_currentTouchScreen - _prevTouchScreen;

            return Vector3.zero;
        }
    }
}
