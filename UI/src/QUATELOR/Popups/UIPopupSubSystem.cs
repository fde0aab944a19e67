/*
 * Base types for popup views. The non-generic MonoBehaviour holds the popup-system link, the free
 * flag and the hidden event that PopupSubsystemWrapper listens to. The generic layer checks the
 * params type on Show and stores the params typed for subclasses.
 */
namespace QUATELOR.Popups
{
    using System;
    using UnityEngine;

    public abstract class UIPopupSubSystem<TPopupParams> : UIPopupSubSystem
        where TPopupParams : PopupParamsBase
    {
        protected TPopupParams PopupParams;

        public override void Show(PopupParamsBase popupParams, int popupCount)
        {
            // Throws on params of any other type. On success, base.Show marks the subsystem busy
            // before PopupParams is stored.
            if (!(popupParams is TPopupParams t))
            {
                throw new Exception($"Wrong popup params provided! Expected {typeof(TPopupParams)}; got: {popupParams.GetType()}. {GetType()}");
            }

            base.Show(popupParams, popupCount);

            PopupParams = t;
        }
    }

    public abstract class UIPopupSubSystem : MonoBehaviour
    {
        // If false, we will defer instantiation until some notification of this type
        // is being handled. This will save some memory cost, in case no notifications of this type will come.
        public bool InstantiateOnInit;

        /// <summary>
        /// When true, PopupSubsystemWrapper disables the GameObject a few frames after a hide. When
        /// false, it leaves the active state alone.
        /// </summary>
        public bool HandleGameObjectActiveStatus = true;

        public abstract UIPopupSystem.PopupNotificationType[] ApplicableNotificationTypes { get; }
        public abstract bool IsFree { get; protected set; }

        public abstract float MaxTimeShown { get; }
        public event Action<UIPopupSubSystem> PopupHiddenEvent;

        protected UIPopupSystem PopupSystem { get; private set; }

        public abstract void HideImmediately();

        public virtual void Initialize(UIPopupSystem uiPopupSystem)
        {
            PopupSystem = uiPopupSystem;
        }

        public virtual void Deinitialize()
        {
            PopupSystem = null;
        }

        public virtual void Anchor(Transform anchorTarget)
        {
            // By default, do nothing.
        }

        public virtual void Show(PopupParamsBase popupParams, int popupCount)
        {
            IsFree = false;
        }

        /// <summary>
        /// Subclasses call this when their hide has finished, so a wrapper can deactivate. It does
        /// nothing when there are no subscribers.
        /// </summary>
        protected void TriggerHiddenEvent()
        {
            if (PopupHiddenEvent != null)
            {
                PopupHiddenEvent.Invoke(this);
            }
        }
    }
}
