/*
 * Gives each galaxy entity a display category relative to the current client user, and counts how
 * many entries at the start of a list share one category.
 */
using Client.Base;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System.Collections.Generic;

namespace Client.Helpers
{
	public class EntityCategorizer : IGalaxyEntityCategorizer
	{
		public static void DetermineCategoryStatic(GalaxyEntity galaxyEntity)
		{
			if (galaxyEntity == null)
			{
				return;
			}

			// The first matching test wins, so the user's own planet is Me even if it is empty,
			// and the NPC check comes before the ally and colony tests.
			if (GameClient.Instance.User.Planets.Contains(galaxyEntity.Id))
			{
				galaxyEntity.Category = EntityCategory.Me;
			}
			else if (galaxyEntity.IsEmpty)
			{
				galaxyEntity.Category = EntityCategory.Empty;
			}
			else if (galaxyEntity.IsNpc)
			{
				galaxyEntity.Category = EntityCategory.NpcPlanets;
			}
			else if (galaxyEntity.IsAlly(GameClient.Instance.User))
			{
				galaxyEntity.Category = EntityCategory.Allies;
			}
			else if (galaxyEntity.IsColonized)
			{
				galaxyEntity.Category = EntityCategory.EnemyColonies;
			}
			else
			{
				galaxyEntity.Category = EntityCategory.Enemies;
			}
		}

		public void DetermineCategory(GalaxyEntity galaxyEntity)
		{
			DetermineCategoryStatic(galaxyEntity);
		}

		public int CountFirstOfCategory(EntityCategory category, List<GalaxyEntity> entities)
		{
			if (entities == null || entities.Count == 0)
			{
				return 0;
			}

			int count = 0;
			// Stops at the first mismatch, so counting Me over the categories Me, Me, Allies, Me
			// gives 2, not 3.
			for (int i = 0; i < entities.Count; i++)
			{
				if (category == entities[i].Category)
				{
					count++;
				}
				else
				{
					break;
				}
			}
			return count;
		}
	}
}
