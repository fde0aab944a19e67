/*
 * Animates a widget from its current size and position to those of a placeholder widget it is
 * anchored to. Setup and the override methods anchor all four sides of the widget to the
 * placeholder, or to an override that takes precedence until released. Checkpoint captures the
 * start and end state, and UpdateAnimation interpolates between them, publishing the size at each
 * step and a finish event at the end.
 */
using UnityEngine;

namespace QUATELOR.Widgets
{
    public class SizePositionAnimatedFollowWidgetComponent : MonoBehaviour
    {
        [SerializeField] protected UIWidget _widget;
        [SerializeField] protected UIPanel _panel;

        public EventTrigger<int, int> OnSizeChanged = new EventTrigger<int, int>();
        public EventTrigger OnAnimationFinished = new EventTrigger();
        
        public int OldWidth { get; protected set; }
        public int OldHeight { get; protected set; }
        public Vector3 OldLocalPosition { get; protected set; }
        
        public int NewWidth { get; protected set; }
        public int NewHeight { get; protected set; }
        public Vector3 NewLocalPosition { get; protected set; }

        public UIWidget Widget { get { return _widget; } }
        public UIWidget PlaceholderWidget { get { return _placeholderOverrideWidget ?? _placeholderWidget; } }
        
        protected UIWidget _placeholderWidget;
        protected UIWidget _placeholderOverrideWidget;

        public virtual void Setup(UIWidget placeholder)
        {
            _placeholderWidget = placeholder;
            var placeholderGo = placeholder != null ? placeholder.cachedGameObject : null;
            // Relative anchors 0 and 1 with zero offsets stretch the widget over the target. With
            // OnEnable updates, the anchor is applied on enable rather than every frame, which
            // leaves the animation free to set size and position.
            Widget.SetAnchor(placeholderGo, 0f, 0, 0f, 0, 1f, 0, 1f, 0);
            Widget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
        }

        public virtual void SetPlaceholderOverride(UIWidget placeholderOverride)
        {
            _placeholderOverrideWidget = placeholderOverride;
            // A null override falls back to the original placeholder.
            UIWidget widget = placeholderOverride != null ? placeholderOverride : _placeholderWidget;
            Widget.SetAnchor(widget.cachedGameObject, 0f, 0, 0f, 0, 1f, 0, 1f, 0);
            Widget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
        }

        public virtual void ReleasePlaceholderOverride()
        {
            _placeholderOverrideWidget = null;
            Widget.SetAnchor(_placeholderWidget.cachedGameObject, 0f, 0, 0f, 0, 1f, 0, 1f, 0);
            Widget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
        }
        
        public virtual void Checkpoint()
        {
            var placeholder = PlaceholderWidget;
            
            OldWidth = _widget.width;
            NewWidth = placeholder.width;

            OldHeight = _widget.height;
            NewHeight = placeholder.height;

            OldLocalPosition = _widget.cachedTransform.localPosition;
            // Converts the placeholder's world position into the widget's parent space so it
            // matches localPosition.
            NewLocalPosition = _widget.cachedTransform.parent.InverseTransformPoint(placeholder.cachedTransform.position);
        }

        public virtual void UpdateAnimation(float interpolation)
        {
            // Mathf.Lerp clamps interpolation to 0..1. Example: a width going from 100 to 200 at
            // 0.5 gives 150.
            int width = Mathf.RoundToInt(Mathf.Lerp(OldWidth, NewWidth, interpolation));
            int height = Mathf.RoundToInt(Mathf.Lerp(OldHeight, NewHeight, interpolation));

            _widget.SetDimensions(width, height);
            OnSizeChanged.Publish(width, height);
            
            _widget.cachedTransform.localPosition = Vector3.Lerp(OldLocalPosition, NewLocalPosition, interpolation);
            
            if (_panel != null)
            {
                _panel.UpdateAnchors();
            }

            // OnAnimationFinished is published on each call where interpolation is at least 1, not
            // just once.
            if (interpolation + float.Epsilon >= 1)
            {
                OnAnimationFinished.Publish();
            }
        }
    }
}
