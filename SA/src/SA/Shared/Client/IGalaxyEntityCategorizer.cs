/*
 * Declares a void call that determines the category of a GalaxyEntity.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Client
{
    public interface IGalaxyEntityCategorizer
    {
        void DetermineCategory(GalaxyEntity entity);
    }
}
