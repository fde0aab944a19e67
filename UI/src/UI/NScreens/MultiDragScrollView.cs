/*
 * Routes one touch gesture to either a vertical or a horizontal scroll view. Every drag starts on
 * the vertical view, and each drag delta is added to a running total. If the vertical part of that
 * total stays within its threshold and the horizontal part passes its own threshold, the vertical
 * view is put back where it was at press time and is released. The horizontal view then takes over
 * for the rest of the gesture. Setup must run before any input arrives, because every handler uses
 * both views, and each press or release resets the gesture state.
 */
using Client.Wrappers.Tutorial;
using QUATELOR.Widgets;
using UnityEngine;

namespace UI.NScreens
{
    public class MultiDragScrollView : UIDragScrollView
    {
        private NScrollView _verticalScrollView;
        private NScrollView _horizontalScrollView;
        private float _verticalThreshold;
        private float _horizontalThreshold;

        private bool _pressed;
        /// <summary>
        /// Once set, the gesture stays vertical until the next press or release, even if the
        /// horizontal distance later grows past its threshold.
        /// </summary>
        private bool _verticalThresholdReached;
        private bool _horizontalDragActive;

        private Vector2 _currentDragDistance;
        /// <summary>
        /// Local position of the vertical view when the press began; SwitchToHorizontalDrag uses it
        /// to undo the vertical movement made before the switch.
        /// </summary>
        private Vector3 _verticalDragStartPos;

        public void Setup(NScrollView verticalScrollView, NScrollView horizontalScrollView, float verticalThreshold, float horizontalThreshold)
        {
            _verticalScrollView = verticalScrollView;
            _horizontalScrollView = horizontalScrollView;
            _verticalThreshold = verticalThreshold;
            _horizontalThreshold = horizontalThreshold;
        }

        private void OnPress(bool pressed)
        {
            if (TutorialHelper.IsInTutorialMode)
            {
                return;
            }

            _pressed = pressed;

            if (enabled && NGUITools.GetActive(gameObject))
            {
                // A release that ends a switched gesture goes to the horizontal view, because the
                // vertical view was already released during the switch.
                if (_horizontalDragActive)
                {
                    _horizontalScrollView.Press(pressed);
                }
                else
                {
                    if (pressed)
                    {
                        _verticalDragStartPos = _verticalScrollView.transform.localPosition;
                    }

                    _verticalScrollView.Press(pressed);
                }
            }

            // This reset runs on both press and release, so every gesture begins in vertical mode
            // with zero accumulated distance.
            _horizontalDragActive = false;
            _verticalThresholdReached = false;
            _currentDragDistance = Vector2.zero;
        }

        private void OnDrag(Vector2 delta)
        {
            if (TutorialHelper.IsInTutorialMode || !NGUITools.GetActive(this))
            {
                return;
            }

            IsDragging = true;
            _currentDragDistance += delta;

            if (!_horizontalDragActive)
            {
                _verticalScrollView.Drag();
                CheckHorizontalDrag();
            }
            else
            {
                _horizontalScrollView.Drag();
            }
        }

        private void CheckHorizontalDrag()
        {
            // Example with vertical threshold 20 and horizontal threshold 30: a total of (35, 10)
            // switches to horizontal, while (5, 25) locks the gesture to vertical and no later x
            // distance can switch it.
            if (Mathf.Abs(_currentDragDistance.y) > _verticalThreshold)
            {
                _verticalThresholdReached = true;
            }

            if (_verticalThresholdReached)
            {
                return;
            }

            if (Mathf.Abs(_currentDragDistance.x) > _horizontalThreshold)
            {
                SwitchToHorizontalDrag();
            }
        }

        private void SwitchToHorizontalDrag()
        {
            // Offset the vertical view has moved since the press; dragging by its negative with
            // the drag effect set to None moves the view back, and the original effect is restored
            // afterwards.
            Vector3 dragVector = _verticalScrollView.transform.localPosition - _verticalDragStartPos;
            UIScrollView.DragEffect originalDragEffect = _verticalScrollView.dragEffect;
            _verticalScrollView.dragEffect = UIScrollView.DragEffect.None;
            _verticalScrollView.Drag(-dragVector);
            _verticalScrollView.dragEffect = originalDragEffect;

            _verticalScrollView.Press(false);
            _horizontalDragActive = true;
            _horizontalScrollView.Press(true);
            // The horizontal view gets the whole accumulated distance at once, so it catches up
            // with the movement made before the switch.
            _horizontalScrollView.Drag(_currentDragDistance);
        }

        private void OnScroll(float delta)
        {
            if (TutorialHelper.IsInTutorialMode)
            {
                return;
            }

            // Scroll-wheel input always goes to the vertical view, even during a horizontal
            // gesture.
            if (NGUITools.GetActive(this))
            {
                _verticalScrollView.Scroll(delta);
            }
        }

        private void OnDragAreaEnd()
        {
            IsDragging = false;
        }

        private void OnDisable()
        {
            if (!_pressed)
            {
                return;
            }

            // Only while a press is held: a view is released here only if none of its children has
            // a UIWrapContent.
            if (_verticalScrollView.GetComponentInChildren<UIWrapContent>() == null)
            {
                _verticalScrollView.Press(false);
            }

            if (_horizontalScrollView.GetComponentInChildren<UIWrapContent>() == null)
            {
                _horizontalScrollView.Press(false);
            }
        }
    }
}
