/*
 * Declares quest action parameters that expose a string TargetId.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract
{
    public interface IIdActionParams
    {
        string TargetId { get; }
    }
}
