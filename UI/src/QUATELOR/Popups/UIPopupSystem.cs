/*
 * Queues popup requests and shows them one at a time through subsystem wrappers built from
 * prefabs, each serving a set of notification types. The Create methods build parameter objects
 * and pass them to AddPopup, which filters them by preferences, blocked types, the accepted-types
 * mask and squashing before queuing. Update steps MainEnumerator each frame. When the queue may
 * advance, the loop picks the highest-priority ready popup and activates the wrapper for its type,
 * and it force-hides a popup that outlives the wrapper's MaxTimeShown. A wrapper's hidden event
 * clears the current popup so the next one can show. Until Init runs, only red info popups are
 * queued and no type has a handler.
 */
namespace QUATELOR.Popups
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Core;
    using Localization;
    using SA.Shared.Logic.Transferable.Notices;
    using UI.NPopups;
    using UI.NScreens;
    using UI.NScreens.LeagueScreen.Model;
    using UI.NStandalones;
    using UnityEngine;
    using SA.Shared.Logic.Storable.Planet;
    using SA.Shared.Logic.Storable.Reports.Flight.Battle;
    using SA.Shared.Logic.Parameters;


    public class UIPopupSystem : MonoBehaviour
    {
        /// <summary>
        /// Each type is a single bit, so masks such as Info, All, BlockedTypes and _popupsToShow
        /// can be tested with HasFlag. Info groups the three info colors.
        /// </summary>
        [Flags]
        public enum PopupNotificationType
        {
            None                  = 0,
            InfoGreen             = 1 << 0,
            InfoBlue              = 1 << 1,
            InfoRed               = 1 << 2,
            Battle                = 1 << 3,
            LeagueChange          = 1 << 4,
            EventMilestoneReached = 1 << 6,
            EventPlaceChanged     = 1 << 7,
            EventPrizeSpotFinish  = 1 << 8,
            Info                  = InfoGreen | InfoBlue | InfoRed,
            All                   = Info | Battle | LeagueChange | EventMilestoneReached | EventPlaceChanged | EventPrizeSpotFinish,
        }

        /// <summary>
        /// Compared only by numeric value: the queue shows the largest first. Realtime can also
        /// force a showing info popup away.
        /// </summary>
        public enum PopupPriority
        {
            Low                   = 0,
            Normal                = 1,
            High                  = 2,
            Ultra                 = 3,
            LeagueChange          = 10,
            Battle                = 90,
            EventMilestoneReached = 99,
            Realtime              = 100,
        }

        [SerializeField] private UIPopupSubSystem[] _subsystemPrefabs;
      
        private PopupSubsystemWrapper[] _subsystemWrappers = new PopupSubsystemWrapper[0];

        /// <summary>
        /// Filled by Init with each wrapper's applicable types. Add throws on a type already
        /// present, so Reload must clear the map before Init runs again.
        /// </summary>
        private readonly Dictionary<PopupNotificationType, PopupSubsystemWrapper> _subSystemsByNotificationType =
            new Dictionary<PopupNotificationType, PopupSubsystemWrapper>();

        private readonly List<PopupParamsBase> _popups = new List<PopupParamsBase>();

        /// <summary>
        /// Mask of types AddPopup accepts: only InfoRed before Init and after Reload, All after
        /// Init.
        /// </summary>
        private PopupNotificationType _popupsToShow = PopupNotificationType.InfoRed;

        public bool Blocked
        {
            get => false;
            set
            {
            }
        }

        /// <summary>
        /// A type is ignored when all of its bits are set here. Because HasFlag of None is always
        /// true, a popup whose type is None is always ignored.
        /// </summary>
        public PopupNotificationType BlockedTypes { get; set; } = PopupNotificationType.None;
      
        public BlurBGStandaloneWidget BlurBgWidget;

        private PopupParamsBase _currentPopupParams;
        /// <summary>
        /// Assigning a wrapper, including null, restarts the shown-time counter.
        /// </summary>
        private PopupSubsystemWrapper CurrentSubsystemWrapper
        {
            get => _currentSubsystemWrapper;
            set
            {
                _timeShown = 0;
                _currentSubsystemWrapper = value;
            }
        }
        /// <summary>
        /// True when the queue may advance: a hidden event or an empty queue has allowed it, or no
        /// wrapper is current at all.
        /// </summary>
        private bool CanShow { get => _canShow || CurrentSubsystemWrapper == null; set
            {
                if (_canShow == value)
                {
                    return;
                }

                _canShow = value;
            }
        }
        private PopupSubsystemWrapper _currentSubsystemWrapper;
        private float _timeShown;
        private bool _canShow;
        private IEnumerator _mainEnumerator;

        #region Init

        /// <summary>
        /// Old wrappers were subscribed only while the component was active, here or in OnEnable,
        /// so they are unsubscribed before being replaced.
        /// </summary>
        public void Init()
        {
            if (_subsystemWrappers != null && isActiveAndEnabled)
            {
                foreach (var oldWrapper in _subsystemWrappers)
                {
                    oldWrapper.OnPopupHidden.Del(OnCurrentPopupHidden);
                }
            }

            _subsystemWrappers = new PopupSubsystemWrapper[_subsystemPrefabs.Length];
            for (var i = 0; i < _subsystemPrefabs.Length; i++)
            {
                var initParams = new PopupSubsystemWrapperInitParams(transform, this, _subsystemPrefabs[i]);
                var wrapper = new PopupSubsystemWrapper();
                wrapper.Initialize(initParams);
                _subsystemWrappers[i] = wrapper;

                // When the component is inactive, OnEnable subscribes the wrappers instead;
                // SetActive(true) at the end can trigger it.
                if (isActiveAndEnabled)
                {
                    wrapper.OnPopupHidden.Subscribe(OnCurrentPopupHidden);
                }

                foreach (var type in wrapper.ApplicableNotificationTypes)
                {
                    _subSystemsByNotificationType.Add(type, wrapper);
                }
            }

            _popupsToShow = PopupNotificationType.All;
            CanShow = true;

            gameObject.SetActive(true);
        }

        #endregion

        #region Create Popups

        public void CreateGreenInfoPopup(string text,
                                         PopupPriority priority = PopupPriority.Normal,
                                         PopupParamsBase.PopupParamsType type = PopupParamsBase.PopupParamsType.Unknown)
        {
            CreateInfoPopup(PopupNotificationType.InfoGreen,
                            text,
                            null,
                            priority,
                            0.0f,
                            type);
        }

        public void CreateSystemInfoPopup(Enum localeId)
        {
            CreateSystemInfoPopup(NLocaleSystem.GetString(localeId));
        }

        public void CreateSystemInfoPopup(string text)
        {
            // Realtime priority puts this ahead of any queued popup and lets AddPopup hide a
            // showing info popup for it.
            CreateInfoPopup(PopupNotificationType.InfoBlue,
                            text,
                            null,
                            PopupPriority.Realtime,
                            1.0f,
                            PopupParamsBase.PopupParamsType.Unknown);
        }

        public void CreateBlueInfoPopup(string text)
        {
            CreateInfoPopup(PopupNotificationType.InfoBlue,
                            text,
                            null,
                            PopupPriority.Normal,
                            0,
                            PopupParamsBase.PopupParamsType.Unknown);
        }

        public void CreateRedInfoPopup(string text,
                                       PopupPriority priority = PopupPriority.Normal,
                                       PopupParamsBase.PopupParamsType type = PopupParamsBase.PopupParamsType.Unknown)
        {
            CreateInfoPopup(PopupNotificationType.InfoRed,
                            text,
                            null,
                            priority,
                            0,
                            type);
        }
        
       

        public void CreateInfoPopup(string text, PopupPriority popupPriority,
            PopupNotificationType type,
            float time)
        {
            this.CreateInfoPopup(type, text, null,
                                 popupPriority, time, PopupParamsBase.PopupParamsType.Unknown);
        }

        private void CreateInfoPopup(PopupNotificationType notificationType,
              string text,
              List<PopupParamsBase.PopupRewardDescription> rewards,
              PopupPriority popupPriority,
              float time,
              PopupParamsBase.PopupParamsType type)
        {
            var popupParams = new InfoPopupParams(notificationType, text, popupPriority, time, type);
            AddPopup(popupParams);
        }

        public void CreateBattleResultPopup(BattleReport battleReport, float delayS)
        {
            var popup = new BattleResultNotificationPopupModel(battleReport);
            CreateBattleResultPopup(popup, delayS);
        }

        public void CreateBattleResultPopup(BattleResultNotificationPopupModel battleResultPopupModel, float delayS)
        {
            var param = new BattleResultPopupParams(battleResultPopupModel, 4, delayS);
            AddPopup(param);
        }

        public void CreateLeagueChangePopup(LeagueType leagueType, LeagueLevel? prevLevel, LeagueLevel newLevel)
        {
            var param = new LeagueChangePopupModel(leagueType, prevLevel, newLevel);
            // Nothing is queued when the model finds no chests for the change.
            if (param.ChestInfos.Count == 0)
            {
                return;
            }
           
            this.AddPopup(param);
        }

        //event notice things

        public void CreateEventMilestoneReachedPopup(EventMilestoneReachedPopupParams popupParams)
        {
            AddPopup(popupParams);
        }

        public void CreateEventPlaceChangedPopup(DailyEventPlaceChangedNotice notice, EventParams eventParams, bool isFake = false)
        {
            AddPopup(new EventPlaceChangedPopupParams(notice, eventParams, isFake));
        }

        #endregion

        /// <summary>
        /// Hides the current popup, empties the queue and the type map, and narrows the accepted
        /// types back to InfoRed. Init has to run again before other types can be shown.
        /// </summary>
        public void Reload()
        {
            _subSystemsByNotificationType.Clear();

            HideImmediately();
            ClearQueue();

            CanShow = false;

            _popupsToShow = PopupNotificationType.InfoRed;
            _currentPopupParams = null;
            CurrentSubsystemWrapper = null;
        }

        public void ClearQueue()
        {
            _popups.Clear();
        }

        /// <summary>
        /// Compares types for equality, so a combined mask such as Info matches no single-color
        /// popup.
        /// </summary>
        public bool HasTypeInQueue(PopupNotificationType notificationType)
        {
            return _popups.Any(p => p.NotificationType == notificationType); 
        }

        protected void OnEnable()
        {
            // A new enumerator is created on every enable, so the show loop restarts from the top
            // and drops any frames it was waiting on.
            _mainEnumerator = MainEnumerator();
            foreach (var subsystem in _subsystemWrappers)
            {
                subsystem.OnPopupHidden.Subscribe(OnCurrentPopupHidden);
            }
        }

        protected void OnDisable()
        {
            _mainEnumerator = null;
            
            foreach (var subsystem in _subsystemWrappers)
            {
                subsystem.OnPopupHidden.Del(OnCurrentPopupHidden);
            }
        }

        protected void Update()
        {
            // Update runs only while the component is enabled, after OnEnable has created the
            // enumerator; each MoveNext advances the loop to its next yield.
            _mainEnumerator.MoveNext();
            foreach (PopupSubsystemWrapper subsystem in _subsystemWrappers)
            {
                subsystem.Update();
            }
        }

        private IEnumerator MainEnumerator()
        {
            while (true)
            {
                if (CurrentSubsystemWrapper != null)
                {
                    // Time is counted only while a wrapper is current. Past MaxTimeShown the
                    // wrapper is deactivated and cleared, which makes CanShow true, and two frames
                    // pass before the next popup is picked.
                    _timeShown += Time.deltaTime;

                    if (CurrentSubsystemWrapper.MaxTimeShown < _timeShown)
                    {
                        _timeShown = 0;
                        CurrentSubsystemWrapper.Deactivate(true);
                        CurrentSubsystemWrapper = null;
                        yield return null;
                        yield return null;
                    }
                }

                if (CanShow)
                {
                    yield return null;
                    Show();
                }

                yield return null;
            }
        }

        private void AddPopup(PopupParamsBase popupParams)
        {
            Debug.LogWarning(
                       $"<color=lime><b>[POPUP]</b></color> <color=yellow>Try to show: {popupParams.NotificationType}</color>");

            if (!PopupTypeAllowed(popupParams.NotificationType))
            {
                Debug.LogWarning(
                           "<color=lime><b>[POPUP]</b></color> <color=red> Popup not allowed!</color>");
                return;
            }

            if (Blocked || BlockedTypes.HasFlag(popupParams.NotificationType))
            {
                var infoPopupParams = popupParams as InfoPopupParams;

                var message = string.Format("<color=lime><b>[POPUP]</b></color> <color=red>Popup of type {0} was ignored. ({1})</color>",
                    popupParams.NotificationType,
                    infoPopupParams ?.Text ?? string.Empty);

                Debug.LogWarning(message);

                return;
            }

            if (!_popupsToShow.HasFlag(popupParams.NotificationType))
                return;

            // If any queued popup's Squash accepts the new one, the new one is dropped instead of
            // queued.
            var squashed = _popups.Any(p => p.Squash(popupParams));
            if (squashed)
            {
                Debug.LogWarning(
                string.Format("<color=lime><b>[POPUP]</b></color> <color=red> Popup {0} squashed!</color>", popupParams.NotificationType));
                return;
            }

            _popups.Add(popupParams);
            Debug.LogWarning($"<color=lime><b>[POPUP]</b></color> <color=green>Added in queue: {popupParams.NotificationType}</color>");
           
            // A Realtime popup arriving while an info popup is on screen forces that popup away.
            // Its hidden event then sets CanShow, and the loop picks the next popup by priority.
            if (!CanShow && CanHideCurrentPopup(popupParams))
            {
                HideImmediately();
            }
        }

        /// <summary>
        /// Only battle and event types depend on user preferences; every other type is allowed.
        /// </summary>
        private bool PopupTypeAllowed(PopupNotificationType type)
        {
            switch (type)
            {
                case PopupNotificationType.Battle:
                    return MainApplication.Instance.Preferences.ShowBattlePopups;
                case PopupNotificationType.EventMilestoneReached:
                case PopupNotificationType.EventPlaceChanged:
                case PopupNotificationType.EventPrizeSpotFinish:
                    return MainApplication.Instance.Preferences.ShowEventPopups;
            }

            return true;
        }

        private bool CanHideCurrentPopup(PopupParamsBase newPopupParams)
        {
            // True for InfoGreen, InfoBlue and InfoRed, because the Info mask contains each of
            // their bits.
            var isCurrentInfoPopup =
                PopupNotificationType.Info.HasFlag(_currentPopupParams.NotificationType);
            return newPopupParams.PopupPriority == PopupPriority.Realtime && isCurrentInfoPopup;
        }

        private void Show()
        {
            // An empty queue sets CanShow so the loop keeps polling every pass.
            if (_popups.Count == 0)
            {
                CanShow = true;
                return;
            }
            
            if (!CanShow)
            {
                return;
            }

            // Runs before the next pick, while _currentPopupParams may still refer to the previous
            // popup.
            RemoveSameTypeElements();

            _currentPopupParams = PopTopPriorityFromQ();
          
            Debug.LogWarning($"<color=lime><b>[POPUP]</b></color>  Popups in queue left: {_popups.Count}");

            // Null when every queued popup is still waiting for its MinTimeToShowS; the same
            // popups are tried again on a later pass.
            if (_currentPopupParams == null)
            {
                return;
            }

            if (!_subSystemsByNotificationType.ContainsKey(_currentPopupParams.NotificationType))
            {
                uLogger.Log($"No notification handler for type {_currentPopupParams.NotificationType}", uLogLevel.ERROR);
                // The popped popup has already left the queue, so the recursive call moves on. It
                // stops once the queue is empty or no popup is ready.
                Show();
                return;
            }

            CurrentSubsystemWrapper = _subSystemsByNotificationType[_currentPopupParams.NotificationType];

            try
            {
                // CanShow is cleared before Activate. If Activate throws, the wrapper stays
                // current until MaxTimeShown runs out in the main loop.
                CanShow = false;
                _timeShown = 0f;
                var activateParams = new PopupSubsystemWrapperActivateParams(_currentPopupParams, _popups.Count);
                CurrentSubsystemWrapper.Activate(activateParams);
            }
            catch (Exception e)
            {
                uLogger.LogError($"Popup notification failed! {e}");
                return;
            }
        }

        private void OnCurrentPopupHidden(PopupSubsystemWrapper subsystemWrapper)
        {
            // Ignores hidden events from any wrapper that is not current, such as one already
            // cleared after a timeout.
            if(CurrentSubsystemWrapper == null || CurrentSubsystemWrapper != subsystemWrapper)
                return;
            
            _currentPopupParams = null;
            CanShow = true;
        }

        /// <summary>
        /// Scans the whole queue, skipping popups whose MinTimeToShowS is later than Time.time. It
        /// keeps the first popup of the highest priority, because only a strictly greater priority
        /// replaces it. Example: [Normal, Realtime A, Realtime B] returns Realtime A. When nothing
        /// is ready, top is null and Remove(null) leaves the list unchanged.
        /// </summary>
        private PopupParamsBase PopTopPriorityFromQ()
        {
            PopupParamsBase top = null;
            foreach (PopupParamsBase p in _popups)
            {
                if (Time.time < p.MinTimeToShowS)
                {
                    continue;
                }

                if (top == null)
                {
                    top = p;
                }
                else if (p.PopupPriority > top.PopupPriority)
                {
                    top = p;
                }
            }

            _popups.Remove(top);
            return top;
        }

        /// <summary>
        /// When the previous popup was Low and more than one Low popup is queued, only the Low
        /// popup nearest the end of the list survives. Example: [Low1, Normal, Low2, Low3] becomes
        /// [Normal, Low3]. The loop runs backwards so RemoveAt does not shift indexes still to be
        /// visited.
        /// </summary>
        private void RemoveSameTypeElements()
        {
            if (_currentPopupParams == null)
            {
                return;
            }

            var notificationsWithLowPriority = _popups.Count(p => p.PopupPriority == PopupPriority.Low);
            if (_currentPopupParams.PopupPriority == PopupPriority.Low && notificationsWithLowPriority > 1)
            {
                var poped = false;
                //remove all rest of main items on stack
                for (int i = _popups.Count - 1; i >= 0; i--)
                {
                    PopupParamsBase p = _popups[i];
 
                    if (p.PopupPriority != PopupPriority.Low)
                    {
                        continue;
                    }

                    if (!poped)
                    {
                        poped = true;
                    }
                    else
                    {
                        _popups.RemoveAt(i);
                    }
                }
            }
        }

        private void HideImmediately()
        {
            // Does nothing when no wrapper is current.
            CurrentSubsystemWrapper?.Deactivate(true);
        }
    }
}
