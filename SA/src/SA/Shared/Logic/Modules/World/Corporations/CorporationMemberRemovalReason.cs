/*
 * Reasons a corporation member is removed. Values after None are implicit, from Quit 1 to Leave 5.
 */
namespace SA.Shared.Logic.Modules.World.Corporations
{
    public enum CorporationMemberRemovalReason
    {
        None = 0,
        Quit,
        Kicked,
        Banned,
        CorporationLeft,
        Leave,
    }
}
