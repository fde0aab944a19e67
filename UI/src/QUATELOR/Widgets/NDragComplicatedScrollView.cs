using UnityEngine;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// Drag handler for content inside a vertical scroll view that itself sits in a horizontal one (the messenger's
    /// tab pages): a drag that starts mostly sideways moves the horizontal scroll view, any other drags the current
    /// vertical one. The choice is made once per press.
    /// </summary>
    public class NDragComplicatedScrollView : MonoBehaviour
    {
        public UIScrollView HorizontalScrollView;
        public UIScrollView CurrentVerticalScrollView;

        private UIScrollView _dragged;
        private bool _pressed;

        protected virtual void OnPress(bool pressed)
        {
            _pressed = pressed;
            if (pressed)
            {
                _dragged = null;
                return;
            }

            if (_dragged != null)
            {
                _dragged.Press(false);
                _dragged = null;
            }
        }

        protected virtual void OnDrag(Vector2 delta)
        {
            if (!_pressed || !enabled)
            {
                return;
            }

            if (_dragged == null)
            {
                var sideways = Mathf.Abs(delta.x) > Mathf.Abs(delta.y);
                _dragged = sideways && HorizontalScrollView != null ? HorizontalScrollView : CurrentVerticalScrollView;
                if (_dragged == null)
                {
                    return;
                }

                _dragged.Press(true);
            }

            _dragged.Drag();
        }

        protected virtual void OnDisable()
        {
            if (_dragged != null)
            {
                _dragged.Press(false);
                _dragged = null;
            }

            _pressed = false;
        }
    }
}
