/*
 * Warp slot kinds, numbered None 0, Common 1 and Premium 2.
 */
namespace SA.Shared.Logic.Modules.UserLogic.TWC
{
    public enum WarpSlotType
    {
        None = 0,
        Common = 1,
        Premium = 2
    }
}
