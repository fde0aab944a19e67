/*
 * Scales a child transform to PressedScale while a UIEventTrigger on the same object reports a
 * press, and back to its resting scale on click or drag-out. Awake builds the three EventDelegates
 * once. OnEnable adds each one to the trigger only if it is missing and OnDisable removes them, so
 * re-enabling never registers duplicates. Both directions tween over ScaleTime, or snap when
 * ScaleTime is exactly zero.
 */
using DG.Tweening;
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
    [RequireComponent(typeof (UIEventTrigger))]
    public class NButonContentScale : MonoBehaviour
    {
        [Header("Scale Content On Interaction")][SerializeField] 
        public Transform ScalableContent;

        [SerializeField] 
        public Vector3 PressedScale = Vector3.one;

        [SerializeField] 
        public float ScaleTime;

        /// <summary>
        /// When true, press and click are ignored, but drag-out still restores a content that was
        /// already pressed.
        /// </summary>
        public bool IngoreInput;

        private UIEventTrigger _buttonEventTrigger;

        private Tween _scalableContentTween;

        private Vector3 _cachedScale;

        /// <summary>
        /// Pairs press with release so the scale is applied and restored at most once per press.
        /// </summary>
        private bool _pressed = false;

        private EventDelegate _onPressDelegate;

        private EventDelegate _onClickDelegate;

        private EventDelegate _onDragOutDelegate;

        private void Awake()
        {
            if (!ScalableContent)
            {
                return;
            }

            _buttonEventTrigger = GetComponent<UIEventTrigger>();
            _onPressDelegate = new EventDelegate(OnPressHandler);
            _onClickDelegate = new EventDelegate(OnClickHandler);
            _onDragOutDelegate = new EventDelegate(OnDragOutHandler);
            // The resting scale is captured before any press, and every release returns to it.
            _cachedScale = ScalableContent.transform.localScale;
        }

        private void OnEnable()
        {
            if (!_buttonEventTrigger.onPress.Contains(_onPressDelegate))
            {
                _buttonEventTrigger.onPress.Add(_onPressDelegate);
            }

            if (!_buttonEventTrigger.onClick.Contains(_onClickDelegate))
            {
                _buttonEventTrigger.onClick.Add(_onClickDelegate);
            }

            if (!_buttonEventTrigger.onDragOut.Contains(_onDragOutDelegate))
            {
                _buttonEventTrigger.onDragOut.Add(_onDragOutDelegate);
            }
        }

        private void OnDisable()
        {
            if (_buttonEventTrigger.onPress.Contains(_onPressDelegate))
            {
                _buttonEventTrigger.onPress.Remove(_onPressDelegate);
            }

            if (_buttonEventTrigger.onClick.Contains(_onClickDelegate))
            {
                _buttonEventTrigger.onClick.Remove(_onClickDelegate);
            }

            if (_buttonEventTrigger.onDragOut.Contains(_onDragOutDelegate))
            {
                _buttonEventTrigger.onDragOut.Remove(_onDragOutDelegate);
            }
        }

        private void OnClickHandler()
        {
            if (IngoreInput)
                return;

            OnReleaseHandler();
        }

        private void OnDragOutHandler()
        {
            OnReleaseHandler();
        }

        private void OnPressHandler()
        {
            if (IngoreInput)
                return;

            if (!ScalableContent || _pressed)
            {
                return;
            }

            _pressed = true;

            // The comparison is exact, so any nonzero value, however small, tweens. Unlike
            // NBaseButton, the press is also animated here.
            if (ScaleTime == 0)
            {
                ScalableContent.transform.localScale = PressedScale;
            }
            else
            {
                // Kills an unfinished tween in either direction before starting a new one, so only
                // one tween writes the scale.
                _scalableContentTween?.Kill();
                _scalableContentTween = ScalableContent.transform.DOScale(PressedScale, ScaleTime)
                    .SetAutoKill();
            }
        }

        private void OnReleaseHandler()
        {
            if (!ScalableContent || !_pressed)
            {
                return;
            }

            _pressed = false;

            if (ScaleTime == 0)
            {
                ScalableContent.transform.localScale = _cachedScale;
            }
            else
            {
                _scalableContentTween?.Kill();
                _scalableContentTween = ScalableContent.transform.DOScale(_cachedScale, ScaleTime)
                    .SetAutoKill();
            }
        }
    }
}
