/*
 * Shows the details of a single quest: title, goal, progress, header art, state icon, rewards, and
 * either a go-to button or a claim button. ActivateContents checks the parameters and caches them,
 * and Setup builds the whole view. Progress comes from the quest's timeline process when one
 * exists, polled every ScreenUpdate, and otherwise from the quest's progress events. When progress
 * first reaches 1, the view switches itself to CompletedItem and rebuilds, which swaps the go-to
 * button for the claim button. ScreenHideStarted unsubscribes, drops the button handlers and
 * clears the parameters.
 */
using System.Collections.Generic;
using Client.Helpers;
using Core;
using Core.Resources.Dynamic;
using Core.Utilities.Extensions;
using DG.Tweening;
using Game;
using Game.Common.Modes;
using Game.LocalMode.Helpers;
using QUATELOR.Widgets;
using QUATELOR;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets.Grids;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Storable.Quests;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NQuestListScreen.Items;
using UnityEngine;

namespace UI.NScreens.NQuestScreen {
    public class NQuestScreen : QUATELORScreen {
        [SerializeField]
        private UITexture _headerTexture;

        [SerializeField]
        private NQuestSwitchIcon _questIcon;

        [SerializeField]
        private UILabel _title;

        [SerializeField]
        private UILabel _goal;

        [SerializeField]
        private NProgressBar _progressBar;

        [SerializeField]
        private NLocalizedButton _functionBtn;

        [SerializeField]
        private NLocalizedButton _claimBtn;

        [SerializeField]
        private NColumnsByWidthGrid _rewardIconsGrid;

        /// <summary>
        /// Reward rows created by PopulateRewards. ClearRewards destroys them before each rebuild.
        /// </summary>
        private readonly List<NQuestRewardListItem> _list = new List<NQuestRewardListItem>();

        /// <summary>
        /// Null while the screen is hidden, and UserQuest returns null in that case.
        /// </summary>
        private QuestScreenParameters _cachedParams;

        /// <summary>
        /// Assigned only for views that are not completed. ScreenUpdate checks VisualType before
        /// reading it.
        /// </summary>
        private ITimelineProcess _timelineProcess;

        private Transform _rewardPrototype;

        private UserQuest UserQuest {
            get {
                return _cachedParams == null
                    ? null
                    : _cachedParams.UserQuest;
            }
        }

        /// <summary>
        /// Loads the reward prefab on first use and reuses it after that.
        /// </summary>
        private Transform RewardPrototype {
            get {
                return _rewardPrototype ?? (_rewardPrototype =
                           MainResources.GetResourceDirectStatic<Transform>(
                               "QUATELORScreens/Quests/QuestRewardItem_Regular_Prefab"));
            }
        }

        public override ScreenType ScreenType {
            get {
                return ScreenType.Quest;
            }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters) {
            base.ActivateContents(parameters);

            if (parameters == null) {
                uLogger.Log("Developer Error! No parameters provided for Quest Screen!", uLogLevel.Error);
                return;
            }

            if (!(parameters is QuestScreenParameters)) {
                uLogger.Log(
                    "Developer Error! Wrong type parameters provided for Quest Screen! Type: " + parameters.GetType() +
                    ".", uLogLevel.Error);
                return;
            }

            // Unsubscribes from the previous quest before the parameters are replaced, or that
            // quest would keep updating this screen.
            if (UserQuest != null) {
                UserQuest.Progress.OnProgressChanged -= OnProgressChanged;
            }

            _cachedParams = (QuestScreenParameters) parameters;
            Setup();
        }

        private void Setup() {
            var quest = _cachedParams.UserQuest;
            if (quest == null) {
                uLogger.Log("Error! Trying to show info on a null quest.", uLogLevel.Warning);
                // With no quest there is nothing to show, so the screen goes back.
                QUATELORSystem.Instance.Back();
                return;
            }

            _title.text = QuestHelper.GetQuestTitle(quest);
            _goal.text = QuestHelper.GetQuestGoal(quest);
            _progressBar.SetValueTo(QuestHelper.QuestProgressToString(quest), quest.Progress.Progress);
            _progressBar.SetAnimationFlag(false);

            var isComplete = quest.IsComplete;
            _functionBtn.gameObject.SetActive(!isComplete);
            _claimBtn.gameObject.SetActive(isComplete);

            _headerTexture.mainTexture = QuestHelper.GetQuestHeaderTexture(quest);
            _questIcon.Setup(_cachedParams.VisualType, quest);

            // A completed view is pinned to full progress. Otherwise a timeline's progress is
            // preferred over the quest's own, and this call overrides the value set a few lines
            // above.
            if (_cachedParams.VisualType != NQuestListSwitchItem.ItemType.CompletedItem) {
                _timelineProcess = QuestHelper.GetQuestTimelineProcess(quest);
                OnProgressChanged(_timelineProcess != null
                    ? _timelineProcess.Progress
                    : quest.Progress.Progress);
            } else {
                OnProgressChanged(1);
            }

            // Removing the handler before adding it keeps a single subscription when Setup runs
            // again on the same quest, as it does from OnProgressChanged.
            UserQuest.Progress.OnProgressChanged -= OnProgressChanged;
            UserQuest.Progress.OnProgressChanged += OnProgressChanged;
            ClearRewards();
            PopulateRewards();
        }

        protected override void ScreenUpdate() {
            // Polling is skipped while another screen is current.
            if (QUATELORSystem.Instance.CurrentScreen.ScreenType != ScreenType) {
                return;
            }

            base.ScreenUpdate();
            if (_cachedParams.VisualType == NQuestListSwitchItem.ItemType.CompletedItem || _timelineProcess == null) {
                return;
            }

            OnProgressChanged(_timelineProcess.Progress);
        }

        private void OnProgressChanged(float progress) {
            if (_cachedParams.VisualType == NQuestListSwitchItem.ItemType.CompletedItem) {
                progress = 1;
            }

            _progressBar.SetValueTo(QuestHelper.QuestProgressToString(UserQuest, progress), progress);
            _progressBar.SetAnimationFlag(false);
            // Only the first time a non-completed view reaches 1 goes further. For example, at
            // 0.99 the method returns, and at 1.0 it switches to completed and calls Setup. Setup
            // then calls OnProgressChanged(1), which returns here because VisualType is now
            // CompletedItem, so there is no recursion.
            if (progress < 1 || _cachedParams.VisualType == NQuestListSwitchItem.ItemType.CompletedItem) {
                return;
            }

             // Changes the shared parameters object, which is why VisualType is a mutable field
             // there.
             _cachedParams.VisualType = NQuestListSwitchItem.ItemType.CompletedItem;
            Setup();
        }

        private void PopulateRewards() {
            foreach (var rewardInfo in UserQuest.Reward) {
                // Each reward clones the prefab into the grid. repositionNow asks the grid to lay
                // out its children again.
                var prototype = Instantiate(RewardPrototype);
                prototype.parent = _rewardIconsGrid.transform;
                _rewardIconsGrid.repositionNow = true;
                prototype.localScale = Vector3.one;
                var comp = prototype.GetComponent<NQuestRewardListItem>();
                _list.Add(comp);
                comp.Setup(rewardInfo);
            }
        }

        private void ClearRewards() {
            // Removes from the front until the list is empty, destroying each row's GameObject.
            while (_list.Count > 0) {
                var prototype = _list[0];
                var obj = prototype.gameObject;
                _list.RemoveAt(0);
                Destroy(obj);
            }
        }

        private void OnFunctionBtnPressed() {
            // A SpecialQuest opens its related screen until the tutorial is passed. After that,
            // like normal quests, it switches to base mode if needed, moves to the current planet
            // base and starts navigating to the quest. Other tutorial types do nothing.
            switch (UserQuest.TutorialType) {
                case TutorialType.SpecialQuest:

                    if (GameClient.Instance.User.PassedTutorial) {
                        var quest = UserQuest;
                        if (Game.GameSceneManager.CurrentGameModeType != GameModeType.Base) {
                            MainApplication.Instance.GetScene<GameSceneManager>().ActivateLocalMapMode();
                        }

                        LocalMapModeHelper.GoToCurrentPlanetBase();
                        QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(quest);
                    } else {
                        QuestHelper.ShowQuestRelatedScreen(UserQuest);
                    }

                    break;
                case TutorialType.Normal:
                case TutorialType.PassedTutorial: {
                    var quest = UserQuest;
                    if (Game.GameSceneManager.CurrentGameModeType != GameModeType.Base) {
                        MainApplication.Instance.GetScene<GameSceneManager>().ActivateLocalMapMode();
                    }

                    LocalMapModeHelper.GoToCurrentPlanetBase();
                    QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(quest);
                    break;
                }
            }
        }

        private void OnClaimBtnPressed() {
            // Rewards are read first because hiding the screen clears _cachedParams, after which
            // UserQuest is null.
            var rewards = UserQuest.Reward;
            GameClient.Instance.Commander.EnqueueCommand(
                new GetQuestRewardCmd {
                    QuestId = UserQuest.Id
                });
            QUATELORSystem.Instance.Back();
            QUATELORSystem.Instance.TrailEffectSystem.Play(rewards, null);
        } 

        protected override void ScreenShowStarted() {
            base.ScreenShowStarted();
            // Handlers are added on every show and cleared on hide, so they never pile up.
            _functionBtn.onClick.Add(new EventDelegate(OnFunctionBtnPressed));
            _claimBtn.onClick.Add(new EventDelegate(OnClaimBtnPressed));
        }

        protected override void ScreenHideStarted() {
            if (UserQuest != null) {
                UserQuest.Progress.OnProgressChanged -= OnProgressChanged;
            }

            _functionBtn.onClick.Clear();
            _claimBtn.onClick.Clear();

            _cachedParams = null;
            base.ScreenHideStarted();
        }
    }
}
