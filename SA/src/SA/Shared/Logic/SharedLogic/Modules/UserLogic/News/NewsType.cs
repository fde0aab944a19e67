/*
 * News kinds stored as a byte: Regular 0, Breaking 1 and ServerMergeCompensation 2.
 */
namespace SA.Shared.Logic.SharedLogic.Modules.UserLogic.News
{
    public enum NewsType : byte
    {
        Regular = 0,
        Breaking,
        ServerMergeCompensation
    }
}
