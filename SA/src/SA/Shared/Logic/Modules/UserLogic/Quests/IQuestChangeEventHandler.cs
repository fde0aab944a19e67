namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
	/// <summary>
	/// Handler of quest change events (building upgraded, research done, units produced, quest
	/// started, completed or rewarded) subscribed through QuestSystem.ChangeEventsContainer.
	/// </summary>
	public interface IQuestChangeEventHandler : IQuestEventHandler
	{
	}
}
