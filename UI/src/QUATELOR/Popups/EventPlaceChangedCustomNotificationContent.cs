/*
 * Plays the animated place-change notification for a daily event. It first resets the animator,
 * then fills the league icon, owner state, title, place and avatars from the view model. Next it
 * picks an animation from how many participants were overtaken and whether anyone is still ahead.
 * It waits out the animation time and then publishes ContentReadyToHide. Each
 * NotificationPlaceChangedStateParam links one animation type to the widgets that show the
 * overtaken participants. ProcessState always ends in PlayAnimation, which calls
 * SetAnimationSpeed, so _animationTotalTime is set before the wait loop reads it.
 */
namespace QUATELOR.Popups
{
    using Core.Utilities;
    using QUATELOR.Common.NAnimation.AnimationStateControllers;
    using QUATELOR.Widgets.Tables;
    using SA.Shared.Logic.Parameters;
    using SA.Shared.Logic.Storable.Corporations;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using SA.Shared.Logic.SharedLogic.Transferable;
    using SA.Shared.Logic.Transferable;
    using SA.Shared.Logic.Transferable.Notices;
    using Core;
    using UI.Helpers;
    using UI.NScreens.LeagueScreen.Widgets;
    using UI.NWidgets.NMisc;
    using UnityEngine;
    using VSM.Scripts;
    using static VSM_NotificationCustomEventPointsReceived;

    public class EventPlaceChangedCustomNotificationContent : CustomNotificationContentView<EventPlaceChangedCustomNotificationContentViewModel>
    {
        [SerializeField]
        private Animator _animatorController;
        [SerializeField]
        private LeagueEntityIconWidget _widgetUserAvatar;
        [SerializeField]
        private LeagueEntityIconWidget _nextParticipantWidget;
        [SerializeField]
        private List<NotificationPlaceChangedStateParam> _notificationStates;
        [SerializeField]
        private ParticleSystem _particleSystem;
        [SerializeField]
        private ViewStateControllerWithPresetup _stateController;
        [SerializeField]
        private LeagueIconWidget _leagueIconWidget;
        [SerializeField]
        private UILabel _labelEventName;
        [SerializeField]
        private UILabel _userPlaceLabel;
        [SerializeField]
        private NTableWrapper _tableContainer;
        /// <summary>
        /// Passed to SetAnimationSpeed on every PlayAnimation. It speeds up the animator and
        /// shortens the wait by the same factor.
        /// </summary>
        [SerializeField]
        private float _contentAnimationSpeed = 1f;

        private float _time;
        private float _animationTotalTime;

        /// <summary>
        /// Wait length in seconds at speed 1. The effective wait is this value divided by the
        /// speed, so 4 at speed 2 gives 2 seconds.
        /// </summary>
        public float AnimationTotalTime = 4f;

        public void SetAnimationSpeed(float speed)
        {
            _animationTotalTime = AnimationTotalTime / speed;
            _animatorController.speed = speed;
        }

        protected override IEnumerator ActivateContentCoroutine()
        {
            // Returns the animator to its reset state and lets one frame pass before any widget is
            // filled.
            _animatorController.Play("ResetState");
            _animatorController.StopPlayback();
            yield return null;

            // The league icon is shown only for a real league, that is, non-null params with an Id
            // other than 0.
            _leagueIconWidget.gameObject.SetActive(ViewModel.IsInLeague);
            if (ViewModel.IsInLeague)
            {
                _leagueIconWidget.Setup(ViewModel.LeagueParams, ViewModel.IsCorporate ? LeagueIconWidget.LeagueParamType.Corporate
                    : LeagueIconWidget.LeagueParamType.User);
            }

            // Owner state is Corporate or Personal depending on the event type, and is overridden
            // to None when the user is outside a league.
            var state = ViewModel.IsCorporate
                ? EventTypeAndTitle_EventOwner.Corporate
                : EventTypeAndTitle_EventOwner.Personal;

            if (!ViewModel.IsInLeague)
            {
                state = EventTypeAndTitle_EventOwner.None;
            }

            _stateController.SwitchIntoState(Managers.EventTypeAndTitle_EventOwner.ToString(), state.ToString());

            _labelEventName.text = ViewModel.EventTitle;
            _userPlaceLabel.text = ViewModel.Place;

            if (ViewModel.HasNextParticipant)
            {
                SetupEntityWidget(ViewModel.NextParticipant, _nextParticipantWidget, ViewModel.IsCorporate);
            }

            // In corporate mode the avatar is the corporation's flag. Otherwise it is the user's
            // avatar URL with the league name, falling back to "Blue" when there are no league
            // params.
            if (ViewModel.IsCorporate)
            {
                _widgetUserAvatar.Setup(ViewModel.User.Corporations.CorporationInfo.Flag);
            }
            else
            {
                _widgetUserAvatar.Setup(ViewModel.User.AvatarUrl, ViewModel.LeagueParams != null ? ViewModel.LeagueParams.LeagueName : "Blue");
            }


            // Another frame passes before the table is refreshed and the animation is chosen.
            yield return null;
            _tableContainer.RefreshWithTable();
            ProcessState();

            // Counts real frame time up to the total that PlayAnimation set, then tells the host
            // the content may hide.
            _time = 0f;
            while (_time < _animationTotalTime)
            {
                _time += Time.deltaTime;
                yield return null;
            }

            ContentReadyToHide.Publish();
        }

        /// <summary>
        /// Fills the widget only when the entity's runtime type matches the mode: a
        /// DailyEventCorporation's flag in corporate mode, or a DailyEventUser's avatar otherwise.
        /// A mismatch leaves the widget untouched.
        /// </summary>
        private void SetupEntityWidget(RankingEntity entity, LeagueEntityIconWidget widget, bool isCorporation = false)
        {
            if (isCorporation)
            {
                if (entity is DailyEventCorporation corporation)
                {
                    widget.Setup(corporation.Info.Flag);
                }
            }
            else
            {
                if (entity is DailyEventUser user)
                {
                    widget.Setup(user.AvatarUrl, ViewModel.LeagueParams != null ? ViewModel.LeagueParams.LeagueName : "Blue");
                }
            }
        }

        /// <summary>
        /// Returns the widget list of the first configured state whose Type matches. If no entry in
        /// _notificationStates has that type, First throws InvalidOperationException, so each type
        /// listed in PlayAnimation needs an entry.
        /// </summary>
        private List<LeagueEntityIconWidget> GetItemsForState(NotificationChangePlaceType type)
        {
            return _notificationStates.First(state => state.Type == type).OvertakenParticipantsWidgets;
        }

        /// <summary>
        /// For the listed types it fills that state's widgets with the overtaken participants in
        /// order. Participants beyond the number of widgets are skipped.
        /// GainPointButDidntOvertakeUser fills nothing. The animator state played carries the enum
        /// value's name.
        /// </summary>
        private void PlayAnimation(NotificationChangePlaceType type)
        {
            switch (type)
            {
                case NotificationChangePlaceType.BecameFirst:
                case NotificationChangePlaceType.WasFirstButGainPoints:
                case NotificationChangePlaceType.OvertakeOneParticipant:
                case NotificationChangePlaceType.OvertakeTwoParticipants:
                case NotificationChangePlaceType.OvertakeFewParticipants:
                case NotificationChangePlaceType.OvertakeMoreParticipants:
                {
                    var overtakenItems = GetItemsForState(type);
                    for (var i = 0; i < ViewModel.OvertakenParticipants.Count; i++)
                    {
                        var participant = ViewModel.OvertakenParticipants[i];
                        if (i >= overtakenItems.Count)
                        {
                            continue;
                        }

                        var item = overtakenItems[i];
                        SetupEntityWidget(participant, item, ViewModel.IsCorporate);
                    }

                    break;
                }
            }

            // Speed is applied on every call, which is what sets the wait time used in
            // ActivateContentCoroutine.
            SetAnimationSpeed(_contentAnimationSpeed);
            _animatorController.Play(type.ToString());
        }

        /// <summary>
        /// Chooses the animation. With someone still ahead: 0 overtaken gives
        /// GainPointButDidntOvertakeUser, 1 gives OvertakeOneParticipant, 2 gives
        /// OvertakeTwoParticipants, 3 to 5 give OvertakeFewParticipants, and 6 or more give
        /// OvertakeMoreParticipants plus particles. With no one ahead: 0 gives
        /// WasFirstButGainPoints and any other count gives BecameFirst. For example, 4 overtaken
        /// with a next participant plays OvertakeFewParticipants.
        /// </summary>
        private void ProcessState()
        {
            if (ViewModel.HasNextParticipant)
            {
                if (ViewModel.OvertakenParticipants.Count == 0)
                {
                    PlayAnimation(NotificationChangePlaceType.GainPointButDidntOvertakeUser);
                }
                else if (ViewModel.OvertakenParticipants.Count == 1)
                {
                    PlayAnimation(NotificationChangePlaceType.OvertakeOneParticipant);
                }
                else if (ViewModel.OvertakenParticipants.Count == 2)
                {
                    PlayAnimation(NotificationChangePlaceType.OvertakeTwoParticipants);
                }
                else if (ViewModel.OvertakenParticipants.Count >= 3 && ViewModel.OvertakenParticipants.Count <= 5)
                {
                    PlayAnimation(NotificationChangePlaceType.OvertakeFewParticipants);
                }
                else if (ViewModel.OvertakenParticipants.Count > 5)
                {
                    PlayAnimation(NotificationChangePlaceType.OvertakeMoreParticipants);
                    _particleSystem.Play();
                }
            }
            else
            {
                if (ViewModel.OvertakenParticipants.Count == 0)
                {
                    PlayAnimation(NotificationChangePlaceType.WasFirstButGainPoints);
                }
                else if (ViewModel.OvertakenParticipants.Count > 0)
                {
                    PlayAnimation(NotificationChangePlaceType.BecameFirst);
                }
            }
        }
    }

    /// <summary>
    /// Inspector-set pairing of an animation type with the widgets that display the participants
    /// overtaken in it.
    /// </summary>
    [System.Serializable]
    public class NotificationPlaceChangedStateParam
    {
        public NotificationChangePlaceType Type;
        public List<LeagueEntityIconWidget> OvertakenParticipantsWidgets;
    }
}
