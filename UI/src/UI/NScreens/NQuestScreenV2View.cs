/*
 * Quest screen view. On activation, Refresh shows a loader, fills the model, hides the list and
 * sets up the recommended quest panel; half a second later the parameterless QuestsLoaded rebuilds
 * every list item. A quest-complete event takes the other path, QuestsLoaded(int), which refills
 * the model, destroys only the completed quest's item and adds items for quests not yet shown.
 * Both paths hand the header widget followed by the items' follow components to the fold
 * controller, then refresh the scroll view. _folowingWidgetsList is the state both paths share and
 * holds every item currently shown.
 */
using System.Collections;
using System.Collections.Generic;
using UI.NWidgets.V2;
using UI.NScreens.NQuestScreen;
using UnityEngine;
using DG.Tweening;
using QUATELOR.Widgets;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.NAnimation.AnimationWidgets;

namespace UI.NScreens
{
    public class NQuestEvents
    {
        public static EventTrigger ClaimReward = new EventTrigger();
    }
    
    public class NQuestScreenV2View : ScreenViewBase<NQuestScreenV2Model, NQuestScreenV2Parameters>
    {
        private const float                           QuestPanelHideYPosition      = -240f;
        private const float                           QuestPanelMoveAnimationTime  = 0.75f;
        [SerializeField] private NQuestRecomended    _recomendedQuest;
        [SerializeField] private NScrollView          _scrollView;
        [SerializeField] private FoldableContentScrollviewController _foldController;
        [SerializeField] private SizePositionAnimatedFollowWidgetComponent _questHeaderWidget;
        [SerializeField] private NQuestListItemDataView      _questPref;
        [SerializeField] private AlphaShowHideAnimationWidget _loaderAnimationWidget;
        [SerializeField] private AlphaShowHideAnimationWidget _wrapContentAnimationWidget;
        private            bool                       _shouldBeShown;
        
        private            bool                       _subscribedToQuestAddedEvent;
        private            Sequence                   _moveSequence;
        private            float                      _questPanelCachedStartYPosition = int.MinValue;

        /// <summary>
        /// Items currently in the list, matched to quests through GetID.
        /// </summary>
        private          List<NQuestListItemDataView> _folowingWidgetsList = new List<NQuestListItemDataView>();
        
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Called once at initialization, before the first FillQuestData.
            GameClient.Instance.QuestSystem.Sort();
        }
        
        protected override void Subscribe()
        {
            // Subscribed before the base subscription and removed after the base unsubscription,
            // so the handler stays live for the whole subscribed span.
            NQuestScreenV2Events.OnCompleteQuestEvent.Subscribe(CompleteQuestHandler);
            
            base.Subscribe();
        }
        
        private void CompleteQuestHandler(int questId)
        {
            QuestsLoaded(questId);
        }
        
        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            NQuestScreenV2Events.OnCompleteQuestEvent.Del(CompleteQuestHandler);
        }
        
        private void QuestsLoaded(int id)
        {
            ViewModel.FillQuestData();

            _recomendedQuest.Setup(ViewModel.RecommendedQuest);

            for (int i = 0; i < _folowingWidgetsList.Count; i++)
            {
                // Only the first item with the completed id is removed; the loop stops after it.
                if (_folowingWidgetsList[i].GetID() == id)
                {
                    Destroy(_folowingWidgetsList[i].gameObject);
                    _folowingWidgetsList.RemoveAt(i);
                    break;
                }
            }
            
            List<SizePositionAnimatedFollowWidgetComponent> widgetList = new List<SizePositionAnimatedFollowWidgetComponent>();
            
            for (int i = 0; i < ViewModel.QuestListData.Count; i++)
            {
                bool isInActiveList = false;

                // Example: with model ids 1, 2 and 5 and items already shown for 1 and 2, only an
                // item for 5 is created.
                for (int j = 0; j < _folowingWidgetsList.Count; j++)
                {
                    if (ViewModel.QuestListData[i].Quest.Id == _folowingWidgetsList[j].GetID())
                    {
                        isInActiveList = true;
                    }
                }

                // New items are appended at the end, so on this path the order is the existing
                // items followed by new ones, not the model's order.
                if (!isInActiveList)
                {
                    var reward = Instantiate(_questPref, _foldController.transform);
                    
                    reward.Activate(ViewModel.QuestListData[i]);
                    reward.transform.localPosition = Vector3.zero;
                    
                    _folowingWidgetsList.Add(reward);
                }
            }
            
            // The header goes first so the fold controller receives it ahead of the items.
            widgetList.Add(_questHeaderWidget);

            for (int i = 0; i < _folowingWidgetsList.Count; i++)
            {
                widgetList.Add(_folowingWidgetsList[i].GetComponent<NQuestSizePositionAnimatedFollowWidgetComponent>());
            }
            
            _foldController.Activate(widgetList.ToArray());

            _scrollView.OnScrollBackToContentAfterContentChange();
            _scrollView.RefreshCenteringScript();
            _scrollView.OnContentRefreshed();
        }

        private void QuestsLoaded()
        {
            List<SizePositionAnimatedFollowWidgetComponent> widgetList = new List<SizePositionAnimatedFollowWidgetComponent>();
            
            for (int i = 0; i < _folowingWidgetsList.Count; i++)
            {
                // Full rebuild: every item is destroyed and then re-created in the model's order.
                Destroy(_folowingWidgetsList[i].gameObject);
            }
            
            _folowingWidgetsList.Clear();
            
            widgetList.Add(_questHeaderWidget);

            for (int i = 0; i < ViewModel.QuestListData.Count; i++)
            {
                var reward = Instantiate(_questPref, _foldController.transform);
                
                reward.Activate(ViewModel.QuestListData[i]);
                reward.transform.localPosition = Vector3.zero;
                
                widgetList.Add(reward.GetComponent<NQuestSizePositionAnimatedFollowWidgetComponent>());

                _folowingWidgetsList.Add(reward);
            }
            
            _foldController.Activate(widgetList.ToArray());

            // The loader hides only once the items exist, and the content fades in last.
            _loaderAnimationWidget.Hide();
            
            _scrollView.OnScrollBackToContentAfterContentChange();
            _scrollView.RefreshCenteringScript();
            _scrollView.OnContentRefreshed();
            
            _wrapContentAnimationWidget.Show();
        }
        
        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            
            Refresh();
        }
        
        private IEnumerator ShowInstantCoroutine()
        {
            yield return null;
        }
        
        private void Refresh()
        {
            // The loader is shown at once and the list is hidden while the model is refilled.
            _loaderAnimationWidget.Show();
            _loaderAnimationWidget.FinishAnimation(true);

            ViewModel.FillQuestData();

            _wrapContentAnimationWidget.Hide();

            _recomendedQuest.Setup(ViewModel.RecommendedQuest);
            
            // The full rebuild waits 0.5 s. The name string must keep matching QuestsLoaded.
            Invoke("QuestsLoaded", 0.5f);
        }
        
        private void ClipMoved()
        {
            
        }
        
        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);
        }

        public void UnInit()
        {
            // Drops the quest-complete subscription together with the base subscriptions.
            Unsubscribe();
        }
    }
}
