/*
 * Rating category stored as a byte: None 0, Graphics 1 and Gameplay 2.
 */
namespace SA.Shared.Logic.Modules.UserLogic.RateUs
{
    public enum RateUsType : byte
    {
        None = 0,
        Graphics,
        Gameplay
    }
}
