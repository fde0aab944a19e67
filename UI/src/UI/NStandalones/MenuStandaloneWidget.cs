/*
 * Drives the bottom menu bar: five buttons open screens, and badge counters show unread reports,
 * newly acquired items, salary that can be claimed and completed quests. OnEnable starts
 * Initialize, which polls until the game client, user, quests and report store exist, then calls
 * Subscribe, sets _initialized and refreshes the badges. Client events such as report changes,
 * visual events, salary readiness, quest completion, reward claims and reconnects then call the
 * matching Refresh method. OnDisable calls Unsubscribe. Every refresh except the quest counter
 * does nothing until _initialized is set.
 */
namespace UI.NStandalones
{
    using Client.Base;
    using Client.Wrappers;
    using Client.Wrappers.Tutorial;
    using Core;
    using Core.ErrorHandling;
    using Helpers;
    using NScreens;
    using QUATELOR.Screens;
    using QUATELOR.Widgets.Buttons;
    using SA.Shared.Logic.Modules.UserLogic.VisualEvents;
    using SA.Shared.Logic.Transferable;
    using System.Collections;
    using UI.NScreens.NShopScreen;
    using UnityEngine;
    using static Client.Wrappers.ClientReportStore;

    public class MenuStandaloneWidget : BaseStandaloneWidget
    {
        /// <summary>
        /// Button references assigned in the inspector; Subscribe uses them without null checks,
        /// while Unsubscribe checks each one.
        /// </summary>
        public NBaseButton CorporationButton;
        public NBaseButton ItemsButton;
        public NBaseButton ReportsButton;
        public NBaseButton QuestsButton;
        public NBaseButton MoreButton;

        /// <summary>
        /// Set once Initialize has subscribed and is never cleared here. After a disable and
        /// re-enable, the refresh methods run again before Initialize has finished its wait.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Both properties read GameClient.Instance on every access, so each use sees whatever
        /// store or module the client currently holds.
        /// </summary>
        private static ClientReportStore ReportStore => GameClient.Instance.ReportStore;
        private static VisualEventsModule VisualEventsModule => GameClient.Instance.User.VisualEvents;

        public override void Show(StandaloneWidgetParams widgetParams)
        {
            base.Show(widgetParams);

            // RefreshCorporationNotifier returns early until Initialize has finished.
            // QuestCompletedCounterRefresh has no such guard and reads the user's quests right
            // away.
            RefreshCorporationNotifier();
            QuestCompletedCounterRefresh();
        }

        private void Subscribe()
        {
            CorporationButton.OnPostponedClick += OnCorporationButtonPressed;
            ItemsButton.OnPostponedClick += OnItemButtonPressed;
            ReportsButton.OnPostponedClick += OnReportsButtonPressed;
            MoreButton.OnPostponedClick += OnMoreButtonPressed;
            QuestsButton.OnPostponedClick += OnQuestButtonPressed;
            MainApplication.Instance.UpdateAfterReconnectEvent.Subscribe(OnReconnectHandler);

            if (ReportStore != null)
            {
                // Removing the handler before adding it keeps a repeated Subscribe, which happens
                // on every OnEnable, from attaching the same handler twice.
                ReportStore.UnreadCounterChanged -= OnUnreadReportsChangedHandler;
                ReportStore.UnreadCounterChanged += OnUnreadReportsChangedHandler;
            }

            if (VisualEventsModule != null)
            {
                VisualEventsModule.OnAddVisualEvent -= OnVisualEventAdded;
                VisualEventsModule.OnAddVisualEvent += OnVisualEventAdded;
            }

            // With no corporation system, this return also skips the quest subscriptions below.
            if (GameClient.Instance.CorporationSystem == null)
            {
                return;
            }

            GameClient.Instance.CorporationSystem.CorporationWarnings.CorporationSalaryReadyEvent += RefreshCorporationNotifier;
            
            if (GameClient.Instance.QuestSystem == null)
            {
                return;
            }
            
            GameClient.Instance.QuestSystem.QuestCompletedEvent += QuestCompletedEventNotifier;
            GameClient.Instance.QuestSystem.QuestCompletedEvent += QuestCompletedEventNotifier;
            // Recounting after a reward claim lets the badge go down once a completed quest has
            // been claimed.
            NQuestEvents.ClaimReward.Subscribe(QuestCompletedCounterRefresh);
        }

        private void QuestCompletedEventNotifier(SA.Shared.Logic.Modules.UserLogic.Quests.UserQuest quest)
        {
            QuestCompletedCounterRefresh();
        }

        private void QuestCompletedCounterRefresh()
        {
            // The badge is optional; a button without a counter is skipped.
            if (QuestsButton.NotificationCounter != null)
            {
                var userQuests = GameClient.Instance.User.Quests.UserQuests;
                var completedQuestsCount = 0;

                // Counts quests whose IsComplete is true: with five quests and two complete, the
                // badge is set to 2.
                for (var index = 0; index < userQuests.Count; index++)
                {
                    if (userQuests[index].IsComplete)
                        completedQuestsCount++;
                }
                
                QuestsButton.NotificationCounter.Set(completedQuestsCount, 1f);
            }
        }

        /// <summary>
        /// After a reconnect, the unread handler is re-attached to the store GameClient now holds,
        /// removing it first so it is not added twice, and the report badge is recomputed.
        /// </summary>
        private void OnReconnectHandler(StartSessionData session)
        {
            if (ReportStore != null)
            {
                ReportStore.UnreadCounterChanged -= OnUnreadReportsChangedHandler;
                ReportStore.UnreadCounterChanged += OnUnreadReportsChangedHandler;
            }

            RefreshReportsNotifier();
        }

        private void OnVisualEventAdded(SA.Shared.Logic.Modules.UserLogic.VisualEvents.BaseVisualEvent visualEvent)
        {
            // Only item-acquired visual events change the items badge; other visual events are
            // ignored.
            if (visualEvent is ItemAcquiredVisualEvent)
            {
                RefreshItemsNotifier();
            }
        }

        /// <summary>
        /// Every detach is null-checked so this can run whether or not Initialize got as far as
        /// subscribing, and when client singletons or buttons are absent.
        /// </summary>
        private void Unsubscribe()
        {
            if (CorporationButton != null)
            {
                CorporationButton.OnPostponedClick -= OnCorporationButtonPressed;
            }

            if (ItemsButton != null)
            {
                ItemsButton.OnPostponedClick -= OnItemButtonPressed;
            }

            if (ReportsButton != null)
            {
                ReportsButton.OnPostponedClick -= OnReportsButtonPressed;
            }

            if (MoreButton != null)
            {
                MoreButton.OnPostponedClick -= OnMoreButtonPressed;
            }

            if (QuestsButton != null)
            {
                QuestsButton.OnPostponedClick -= OnQuestButtonPressed;
            }

            if (MainApplication.Instance != null)
            {
                MainApplication.Instance.UpdateAfterReconnectEvent.Del(OnReconnectHandler);
            }

            if (ReportStore != null)
            {
                ReportStore.UnreadCounterChanged -= OnUnreadReportsChangedHandler;
            }

            if (VisualEventsModule != null)
            {
                VisualEventsModule.OnAddVisualEvent -= OnVisualEventAdded;
            }

            if (GameClient.Instance != null && GameClient.Instance.CorporationSystem != null)
            {
                GameClient.Instance.CorporationSystem.CorporationWarnings.CorporationSalaryReadyEvent -= RefreshCorporationNotifier;
            }
            
            if (GameClient.Instance != null && GameClient.Instance.QuestSystem != null)
            {
                GameClient.Instance.QuestSystem.QuestCompletedEvent -= QuestCompletedEventNotifier;
                GameClient.Instance.QuestSystem.QuestCompletedEvent -= QuestCompletedEventNotifier;
                NQuestEvents.ClaimReward.Del(QuestCompletedCounterRefresh);
            }
        }

        /// <summary>
        /// Polls the client until it is ready, then wires the events and fills the badges. Because
        /// of its yield, Subscribe runs on a later frame than OnEnable, not inside it.
        /// </summary>
        private IEnumerator Initialize()
        {
            if (_initialized)
            {
                yield return null;
            }

            // Re-checks every 0.05 seconds; if the report store appears after 0.12 seconds, three
            // waits pass before Subscribe runs.
            while (GameClient.Instance == null ||
                   GameClient.Instance.User == null ||
                   GameClient.Instance.User.Quests == null ||
                   GameClient.Instance.ReportStore == null)
            {
                yield return new WaitForSeconds(0.05f);
            }

            Subscribe();

            _initialized = true;

            RefreshItemsNotifier();
            RefreshReportsNotifier();
            RefreshCorporationNotifier();
        }

        protected void OnEnable()
        {
            // A new coroutine is started on each enable.
            StartCoroutine(Initialize());
        }

        protected void OnDisable()
        {
            Unsubscribe();
        }

        /// <summary>
        /// The category and count passed in are ignored; the badge is always recomputed from the
        /// store's total.
        /// </summary>
        private void OnUnreadReportsChangedHandler(ReportCategory reportType, int count)
        {
            RefreshReportsNotifier();
        }

        private void RefreshReportsNotifier()
        {
            if (!_initialized)
            {
                return;
            }

            if (ReportsButton.NotificationCounter != null)
            {
                // Shows the unread total across all report categories.
                ReportsButton.NotificationCounter.Set(ReportStore.GetTotalUnreadCount(), 0.5f);
            }
        }

        private void RefreshItemsNotifier()
        {
            if (!_initialized)
            {
                return;
            }

            if (ItemsButton.NotificationCounter != null)
            {
                ItemsButton.NotificationCounter.Set(ClientDeferredEvents.GetInventoryItemsAcquiredCount(), 0.5f);
            }
        }

        /// <summary>
        /// The optional parameters let this method serve as the salary-ready event handler and also
        /// be called with no arguments; neither value is used.
        /// </summary>
        public void RefreshCorporationNotifier(SA.Shared.Logic.Modules.UserLogic.User user = null, int salary = 0)
        {
            if (!_initialized)
            {
                return;
            }

            var gameClient = GameClient.Instance;
            var currentUser = gameClient?.User;

            // If any condition fails, for example the user is not in a corporation, the badge is
            // left as it was, not reset.
            if (CorporationButton?.NotificationCounter != null && gameClient != null && gameClient.CorporationSystem != null && currentUser != null && currentUser.Corporations.InCorporation)
            {
                var corporationSystem = gameClient.CorporationSystem;
                var memberInfo = corporationSystem.GetCurrentMemberInfo();
                
                // Shows 1 only when salary may be requested and more than zero is available; with
                // AvailableSalary 0 it shows 0.
                if (memberInfo.CanRequestSalary && memberInfo.AvailableSalary > 0)
                {
                    CorporationButton.NotificationCounter.Set(1, 0.5f);
                }
                else
                {
                    CorporationButton.NotificationCounter.Set(0, 0.5f);
                }
            }
        }

        public void OnSupportButtonClick()
        {
            // Every button action in this widget is ignored while tutorial mode is on.
            if (!TutorialHelper.IsInTutorialMode)
            {
                ErrorReporter.SendSupportMessage();
                MainApplication.Instance.MainHelpShift.ShowFaq();
            }
        }

        public void OnReportsButtonPressed()
        {
            if (!TutorialHelper.IsInTutorialMode)
            {
                ShowUIScreen.ShowReportsScreen();
            }
        }

        public void OnItemButtonPressed()
        {
            if (!TutorialHelper.IsInTutorialMode)
            {
                // Opens the shop on its Shop header tab and Resources category.
                ShowUIScreen.ShowShopScreen(ShopScreenViewParams.HeaderTab.Shop, ShopScreenViewParams.CategoryTab.Resources, null);
            }
        }

        private void OnQuestButtonPressed()
        {
            if (TutorialHelper.IsInTutorialMode) return;

            ShowUIScreen.ShowQuestsV2Screen();
        }

        public void OnCorporationButtonPressed()
        {
            if (!TutorialHelper.IsInTutorialMode)
            {
                ShowUIScreen.ShowCorporationMainScreen();
            }
        }

        public void OnMoreButtonPressed()
        {
            if (!TutorialHelper.IsInTutorialMode)
            {
                // Opens the player settings screen with default subwindow parameters.
                MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.PlayerSettings, new SubwindowSettingsScreenParams());
            }
        }
    }
}
