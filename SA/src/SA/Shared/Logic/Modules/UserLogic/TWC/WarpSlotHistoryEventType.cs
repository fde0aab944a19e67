/*
 * Warp slot history event kinds. Replaced is the only member besides None.
 */
namespace SA.Shared.Logic.Modules.UserLogic.TWC
{
    public enum WarpSlotHistoryEventType
    {
        None = 0,
        Replaced = 1,
    }
}
