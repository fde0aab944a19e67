/*
 * Displays one quest row in the list. Activate stores the model, and Refresh redraws the icon,
 * goal labels, progress bar and reward items, and switches between the regular and complete
 * states. The claim button enqueues a reward command, and on success it plays the reward trail and
 * publishes a completion event. The show button starts navigating to the quest, going back a
 * screen first where the tutorial state allows it. When a fold animation finishes folded, the
 * reward background is hidden and the gradient anchors return to OnDemand, undoing what
 * NQuestFoldableWidget.ToggleFold turned on.
 */
using System.Collections.Generic;
using Core.Utilities.Extensions;
using QUATELOR.Common.Pools;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;
using SA.Common.Resources;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.NQuestListScreen.Items;
using UI.NScreens.NQuestScreen;
using UI.NWidgets.V2.WidgetQuestListItemData;
using UnityEngine;

namespace UI.NWidgets.V2 {
    public class NQuestListItemDataView : MonoBehaviour {

        [SerializeField]
        private GameObject RegularState;

        [SerializeField]
        private GameObject CompleteState;

        [SerializeField]
        NTable _itemsTable;

        [SerializeField]
        NQuestListItemIcon _itemIcon;

        [SerializeField]
        UILabel _labelDescription;

        [SerializeField]
        NProgressBar _progressBar;

        [SerializeField]
        UILabel _labelDescriptionComplete;

        [SerializeField]
        LeagueRewardItem _itemPref;

        [SerializeField]
        UIButton _buttonClaim;

        [SerializeField]
        UIButton _buttonShow;

        [SerializeField]
        UIWidget _completeGradient;

        [SerializeField]
        GameObject _rewardBackground;

        [SerializeField]
        private NQuestSizePositionAnimatedFollowWidgetComponent _followWidget;
        
        [SerializeField]
        private NQuestFoldableWidget _foldComponent;

        private IQuestListItemData _model;

        private List<LeagueRewardItem> _itemsList = new List<LeagueRewardItem>();

        /// <summary>
        /// Starts at -10 so that the first Refresh activates the icon, unless a quest's Id is
        /// itself -10.
        /// </summary>
        private int prevId = -10;

        /// <summary>
        /// Subscriptions made here are removed in OnDestroy.
        /// </summary>
        private void Start() {
            _buttonClaim.onClick.AddIfNotPresent(OnCompleteButtonClicked);
            _buttonShow.onClick.AddIfNotPresent(OnShowButtonClicked);            
            _followWidget.OnAnimationFinished.Subscribe(FoldAnimationFinished);
        }

        private void Setup(IQuestListItemData itemData) {
            _model = itemData;
            Refresh();
        }

        private void Refresh() {
            // The icon is activated again only when the row now shows a different quest, so
            // refreshing the same quest does not request its art again.
            if (_model.Quest.Id != prevId) {
                _itemIcon.Activate(_model.Quest);
            }
            _labelDescription.text = Client.Helpers.QuestHelper.GetQuestGoal(_model.Quest);
            // For 3 of 10 done, the label reads "3/10" and the fill is 0.3. The float cast
            // prevents integer division, which would give 0. If AmountTotal is 0, the float
            // division gives NaN or infinity instead of throwing.
            _progressBar.SetValueTo(_model.Quest.Progress.AmountCompleted + "/" + _model.Quest.Progress.AmountTotal, (float)_model.Quest.Progress.AmountCompleted / _model.Quest.Progress.AmountTotal);

            _labelDescriptionComplete.text = Client.Helpers.QuestHelper.GetQuestGoal(_model.Quest);

            // Old reward items are destroyed on every refresh, before the current reward list is
            // rebuilt.
            for (int i = 0; i < _itemsList.Count; i++) {
                Destroy(_itemsList[i].gameObject);
            }
            _itemsList.Clear();


            var rewards = _model.Quest.Reward;    

            for (int i = 0; i < rewards.Count; i++) {
                // Instantiated directly under the table. Reposition then runs once, after all the
                // items have been added.
                var rewardItem = Instantiate(_itemPref, _itemsTable.transform);
                rewardItem.Setup(new LeagueQuestRewardInfo(rewards[i]));
                _itemsList.Add(rewardItem);
            }
            
            _itemsTable.Reposition();

            if (_model.Quest.IsComplete) {
                CompleteState.SetActive(true);
                RegularState.SetActive(false);
            }
            else {
                RegularState.SetActive(true);
                CompleteState.SetActive(false);
            }

            prevId = _model.Quest.Id;
        }

        private void OnCloseContextMenu() {
        }

        private void OnDestroy() {
            _buttonClaim.onClick.RemoveIfPresent(OnCompleteButtonClicked);
            _buttonShow.onClick.RemoveIfPresent(OnShowButtonClicked);
            _followWidget.OnAnimationFinished.Del(FoldAnimationFinished);
        }

        private void FoldAnimationFinished() {
            // Runs only when the animation ended in the folded state.
            if (_foldComponent.IsFolded) {
                _rewardBackground.SetActive(false);
                _completeGradient.updateAnchors = UIRect.AnchorUpdate.OnDemand;
            }
        }

        private void OnShowButtonClicked() {
            // A SpecialQuest leaves the screen only after the tutorial is passed, but it starts
            // navigation in both cases. Normal quests always go back first. Other tutorial types
            // do nothing.
            switch (_model.Quest.TutorialType) {
                case SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType.SpecialQuest:
                    if (GameClient.Instance.User.PassedTutorial) {
                        QUATELOR.QUATELORSystem.Instance.Back();
                    }
                    QUATELOR.QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(_model.Quest);
                    break;
                case SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType.Normal:
                case SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType.PassedTutorial:
                    QUATELOR.QUATELORSystem.Instance.Back();
                    QUATELOR.QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(_model.Quest);
                    break;
            }            
        }

        private void Navigate() {
            QUATELOR.QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(_model.Quest);
        }

        private void OnCompleteButtonClicked() {
            // Clicks are ignored until the quest is complete.
            if (_model.Quest.IsComplete) {
                var rewards = _model.Quest.Reward;
                GameClient.Instance.Commander.EnqueueCommand(new SA.Shared.Logic.Commands.GetQuestRewardCmd() { QuestId = _model.Quest.Id }, SA.Shared.Client.Commands.CommandFailBehaviour.Invoke, (result) => {
                    NScreens.NQuestEvents.ClaimReward.Publish();
                    // The callback can run after this row has been destroyed. Unity's equality
                    // check makes this != null false for a destroyed component, and rewards were
                    // captured before the command was enqueued.
                    if (this != null && result.Success && rewards != null && this.gameObject.activeSelf) {
                        QUATELOR.QUATELORSystem.Instance.TrailEffectSystem.Play(rewards, _buttonClaim.transform);
                        UI.NScreens.NQuestScreen.NQuestScreenV2Events.OnCompleteQuestEvent.Publish(_model.Quest.Id);
                        NScreens.NQuestEvents.ClaimReward.Publish();
                    }
                }, null);
            }
        }

        public int GetID() {
            return _model.Quest.Id;
        }

        public void Activate(IQuestListItemData source) {
            Setup(source);
        }
    }
}
