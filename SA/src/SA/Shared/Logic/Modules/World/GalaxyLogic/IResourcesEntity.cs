/*
 * Resource holder with a Resources getter and SetResources. Its Add and Remove calls each take
 * their own reason enum.
 */
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public interface IResourcesEntity
    {
        Resources Resources { get; }

        void AddResources(Resources resources, AddResourcesReason reason);

        void SetResources(Resources resources);

        void RemoveResources(Resources resources, RemoveResourcesReason reason);
    }
}
