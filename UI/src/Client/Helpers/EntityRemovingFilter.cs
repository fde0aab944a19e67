/*
 * Decides which galaxy entities may be removed; fake NPC stations, null entities, and the user's
 * own and allied entities are kept.
 */
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace Client.Helpers
{
	public class EntityRemovingFilter : IGalaxyEntityRemovingFilter
	{
		public bool IsRemoveable(GalaxyEntity entity)
		{
			if ((entity as FakeNpcStation) != null)
			{
				return false;
			}

			return entity != null && entity.Category != EntityCategory.Me && entity.Category != EntityCategory.Allies;
		}
	}
}
