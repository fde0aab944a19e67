/*
 * Kinds of raycast target: buildings, planets and fleet lines, with Building as 0.
 */
namespace Core.Raycast
{
    public enum RaycastableType
    {
        Building,
        Planet,
        FleetLine,
    }
}
