/*
 * Shows coloured info text notifications. Show picks a colour state from the notification type,
 * sets the text, decides the display time and raises the animator's IsVisible flag. When the
 * animator reports the shown state, a countdown iterator starts and is stepped by hand in Update.
 * At its end, IsVisible is cleared. The hidden callback then marks the subsystem free and raises
 * the hidden event. Skipping, or an inherited TimesClicked above zero, runs the countdown to its
 * end in one go.
 */
namespace QUATELOR.Popups
{
    using Common.NAnimation.AnimationStateControllers;
    using System.Collections;
    using System.Collections.Generic;
    using Core.Utilities.Extensions;
    using UnityEngine;
    using VSM;
    using VSM.Scripts;
    using static VSM_InfoNotification;

    public class UIPopupSubSystemBasicNotifications : UISkippablePopupSubSystem<InfoPopupParams>, IAnimatorStateControllerShownListener, IAnimatorStateControllerHiddenListener
    {
        /// <summary>
        /// Display times in seconds, chosen by queue size when the params give no time.
        /// </summary>
        private const float MaxShowTime = 2f;
        private const float NormalShowTime = 0.75f;
        private const float MinShowTime = 0.30f;

        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private ViewStateControllerInfoNotification _vsmController;
        [SerializeField]
        private UILabel _infoText;
        [SerializeField]
        private float _anchorTopRelative;
        [SerializeField]
        private int _anchorTopAbsolute;
        [SerializeField]
        private float _anchorBotRelative;
        [SerializeField]
        private int _anchorBotAbsolute;

        public override bool IsFree { get; protected set; }
        public override float MaxTimeShown => 5f;
        public override UIPopupSystem.PopupNotificationType[] ApplicableNotificationTypes => new[]
        {
            UIPopupSystem.PopupNotificationType.InfoBlue,
            UIPopupSystem.PopupNotificationType.InfoGreen,
            UIPopupSystem.PopupNotificationType.InfoRed
        };

        private IEnumerator _showCoroutine;
        private int _timesClicked;

        /// <summary>
        /// Maps queue-size thresholds to display times. Show walks the entries in the listed order
        /// and keeps the last one whose key is below popupCount. For example, popupCount 1 or 3
        /// gives 2 s, 4 gives 0.75 s, and 7 gives 0.3 s.
        /// </summary>
        private readonly Dictionary<int, float> _timeToShowIfQCount = new Dictionary<int, float>
        {
            {
                -1, MaxShowTime
            },
            {
                3, NormalShowTime
            },
            {
                6, MinShowTime
            }
        };

        public override void Show(PopupParamsBase popupParams, int popupCount)
        {
            _timesClicked = 0;
            IsFree = false;
            base.Show(popupParams, popupCount);
            var managerName = Managers.InfoNotificationType.ToString();
            string state;
            switch (popupParams.NotificationType)
            {
                case UIPopupSystem.PopupNotificationType.InfoGreen:
                    state = InfoNotificationType.InfoNotificationType_Green.ToString();
                    break;
                case UIPopupSystem.PopupNotificationType.InfoBlue:
                    state = InfoNotificationType.InfoNotificationType_Blue.ToString();
                    break;
                case UIPopupSystem.PopupNotificationType.InfoRed:
                    state = InfoNotificationType.InfoNotificationType_Red.ToString();
                    break;
                // Unlisted notification types fall back to the blue state.
                default:
                    state = InfoNotificationType.InfoNotificationType_Blue.ToString();
                    break;
            }
            _vsmController.SwitchIntoState(managerName, state);
            _infoText.text = PopupParams.Text;

            // The chosen time is written back into the params. A non-positive Time is replaced by
            // a queue-based value, and a positive one is capped at MaxShowTime, so 3.5 becomes 2.
            if (PopupParams.Time <= 0)
            {
                foreach (var pair in _timeToShowIfQCount)
                {
                    if (popupCount > pair.Key)
                    {
                        PopupParams.Time = pair.Value;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                PopupParams.Time = PopupParams.Time < MaxShowTime ? PopupParams.Time : MaxShowTime;
            }

            _animator.SetBool("IsVisible", true);
        }

        /// <summary>
        /// Stretches horizontally across the target. The vertical edges come from the serialized
        /// relative and absolute offsets.
        /// </summary>
        public override void Anchor(Transform anchorTarget)
        {
            var widget = GetComponent<UIWidget>();
            widget.leftAnchor.Set(anchorTarget, 0.0f, 0);
            widget.rightAnchor.Set(anchorTarget, 1f, 0);
            widget.topAnchor.Set(anchorTarget, _anchorTopRelative, _anchorTopAbsolute);
            widget.bottomAnchor.Set(anchorTarget, _anchorBotRelative, _anchorBotAbsolute);
        }

        /// <summary>
        /// If the animator is still in Show, it jumps straight to Shown. If the countdown has
        /// started, it is run to its end, which calls Hide.
        /// </summary>
        protected override void OnSkipToLastFrame()
        {
            var state = _animator.GetCurrentAnimatorState();
            if (state == Common.NAnimation.SimpleAnimatorState.Show)
            {
                _animator.CrossFade(Common.NAnimation.SimpleAnimatorState.Shown.ToString(), 0f);
            }

            if (_showCoroutine != null)
            {
                while (_showCoroutine.MoveNext())
                {
                }
            }
        }

        /// <summary>
        /// With clicks pending, the whole countdown finishes this frame. Otherwise it advances one
        /// step per frame, and the field is cleared once the iterator is done.
        /// </summary>
        private void Update()
        {
            if (_showCoroutine == null)
            {
                return;
            }

            if (TimesClicked > 0)
            {
                while (_showCoroutine.MoveNext())
                {
                }
            }
            else if (!_showCoroutine.MoveNext())
            {
                _showCoroutine = null;
            }
        }

        /// <summary>
        /// Decreases by frame time each step, so a time of 0 or less hides on the first step.
        /// </summary>
        private IEnumerator ShowCoroutine(float time)
        {
            while (time > 0)
            {
                time -= Time.deltaTime;
                yield return 0;
            }

            Hide();
        }

        public void Hide()
        {
            _showCoroutine = null;
            _animator.SetBool("IsVisible", false);
        }

        /// <summary>
        /// Clears IsVisible and, unless the animator is already in Hidden, sets Instantly, which
        /// OnStateShown and OnStateHidden set back to false.
        /// </summary>
        public override void HideImmediately()
        {
            _showCoroutine = null;
            _animator.SetBool("IsVisible", false);
            var state = _animator.GetCurrentAnimatorState();
            if (state != Common.NAnimation.SimpleAnimatorState.Hidden)
            {
                _animator.SetBool("Instantly", true);
            }
        }

        /// <summary>
        /// Starts the countdown with the Time that Show settled on.
        /// </summary>
        public void OnStateShown()
        {
            _animator.SetBool("Instantly", false);
            _showCoroutine = ShowCoroutine(PopupParams.Time);

            if (_timesClicked > 0)
            {
                while (_showCoroutine.MoveNext())
                {
                }
            }
        }

        /// <summary>
        /// Ignored while IsVisible is still set, for example when a new Show raised it again. Only
        /// then is the subsystem freed and the hidden event raised.
        /// </summary>
        public void OnStateHidden()
        {
            if (_animator.GetBool("IsVisible"))
            {
                return;
            }

            _animator.SetBool("Instantly", false);
            IsFree = true;
            TriggerHiddenEvent();
        }
    }
}
