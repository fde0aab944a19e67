/*
 * Applies server and report signals about NPC stations to the client UserGalaxy and announces the
 * changes through two EventTriggers. OnNpcDestroyed fires once for each affected station, and
 * OnNpcsUpdated fires once after each batch.
 */
using System;
using System.Collections.Generic;
using Client.Base;
using Client.Wrappers.Tutorial;
using JetBrains.Annotations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Client;

namespace Client.Wrappers
{
	public class ClientNpcsEventsReceiver : ClientBase
	{
		public EventTrigger OnNpcsUpdated = new EventTrigger();
		public EventTrigger<NpcStation> OnNpcDestroyed = new EventTrigger<NpcStation>();

		public void RemoveNpcByReport([NotNull] Report report)
		{
			var battleReport = report as BattleReport;

			// Only a player win that destroyed an NPC defender marks the station. Other reports,
			// or a missing station at that position, change nothing.
			if (battleReport != null
				&& User != null
				&& battleReport.Result == BattleReport.ResultType.PlayerWin
				&& battleReport.IsTargetDestroyed
				&& battleReport.Defender.Type == BattleReport.OpponentType.Npc)
			{
				uLogger.Log("Marking Npc destroyed by report signal", uLogLevel.Warning);
				var userGalaxy = (SA.Shared.Client.UserGalaxy)User.Galaxy;
				var entity = userGalaxy.GetEntity(battleReport.Defender.PlanetId);

				var npcStation = entity as NpcStation;
				if (npcStation == null)
					return;

				npcStation.IsDestroyed = true;

				OnNpcDestroyed.Publish(npcStation);
				OnNpcsUpdated.Publish();
			}
		}
		public void NpcDestroyedSignal([CanBeNull] IList<NpcInfo> npcs)
		{
			if (npcs != null && User != null)
			{
				var galaxy = User.Galaxy as SA.Shared.Client.UserGalaxy;
				if (galaxy == null)
					return;

				for (var i = 0; i < npcs.Count; i++)
				{
					// A station already on the map is announced as destroyed before
					// CreateAndAddNpcStation replaces it with the data from the server.
					var entity = galaxy.GetEntity(npcs[i].PlanetId) as NpcStation;
					if (entity != null)
						OnNpcDestroyed.Publish(entity);

					galaxy.CreateAndAddNpcStation(npcs[i], true);
				}

				OnNpcsUpdated.Publish();
			}
		}

		public void NpcRemovalSignal([CanBeNull] IList<Guid> npcIds)
		{
			// Removal by Guid goes to the NpcRemover. Nothing happens if there is no remover or no
			// list.
			ClientNpcRemover remover = GameClient.Instance.NpcRemover;
			if (npcIds != null && remover != null)
			{
				foreach (Guid id in npcIds)
					remover.RemoveNpcStation(id);
			}
		}

		public void NpcAddedSignal([CanBeNull] List<NpcInfo> infos)
		{
			var galaxy = (SA.Shared.Client.UserGalaxy)User.Galaxy;

			foreach (NpcInfo info in infos)
				galaxy.CreateAndAddNpcStation(info, needUpdateLabels: true);

			OnNpcsUpdated.Publish();
		}
	}
}
