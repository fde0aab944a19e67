/*
 * Model for the quest screen. FillQuestData copies the user's quests and drops building quests
 * targeting "AnsibleRing" when the Corporations functionality is unavailable. It then lets the
 * local quest logic split the quests into groups and sets RecommendedQuest and QuestListData. The
 * view calls FillQuestData and then reads both fields, so they hold current data only after that
 * call.
 */
using System.Collections.Generic;
using Core;
using Core.Versioning;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;
using UI.NWidgets.V2.WidgetQuestListItemData;

public class NQuestScreenV2Parameters : QUATELOR.Screens.AbstractScreenParameters
{
    protected override QUATELOR.Screens.ScreenParametersCompareResult CompareWithImpl(QUATELOR.Screens.AbstractScreenParameters screenParameters)
    {
        // Any two parameter sets compare as equal.
        return QUATELOR.Screens.ScreenParametersCompareResult.I_AM_EQUAL;
    }
}

public class NQuestScreenV2Model : ViewModelBase<NQuestScreenV2Parameters>
{
    public List<NQuestListItemData> QuestListData = new List<NQuestListItemData>();
    public NQuestListItemData       RecommendedQuest;
    
    /// <summary>
    /// Rebuilds the list of quests and picks the first unfinished quest as the recommended one.
    /// </summary>
    public void FillQuestData()
    {
        bool hasCompletedQuests = false;
        bool hasQuestsInProgress = false;
        bool hasRecommendedQuest = false;
        
        var completedQuests = new List<UserQuest>();
        var inProgressQuests = new List<UserQuest>();
        // A copy, so the RemoveAll below does not change the user's own quest list.
        var quests          = new List<UserQuest>(GameClient.Instance.User.Quests.UserQuests);

        if (!MainApplication.Instance.MainVersioning.CheckIfAvailable(MainVersioning.Functionality.Corporations))
        {
            var removedCount = quests.RemoveAll(x => x is BuildingUserQuest q && q.TargetId == "AnsibleRing");
            uLogger.Log("Removed " + removedCount + " unsupported quests");
        }
        
        // Fills the two lists and sets the flags by reference. Only inProgressQuests and
        // hasRecommendedQuest are read afterwards.
        GameClient.Instance.LocalQuests.GetQuestsGroups(quests, completedQuests, inProgressQuests, ref hasCompletedQuests, ref hasQuestsInProgress, ref hasRecommendedQuest);
        
        // RecommendedQuest is the first unfinished quest when there is one; otherwise it is null.
        if (hasRecommendedQuest)
        {
            RecommendedQuest = new NQuestListItemData(inProgressQuests[0]);
        }
        else
        {
            RecommendedQuest = null;
        }

        QuestListData.Clear();
        
        for (int i = 0; i < quests.Count; i++)
        {
            // The recommended quest is left out of the list by id, since the panel above shows it.
            // With no recommended quest, every remaining quest is listed.
            if(RecommendedQuest == null || quests[i].Id != RecommendedQuest.Quest.Id)
                QuestListData.Add(new NQuestListItemData(quests[i]));
        }
    }
}
