/*
 * Pairs a planet id with its static planet info, both set once in the constructor.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;

namespace Client.UserMap
{
	public class ClientPlanetInfoStatic
	{
		public ClientPlanetInfoStatic(PlanetId id, PlanetInfoStatic infoStatic)
		{
			Id = id;
			InfoStatic = infoStatic;
		}

		public PlanetId Id { get; private set; }
		public PlanetInfoStatic InfoStatic { get; private set; }
	}
}
