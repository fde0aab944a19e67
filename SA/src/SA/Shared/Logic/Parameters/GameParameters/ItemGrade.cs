/*
 * Item grades, numbered implicitly from NoGrade 1 to Legendary 6, then C 7.
 */
namespace SA.Shared.Logic.Parameters.GameParameters
{
    public enum ItemGrade
    {
        None = 0,
        NoGrade, 
        Common,
        Uncommon,
        Rare,
        Epic,
        Legendary,
        C,
    }
}
