/*
 * Galaxy entity identity, made of a PlanetId and a Name.
 */
namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public interface IGalaxyEntity
    {
        PlanetId Id { get; }

        string Name { get; }
    }
}
