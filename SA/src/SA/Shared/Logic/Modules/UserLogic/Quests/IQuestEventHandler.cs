/*
 * Declares a quest handler whose Check method receives quest user event args.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
	public interface IQuestEventHandler
	{
		void Check(QuestUserEventArgs eventArgs);
	}
}
