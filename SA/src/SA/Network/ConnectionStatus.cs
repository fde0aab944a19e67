/*
 * Lists connection states with implicit values; None is 0, which is what an unset field holds.
 */
namespace SA.Network
{
    public enum ConnectionStatus
    {
        None,
        Inactive,
        Active,
    }
}
