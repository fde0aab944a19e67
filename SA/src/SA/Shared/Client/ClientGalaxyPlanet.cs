using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Client
{
    /// <summary>
    /// A galaxy planet as the client's UserGalaxy holds it, filled from the dynamic planet info the
    /// server sends.
    /// </summary>
    public class ClientGalaxyPlanet : GalaxyPlanet
    {
        public ClientGalaxyPlanet(PlanetId id)
            : base(id)
        {
        }
    }
}
