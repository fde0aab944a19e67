/*
 * Warp slot states. Active, CanBeOpenedForRes and Running continue implicitly as 3, 4 and 5.
 */
namespace SA.Shared.Logic.Modules.UserLogic.TWC
{
    public enum WarpSlotState
    {
        None = 0,
        Locked = 1,
        Unlocked = 2,
        Active,
        CanBeOpenedForRes,
        Running,
    }
}
