/*
 * Carries out NPC station removal on the client by forwarding each call to the UserGalaxy it was
 * built with. A station can be addressed by its planet id or by its NPC Guid. Marking a station as
 * destroyed calls DestroyNpcStation instead of a removal.
 */
using SA.Shared.Client.Context;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Client
{
    /// <summary>
    /// Removes NPC stations from the client's galaxy or marks them destroyed.
    /// </summary>
    public sealed class ClientNpcRemover : INpcRemover
    {
        private readonly UserGalaxy _userGalaxy;

        public ClientNpcRemover(UserGalaxy userGalaxy)
        {
            _userGalaxy = userGalaxy;
        }

        public void RemoveNpcStation(PlanetId id)
        {
            _userGalaxy.RemoveNpcStation(id);
        }

        public void RemoveNpcStation(System.Guid npcId)
        {
            _userGalaxy.RemoveNpcStation(npcId);
        }

        public void MarkNpcDestroyed(PlanetId id)
        {
            _userGalaxy.DestroyNpcStation(id);
        }
    }
}
