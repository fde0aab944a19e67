/*
 * Declares quest action parameters that expose an integer Quantity.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract
{
    public interface IQntQuestActionParams
    {
        int Quantity { get; }
    }
}
