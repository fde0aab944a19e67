/*
 * Shows one tooltip container next to a target object and hides it again on a press, release or
 * drag. Show checks the params, then either toggles off a tooltip already shown for the same
 * target or displays the new content and caches its params. The cached params then steer input
 * handling and LateUpdate. The input handlers and the private Hide only set _shouldHide while a
 * tooltip is shown, and LateUpdate performs that hide after the frame's Update calls. The UICamera
 * handlers are attached in OnEnable and removed in OnDisable.
 */
using QUATELOR.Widgets;
using UI.NScreens.ShipyardScreen.Tooltips;
using UnityEngine;

namespace UI.NStandalones
{
    public class TooltipContainerStandaloneWidget : BaseStandaloneWidget
    {
        public const string PrefabPathContentBuff = "QUATELORStandaloneWidgets/TooltipBuffContent";

        static TooltipContainerStandaloneWidget()
        {
            Name = "TooltipContainerStandaloneWidget";
        }

        [SerializeField]
        private TooltipContainer _tooltip;
        /// <summary>
        /// True from a successful Show until a hide is carried out; while false, the input handlers
        /// ignore presses and drags.
        /// </summary>
        private bool _isShown;
        private bool _shouldHide;
        /// <summary>
        /// _shouldHide only becomes true while _isShown is true, and Show sets both _isShown and
        /// this field, so LateUpdate and OnInput find it non-null when they read it.
        /// </summary>
        private TooltipContainerParams _cachedParams;
        
        
        public override void Show(StandaloneWidgetParams widgetParams)
        {
            var tooltipParams = widgetParams as TooltipContainerParams;

            if (tooltipParams == null)
            {
                // A wrong params type is reported silently and ignored, so any tooltip already
                // shown stays as it is.
                Core.ErrorHandling.GameError.Silent(Core.ErrorHandling.GameErrorType.ArgNull, "Error! Wrong params provided for Tooltip Container Standalone Widget!");
                return;
            }
            
            // A second show for the same target while visible toggles the tooltip off and discards
            // the newly built content.
            if(_isShown && _cachedParams != null && _cachedParams.Target == tooltipParams.Target)
            {
                // While shown, this call only sets _shouldHide, so the container closes in this
                // frame's LateUpdate.
                Hide(false);
                tooltipParams.Content.transform.parent = transform;
                Destroy(tooltipParams.Content);
                return;
            }

            _isShown = true;
            // Clearing the flag keeps a hide requested earlier in this frame from closing the new
            // tooltip in LateUpdate.
            _shouldHide = false;
            _tooltip.Show(tooltipParams.Content, tooltipParams.Target, tooltipParams.TooltipPosition, tooltipParams.BackgroundFlip, tooltipParams.IgnoreChildrenBounds);
            _cachedParams = tooltipParams;
        }

        public override void Hide()
        {
            // The public hide is forced, so the container closes at once without waiting for
            // LateUpdate.
            Hide(false, true);
        }

        /// <summary>
        /// Non-forced, non-instant hides only mark the flag; the actual hide happens in LateUpdate,
        /// after this frame's input is handled.
        /// </summary>
        private void Hide(bool instantly, bool forced = false)
        {
            // The instant and forced branches do the same thing; after either one, _isShown is
            // false, so the method returns before setting the flag.
            if (instantly)
            {
                _tooltip.Hide();
                _isShown = false;
            }

            if(forced)
            {
                _tooltip.Hide();
                _isShown = false;
            }

            if (!_isShown)
                return;

            _shouldHide = true;
        }

        // from UICamera: Indicates that the mouse has been subjected to drag threshold restrictions, and dragging has begun.
        private void OnUICameraDragStart(GameObject go)
        {
            if (!_isShown)
                return;

            _shouldHide = true;
        }

        private void OnUICameraPress(GameObject go, bool state)
        {
            // NGUI passes true when the press goes down and false when it is released.
            OnInput(state);
        }

        private void OnInput(bool state)
        {
            if(!_isShown)
                return;
            
            // HideOnPress true hides on press down; false hides on release.
            if(state != _cachedParams.HideOnPress)
                return;
            
            _shouldHide = true;
        }

        private void LateUpdate()
        {
            if (!_shouldHide)
                return;

            // With DoNotAutoHide the container stays visible, but it is still treated as no longer
            // shown.
            if(!_cachedParams.DoNotAutoHide)
                _tooltip.Hide();
            
            _isShown = false;
            _shouldHide = false;
        }

        /// <summary>
        /// UICamera's events are static, and pairing the add here with the remove in OnDisable
        /// stops a disabled widget from reacting and avoids double subscriptions.
        /// </summary>
        private void OnEnable()
        {
            UICamera.onPress += OnUICameraPress;
            UICamera.onDragStart += OnUICameraDragStart;
        }

        private void OnDisable()
        {
            UICamera.onPress -= OnUICameraPress;
            UICamera.onDragStart -= OnUICameraDragStart;
        }
    }

    public class TooltipContainerParams : StandaloneWidgetParams
    {
        public GameObject Content;
        public GameObject Target;
        public TooltipContainer.TooltipPosition TooltipPosition;
        public bool DoNotAutoHide;
        public UIBasicSprite.Flip BackgroundFlip;
        public bool HideOnPress;
        public bool IgnoreChildrenBounds;

        /// <summary>
        /// Every field keeps its default here: null objects, false flags and the default enum
        /// values.
        /// </summary>
        public TooltipContainerParams() : base(true)
        {
        }

        /// <summary>
        /// IgnoreChildrenBounds is not set by this constructor, so it stays false unless the caller
        /// assigns it.
        /// </summary>
        public TooltipContainerParams(GameObject content, GameObject target, TooltipContainer.TooltipPosition tooltipPosition,
            bool doNotAutoHide = false, UIBasicSprite.Flip backgroundFlip = UIBasicSprite.Flip.Nothing, bool hideOnPress = false) : base(true)
        {
            DoNotAutoHide = doNotAutoHide;
            Content = content;
            Target = target;
            TooltipPosition = tooltipPosition;
            BackgroundFlip = backgroundFlip;
            HideOnPress = hideOnPress;
        }
    }
}
