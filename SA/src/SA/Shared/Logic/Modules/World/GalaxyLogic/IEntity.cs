/*
 * Map entity that exposes its position as a SharedVec2.
 */
using SA.Shared.Logic.Transferable.MapLogic;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public interface IEntity
    {
        SharedVec2 Position { get; }
    }
}
