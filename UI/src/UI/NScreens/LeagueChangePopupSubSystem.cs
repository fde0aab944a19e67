/*
 * Connects LeagueChangePopup to the popup system for LeagueChange notifications and shows the
 * popup with the params the base Show stores. When the popup's sequence completes, or the popup is
 * hidden at once, the subsystem marks itself free and raises the hidden event. The popup may stay
 * up for at most 30 seconds.
 */
using QUATELOR.Popups;
using UnityEngine;

namespace UI.NScreens
{
    public class LeagueChangePopupSubSystem : UIPopupSubSystem<LeagueChangePopupModel>
    {
        [SerializeField]
        private LeagueChangePopup _popup;

        public override bool IsFree { get; protected set; }
        public override float MaxTimeShown { get { return 30f; } }
        public override UIPopupSystem.PopupNotificationType[] ApplicableNotificationTypes
        {
            get { return new[] { UIPopupSystem.PopupNotificationType.LeagueChange }; }
        }

        public override void Show(PopupParamsBase popupParams, int popupCount)
        {
            base.Show(popupParams, popupCount);

            _popup.Show(PopupParams);
        }

        private void OnSequenceCompleted()
        {
            // Becoming free before the hidden event is raised lets the popup system reuse this
            // subsystem as soon as it reacts.
            IsFree = true;

            TriggerHiddenEvent();
        }

        public override void HideImmediately()
        {
            _popup.Hide();

            OnSequenceCompleted();
        }

        private void Start()
        {
            _popup.SequenceCompleted += OnSequenceCompleted;
        }

        private void OnDisable()
        {
            Destroy(gameObject);
        }
    }
}
