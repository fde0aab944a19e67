/*
 * Declares quest action parameters that expose an integer Level.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract
{
    public interface ILvlQuestActionParams
    {
        int Level { get; }
    }
}
