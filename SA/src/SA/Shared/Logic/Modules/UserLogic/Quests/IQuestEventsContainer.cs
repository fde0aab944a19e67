/*
 * Lets quest handlers subscribe and unsubscribe for each event type, optionally for a target id
 * that defaults to null.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
	/// <summary>
	/// The in modifier makes the interface contravariant, so a container of IQuestEventHandler can
	/// be used where a container of a derived handler type is expected.
	/// </summary>
	public interface IQuestEventsContainer<in TEventHandler> where TEventHandler : IQuestEventHandler
	{
		void Subscribe(QuestEventType eventType, TEventHandler eventHandler, string targetId = null);

		void Unsubscribe(QuestEventType eventType, TEventHandler eventHandler, string targetId = null);
	}
}
