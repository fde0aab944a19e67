/*
 * Shows event notifications whose body is a content view loaded from a prefab chosen by
 * notification type. Show lets the base class take the parameters, gets or loads the content
 * through GetContent, subscribes to its ContentReadyToHide signal and starts the animator. That
 * signal, or HideImmediately, clears IsVisible. The hidden-state callback then deactivates the
 * content and frees the subsystem. Reusable content instances are cached per notification type and
 * live until DestroyAllContents.
 */
namespace QUATELOR.Popups
{
    using System;
    using System.Linq;
    using Common.BaseMVVM;
    using Common.NAnimation;
    using Common.NAnimation.AnimationStateControllers;
    using Core.Resources.Dynamic;
    using Core.Utilities.Extensions;
    using DG.Tweening;
    using UnityEngine;
    using Widgets.Tables;

    public class UIPopupSubsystemCustomNotifications : UISkippablePopupSubSystem<CustomPopupParamsBase>, IAnimatorStateControllerShownListener, IAnimatorStateControllerHiddenListener
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private NTableWrapper _contentWrapper;
        [SerializeField] private float _anchorTopRelative;
        [SerializeField] private int _anchorTopAbsolute;
        [SerializeField] private float _anchorBotRelative;
        [SerializeField] private int _anchorBotAbsolute;

        /// <summary>
        /// Serialized mapping from notification types to a content prefab. IsReused decides whether
        /// one instance is cached for all of its types or a new one is loaded for every display.
        /// </summary>
        [Serializable]
        public class CustomContentPrefabSetting
        {
            public string PathToPrefab;
            public UIPopupSystem.PopupNotificationType[] SupportedTypes;
            public bool IsReused = true;

            /// <summary>
            /// Instantiates the prefab under parent and returns its ICustomNotificationContentView
            /// component. The result is null when the prefab has none, and GetContent throws in
            /// that case.
            /// </summary>
            public ICustomNotificationContentView Load(Transform parent)
            {
                GameObject prefab = MainResources.GetResourceDirectStatic<GameObject>(this.PathToPrefab);
                GameObject instance = UnityEngine.Object.Instantiate(prefab, parent, false);
                ICustomNotificationContentView customNotificationContentView = instance.GetComponent<ICustomNotificationContentView>();
                return customNotificationContentView;
            }
        }

        [SerializeField] private CustomContentPrefabSetting[] _customContentPrefabSettings = new CustomContentPrefabSetting[0];

        private ICustomNotificationContentView _activeContentView;

        /// <summary>
        /// Holds only reused content, one entry per supported type, so several types can map to the
        /// same instance.
        /// </summary>
        private System.Collections.Generic.Dictionary<UIPopupSystem.PopupNotificationType,
            ICustomNotificationContentView> _contentByNotificationType =
                new System.Collections.Generic.Dictionary<UIPopupSystem.PopupNotificationType,
                    ICustomNotificationContentView>();


        public override bool IsFree { get; protected set; }
        public override float MaxTimeShown => 20f;

        public override UIPopupSystem.PopupNotificationType[] ApplicableNotificationTypes =>
            new[] { UIPopupSystem.PopupNotificationType.EventPlaceChanged };

        public override void Show(PopupParamsBase popupParams, int popupCount)
        {
            // Runs first because the content lookup below reads this.PopupParams.
            base.Show(popupParams, popupCount);

            _activeContentView = GetContent(this.PopupParams);
            // Matched by the Del in OnStateHidden; without it a content view reused across
            // displays would gather one extra handler each time.
            _activeContentView.ContentReadyToHide.Subscribe(this.HandleContentReadyToHide);
            _activeContentView.Activate(new CustomNotificationContentViewParams(this.PopupParams), false);
            _contentWrapper.RefreshWithTable();

            _animator.SetBool("IsVisible", true);
        }

        public override void HideImmediately()
        {
            _animator.SetBool("IsVisible", false);
            _animator.SetBool("Instantly", true);
        }

        public void DestroyAllContents()
        {
            foreach (ICustomNotificationContentView customNotificationContentView in _contentByNotificationType.Values)
            {
                if (customNotificationContentView == null)
                {
                    continue;
                }

                customNotificationContentView.Deinitialize();
                UnityEngine.Object.Destroy(customNotificationContentView.GameObject);
            }

            // After clearing, the next GetContent call loads and initializes new content instances
            // from the prefabs.
            _contentByNotificationType.Clear();
        }

        public void OnStateHidden()
        {
            // Cleanup only runs when a hide was requested; Instantly is reset so it does not
            // remain set for the next display.
            if (_animator.GetBool("IsVisible"))
            {
                return;
            }

            _animator.SetBool("Instantly", false);

            if (_activeContentView != null)
            {
                _activeContentView.ContentReadyToHide.Del(this.HandleContentReadyToHide);
                _activeContentView.Deactivate(true);
                _activeContentView = null;
            }

            this.IsFree = true;
            this.TriggerHiddenEvent();
        }

        public override void Anchor(Transform anchorTarget)
        {
            var widget = GetComponent<UIWidget>();
            widget.leftAnchor.Set(anchorTarget, 0, 0);
            widget.rightAnchor.Set(anchorTarget, 1, 0);
            // Top and bottom follow the serialized relative and absolute offsets, so the popup can
            // sit in a band of the anchor target while spanning its full width.
            widget.topAnchor.Set(anchorTarget, this._anchorTopRelative, this._anchorTopAbsolute);
            widget.bottomAnchor.Set(anchorTarget, this._anchorBotRelative, this._anchorBotAbsolute);
        }

        private ICustomNotificationContentView GetContent(CustomPopupParamsBase popupParams)
        {
            // Cached reused content is returned at once, so Initialize below runs only for newly
            // loaded instances.
            _contentByNotificationType.TryGetValue(popupParams.NotificationType, out var content);

            if (content != null)
            {
                return content;
            }

            // The first setting in array order that lists the type wins.
            var prefabSetting =
                _customContentPrefabSettings.FirstOrDefault(c =>
                    c.SupportedTypes.Any(t => t == popupParams.NotificationType));

            if (prefabSetting == null)
            {
                throw new Exception(
                    $"No param for applicable content type defined for popup notification type {popupParams.NotificationType}!");
            }

            content = prefabSetting.Load(_contentWrapper.ContainerTransform);

            if (content == null)
            {
                throw new Exception(
                    $"No applicable content type defined for popup notification type {popupParams.NotificationType}!");
            }

            // Non-reused content is marked to be destroyed on deactivation and stays out of the
            // cache, so the next popup of that type loads a new instance.
            content.IsDestroyedOnDeactivation = !prefabSetting.IsReused;

            if (prefabSetting.IsReused)
            {
                // Dictionary.Add throws on a type already cached, so two reused settings must not
                // list the same type.
                foreach (var supportedType in prefabSetting.SupportedTypes)
                {
                    _contentByNotificationType.Add(supportedType, content);
                }
            }

            content.Initialize();
            return content;
        }

        private void HandleContentReadyToHide()
        {
            _animator.SetBool("IsVisible", false);
        }

        public void OnStateShown()
        {
            // Clears the Instantly flag that a previous HideImmediately may have left set.
            _animator.SetBool("Instantly", false);
        }

        protected override void OnSkipToLastFrame()
        {
            SimpleAnimatorState state = _animator.GetCurrentAnimatorState();
            if (state == SimpleAnimatorState.Show)
            {
                // Jumps straight to the Shown state with a zero-length crossfade, and the active
                // content is told to skip its own animation as well.
                _animator.CrossFade(SimpleAnimatorState.Shown.ToString(), 0);
            }

            if (this._activeContentView != null)
            {
                this._activeContentView.SkipToLastFrame();
            }
        }
    }
}
