/*
 * Identifies a fleet unit by a string id, with an int count.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public interface IFleetUnit
    {
        string Id { get; }
        int Count { get; }
    }
}
