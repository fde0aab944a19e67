/*
 * Enumerates unit move operations stored in a byte, with explicit values from 0 to 3.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public enum UnitMoveOperation : byte
    {
        None = 0,
        Add = 1,
        Remove = 2,
        Destroyed = 3,
    }
}
