/*
 * Adds client-side map and event side effects to the shared galaxy notice handler. Teleport
 * notices remove the old quad tree entity before base handling, NPC destruction is forwarded to
 * the NPC event receiver after base handling, and planet lookups never return null.
 */
using Core;
using Game.GlobalMode;
using SA.Shared.Client;
using SA.Shared.Client.NoticeSystem;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.Notices;

namespace Client.Helpers
{
	public class UnityGalaxyNoticeHandler : ClientGalaxyNoticeHandler
	{
		public UnityGalaxyNoticeHandler(User user, SA.Shared.Client.UserGalaxy galaxy)
			: base(user, galaxy)
		{ }

		public override void Apply(BaseTeleportedNotice notice)
		{
			// The player's own quad tree entry is keyed by the home planet id, not by a separate
			// player id.
			PlanetId playerId = User.HomePlanetId;
			GameClient.Instance.Map.QuadTree.RemoveEntity(playerId);

			MainApplication.Instance.GetGameMode<GlobalMapGameMode>().Reset(true);
			base.Apply(notice);
		}

		public override void Apply(ForeignTeleportNotice notice)
		{
			GameClient.Instance.Map.QuadTree.RemoveEntity(notice.PreviousLocation);
			base.Apply(notice);
		}

		protected override void OnApply(NpcDestroyedNotice report)
		{
			base.OnApply(report);
			GameClient.Instance.NpcsEventsReceiver.NpcDestroyedSignal(report.NpcsInfo);
		}

		protected override GalaxyEntity GetTargetPlanet(PlanetId id)
		{
			GalaxyEntity galaxyEntity = base.GetTargetPlanet(id);

			// On a lookup miss, a new GalaxyPlanet with the requested id is returned instead of
			// null.
			if (galaxyEntity == null)
			{
				galaxyEntity = new GalaxyPlanet(id);
			}

			return galaxyEntity;
		}
	}
}
