/*
 * Turns one NGUI drag into at most one swipe event along a chosen axis. OnDragStart records the
 * touch position and arms the gesture. Each OnDrag measures the offset from that start and disarms
 * the gesture if the cross-axis drift passes the allowed deviation. Otherwise it raises Swipe once
 * the along-axis offset passes the swipe distance, passing true for a positive direction.
 */
using System;
using UnityEngine;

namespace UI.NWidgets.NMisc
{
    public class SwipeGesture : MonoBehaviour
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event Action<bool> Swipe = positive => { };
        public enum SwipeDirection
        {
            Horizontal,
            Vertical,
        }
        
        [SerializeField]
        private SwipeDirection _swipeDirection;
        [SerializeField]
        private float _swipeDistance = 100;
        [SerializeField]
        private float _maxDeviation = 100;
        private Vector2 _dragStartPos;
        private bool _canSwipe;

        private void OnDragStart()
        {
            _dragStartPos = UICamera.currentTouch.pos;
            _canSwipe = true;
        }

        private void OnDrag(Vector2 delta)
        {
            if (!_canSwipe)
            {
                return;
            }

            Vector2 dragVector = UICamera.currentTouch.pos - _dragStartPos;
            var swipeOffset = 0f;
            var deviation = 0f;
            
            if (_swipeDirection == SwipeDirection.Horizontal)
            {
                swipeOffset = dragVector.x;
                deviation = dragVector.y;
            }
            else if(_swipeDirection == SwipeDirection.Vertical)
            {
                swipeOffset = dragVector.y;
                deviation = dragVector.x;
            }

            if (Mathf.Abs(deviation) > _maxDeviation)
            {
                _canSwipe = false;
                return;
            }
            
            if (Mathf.Abs(swipeOffset) > _swipeDistance)
            {
                Swipe(swipeOffset > 0);
                // Clears the click notification so that releasing after a swipe is not also
                // treated as a click.
                UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
                _canSwipe = false;
            }
        }
    }
}
