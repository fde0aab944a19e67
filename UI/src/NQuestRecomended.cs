/*
 * Shows one recommended quest: its goal text, a progress bar, one reward item per quest reward,
 * and a button that leaves the screen and starts navigation to that quest. Setup is the entry
 * point. It stores the quest model and calls Refresh, which rebuilds the reward items, sizes the
 * scroll area from the camera's aspect ratio and the reward count, and then schedules a delayed
 * table reposition. The button handler reads the same stored model, so it expects Setup to have
 * run with a non-null quest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Utilities.Extensions;
using DG.Tweening;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Storable.Quests;
using Client.Helpers;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.NQuestScreen;
using UI.NScreens.NQuestListScreen.RecommendedQuest;
using UI.NWidgets.V2.WidgetQuestListItemData;
using UnityEngine;
using QUATELOR;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;

public class NQuestRecomended : MonoBehaviour
{
    [SerializeField] private UIWidget                             _scrollWidget;
    [SerializeField] private UIWidget                             _backgroundWidget;
    [SerializeField] private UIWidget[]                             _widgetToUpdateAnchors;
    [SerializeField] private UIPanel                              _scrollPanel;
    [SerializeField] private NTable                               _itemsTable;
    [SerializeField] private UILabel                              _labelDescription;
    [SerializeField] private NProgressBar                         _progressBar;
    [SerializeField] private LeagueRewardItem                     _itemPref;
    [SerializeField] private RecommendedQuestWidget               _recommendedQuestWidget;
    [SerializeField] private UIButton                             _buttonShow;
    /// <summary>
    /// Holds the reward items created by the last Refresh. They are destroyed and the list is
    /// cleared before new ones are created, so only the current quest's rewards stay in the table.
    /// </summary>
    private                  List<LeagueRewardItem>               _itemsList = new List<LeagueRewardItem>();
    
    private IQuestListItemData _model;
    
    //------------------------------------------------------------------
    
    private void Start()
    {
        // Paired with RemoveIfPresent in OnDestroy, so the click handler is registered at most
        // once and is dropped along with the object.
        _buttonShow.onClick.AddIfNotPresent(OnShowButtonClicked);
    }
    
    /// <summary>
    /// Setup skips the rebuild when the same quest id is passed again, so reward items are not
    /// destroyed and re-created without need. Without a recommended quest (null) the panel is
    /// hidden until one is set up again.
    /// </summary>
    public void Setup(IQuestListItemData itemData)
    {
        gameObject.SetActive(itemData != null);
        // _model is not cleared when null is passed. Setting up the same quest again after a null
        // therefore only re-activates the panel and does not rebuild it.
        if(itemData == null || _model != null && _model.Quest.Id == itemData.Quest.Id)
            return;
        
        _model = itemData;
        Refresh();
    }
    
    //------------------------------------------------------------------
    
    private void Refresh()
    {
        _labelDescription.text = QuestHelper.GetQuestGoal(_model.Quest);

        // The label text is "completed/total", for example "3/10".
        _progressBar.SetValueTo(_model.Quest.Progress.AmountCompleted + "/" + _model.Quest.Progress.AmountTotal,
                                _model.Quest.Progress.AmountCompleted / _model.Quest.Progress.AmountTotal);

        for (int i = 0; i < _itemsList.Count; i++)
        {
            Destroy(_itemsList[i].gameObject);
        }
        
        _itemsList.Clear();
        
        var targetRewardsInfo = _model.Quest.Reward;
        
        for (int i = 0; i < targetRewardsInfo.Count; i++)
        {
            var itemPref = Instantiate(_itemPref, _itemsTable.transform);
            itemPref.Setup(new LeagueQuestRewardInfo(targetRewardsInfo[i]));
            
            _itemsList.Add(itemPref);
        }
        
        var horizontalAspect = UnityEngine.Camera.main.aspect;
        
        // Camera aspect is width divided by height. Screens wider than 1.5 get a fixed height: 130
        // for up to four rewards and 170 for five or more.
        if (horizontalAspect > 1.5f)
        {
            if(targetRewardsInfo.Count < 5)
                _scrollWidget.height = 130;
            else
                _scrollWidget.height = 170;
        }
        else if (horizontalAspect <= 1.5f && horizontalAspect > (4/3f))
        {
            // On narrower screens the height grows by 90 per row of four rewards, capped at 220,
            // 304 or 356 as the screen gets taller. At aspect 1.4 with 3 rewards, 130 + 90 * (3 /
            // 4) is 130 with integer division, which is not above 220, so the height is 40 + 90 *
            // ceil(0.75) = 130.
            if(130 + (90 * (targetRewardsInfo.Count / 4)) > 220f)
                _scrollWidget.height = 220;
            else
                _scrollWidget.height = 40 + 90 * (int)Math.Ceiling(targetRewardsInfo.Count / 4.0);
        }
        else if (horizontalAspect <= (4/3f) && horizontalAspect > (5/4f))
        {
            if(130 + (90 * (targetRewardsInfo.Count / 4)) > 304f)
                _scrollWidget.height = 304;
            else
                _scrollWidget.height = 40 + 90 * (int)Math.Ceiling(targetRewardsInfo.Count / 4.0);
        }
        else if (horizontalAspect <= (5/4f))
        {
            if(130 + (90 * (targetRewardsInfo.Count / 4)) > 356f)
                _scrollWidget.height = 356;
            else
                _scrollWidget.height = 40 + 90 * (int)Math.Ceiling(targetRewardsInfo.Count / 4.0);
        }
        
        // Anchors are refreshed after the height change so the panel and the listed widgets follow
        // the new scroll size.
        _scrollPanel.UpdateAnchors();

        for (int i = 0; i < _widgetToUpdateAnchors.Length; i++)
        {
            _widgetToUpdateAnchors[i].UpdateAnchors();
        }

        _recommendedQuestWidget.Activate(_model.Quest);
        
        // Delayed by 0.1 s because Destroy removes the old items only at the end of the frame. The
        // name string must keep matching RepositionTable.
        Invoke("RepositionTable", 0.1f);
    }

    private void RepositionTable()
    {
        _itemsTable.Reposition();
    }
    
    private void OnDestroy()
    {
        _buttonShow.onClick.RemoveIfPresent(OnShowButtonClicked);
    }

    private void OnShowButtonClicked()
    {
        // Every branch goes back from the current screen before navigating, except Execute when
        // the user has not passed the tutorial, which navigates without going back. Tutorial types
        // not listed here do nothing.
        switch (_model.Quest.TutorialType)
        {
            case TutorialType.None:
                QUATELORSystem.Instance.Back();
                QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(_model.Quest);
                break;

            case TutorialType.Execute:
                if (GameClient.Instance.User.PassedTutorial)
                    QUATELORSystem.Instance.Back();
                
                QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(_model.Quest);
                break;

            case TutorialType.ExecuteWithNext:
                QUATELORSystem.Instance.Back();
                QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(_model.Quest);
                break;

        }
    }

    private void Navigate()
    {
        QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(_model.Quest);
    }
}
