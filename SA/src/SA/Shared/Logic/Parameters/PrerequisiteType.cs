/*
 * Prerequisite kinds, numbered explicitly from None 0 to Tutorial 3.
 */
namespace SA.Shared.Logic.Parameters
{
    public enum PrerequisiteType
    {
        None = 0,
        Building = 1,
        Technology = 2,
        Tutorial = 3
    }
}
