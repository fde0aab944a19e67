/*
 * Base view for custom notification content whose activation runs as a stepped IEnumerator.
 * Activating shows the object and runs the first step at once. Each tick of the shared discrete UI
 * update, subscribed through Subscribe, advances one more step. SkipToLastFrame runs all remaining
 * steps in one go. Deactivation drops the enumerator and then either deinitializes and destroys
 * the object or only hides it, as IsDestroyedOnDeactivation says.
 */
using QUATELOR.Common.BaseMVVM;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace QUATELOR.Popups
{
    public abstract class CustomNotificationContentView<TViewModel> :
        ViewBase<TViewModel, CustomNotificationContentViewParams>,
        ICustomNotificationContentView,
        IViewBase
        where TViewModel: CustomNotificationContentViewModel, new()
    {
        public EventTrigger ContentReadyToHide { get; private set; }
        public bool IsDestroyedOnDeactivation { private get; set; }
        public GameObject GameObject => gameObject;

        private IEnumerator _activateContentCoroutine;

        /// <summary>
        /// Needs an activated view; it exhausts the enumerator but leaves the field set, so later
        /// ticks call MoveNext on an enumerator that has already finished.
        /// </summary>
        public void SkipToLastFrame()
        {
            while (_activateContentCoroutine.MoveNext())
            { }
        }

        protected abstract IEnumerator ActivateContentCoroutine(); // Должны быть IEnumerator-ами чтобы можно было скипать в любой момент

        protected override void OnInitialized()
        {
            ContentReadyToHide = new EventTrigger();
        }

        protected sealed override void OnActivated(bool instantly)
        {
            gameObject.SetActive(true);
            _activateContentCoroutine = ActivateContentCoroutine();
            // Runs up to the first yield straight away instead of waiting for the next tick.
            _activateContentCoroutine.MoveNext();
        }

        protected override void OnDeactivated(bool instantly)
        {
            _activateContentCoroutine = null;

            if (IsDestroyedOnDeactivation)
            {
                Deinitialize();
                Object.Destroy(gameObject);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        protected override void Subscribe()
        {
            GameClient.Instance.DiscreteUpdateCommonUiSystem.Subscribe(UpdateCoroutines);
        }

        protected override void Unsubscribe()
        {
            GameClient.Instance.DiscreteUpdateCommonUiSystem.Unsubscribe(UpdateCoroutines);
        }

        private void UpdateCoroutines()
        {
            if (_activateContentCoroutine == null)
                return;
            
            _activateContentCoroutine.MoveNext();
        }
        
        void ICustomNotificationContentView.Activate(CustomNotificationContentViewParams viewParams, bool instantly)
        {
            Activate(viewParams, instantly);
        }
    }
}
