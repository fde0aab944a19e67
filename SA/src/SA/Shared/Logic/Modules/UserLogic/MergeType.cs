/*
 * Merge outcome: none, merged, or merged with the nickname.
 */
namespace SA.Shared.Logic.Modules.UserLogic {
    public enum MergeType {
        None,
        Merged,
        MergedWithNickname,
    }
}
