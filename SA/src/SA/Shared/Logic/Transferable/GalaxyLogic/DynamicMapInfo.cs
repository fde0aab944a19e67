/*
 * Public arrays of planet states, NPC states to update and NPC ids to remove.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Transferable.GalaxyLogic
{
	public class DynamicMapInfo
	{
		public PlanetInfoDynamic[] planetInfos;
		public NpcInfo[] npcInfosToUpdate;
		public PlanetId[] npcsToRemove;
	}
}
