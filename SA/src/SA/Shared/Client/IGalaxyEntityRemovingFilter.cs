/*
 * Declares a predicate that says whether a GalaxyEntity may be removed.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Client
{
    public interface IGalaxyEntityRemovingFilter
    {
        bool IsRemoveable(GalaxyEntity entity);
    }
}
