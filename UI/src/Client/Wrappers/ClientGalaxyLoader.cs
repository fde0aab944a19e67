/*
 * Loads galaxy data from the server through the game client's Commander and merges it into the
 * client-side UserGalaxy. Each method sends one request and does its work in the reply callback,
 * so the galaxy is changed only when a reply arrives. Quad loads add planets and NPC stations and
 * then refresh labels once. Zoom loads also remove NPC stations that the server no longer reports
 * inside the zoomed rectangle. Planet lookups remove an entity that comes back empty.
 */
using System;
using System.Collections.Generic;
using Client.Base;
using Client.Wrappers.Tutorial;
using JetBrains.Annotations;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace Client.Wrappers
{
	public class ClientGalaxyLoader : ClientBase
	{
		/// <summary>
		/// Adds every planet and NPC station from the returned quads, then refreshes labels once
		/// for the whole batch. The callback runs even when the reply is null, so callers are
		/// always resumed.
		/// </summary>
		public void LoadDataForQuads(LoadQuadsCmdInfo info, [NotNull] Action callback)
		{
			GameClientController gameClient = GameClient.Instance;

			gameClient.Commander.LoadDataForQuads(info, quadsInfo =>
			{
				if (quadsInfo != null)
				{
					SA.Shared.Client.UserGalaxy userGalaxy = gameClient.UserGalaxy;

					foreach (QuadInfo quadInfo in quadsInfo.QuadInfos)
					{
						if (quadInfo.PlanetInfos != null)
						{
							foreach (PlanetInfoDynamic planetInfo in quadInfo.PlanetInfos)
								userGalaxy.AddPlanet(planetInfo);
						}

						if (quadInfo.NpcInfos != null)
						{
							foreach (NpcInfo npcInfo in quadInfo.NpcInfos)
								userGalaxy.CreateAndAddNpcStation(npcInfo);
						}
					}

					// Labels are refreshed once here rather than per entity, because AddPlanet and
					// CreateAndAddNpcStation are called without needUpdateLabels.
					userGalaxy.UpdateLabels();
				}

				callback.Invoke();
			});
		}

		public void ListenToQuadChanges(LoadQuadsCmdInfo info)
		{
			GameClientController gameClient = GameClient.Instance;

			gameClient.Commander.ListenToQuadChanges(info);
		}

		public void GetPlanetInfoCommand(PlanetId planetId, [NotNull] Action<GalaxyEntity> callback)
		{
			GameClientController gameClient = GameClient.Instance;

			gameClient.Commander.GetPlanetInfoCommand(planetId, result =>
			{
				// If the galaxy is gone when the reply arrives, the reply is dropped and the
				// caller's callback is never invoked.
				if (gameClient.UserGalaxy == null)
					return;

				gameClient.UserGalaxy.UpdateEntityInfo(
					new GalaxyEntityLoadInfo
					{
						Id = planetId,
						Info = result
					},
					loadedEntity =>
					{
						// The caller is notified before the cleanup below, so it still sees the
						// null result. Outside tutorial mode, a planet that loads as null is
						// removed from both the galaxy and the map's quad tree.
						callback.Invoke(loadedEntity);

						if (loadedEntity == null
						    && !TutorialHelper.IsInTutorialMode)
						{
							gameClient.UserGalaxy.RemoveEntity(planetId);
							gameClient.Map.QuadTree.RemoveEntity(planetId);
						}
					});
			});
		}

		public void GetZoom(ZoomCmdInfo info, Action callback)
		{
			GameClientController gameClient = GameClient.Instance;

			gameClient.Commander.GetZoom(info, zoomInfo =>
			{
				SA.Shared.Client.UserGalaxy userGalaxy = GameClient.Instance.UserGalaxy;

				if (zoomInfo.PlanetDynamicInfos != null)
				{
					foreach (PlanetInfoDynamic planetDynamicInfo in zoomInfo.PlanetDynamicInfos)
						userGalaxy.AddPlanet(planetDynamicInfo, needUpdateLabels: true);
				}

				// Collects the positions of NPCs in the reply, so the rectangle sweep below keeps
				// them and removes every other station. Each Remove on a match also shrinks the
				// set.
				HashSet<PlanetId> npcStationsPositions = null;
				if (zoomInfo.NpcInfos != null)
				{
					npcStationsPositions = new HashSet<PlanetId>();

					foreach (NpcInfo npcInfo in zoomInfo.NpcInfos)
					{
						userGalaxy.CreateAndAddNpcStation(npcInfo, needUpdateLabels: true);
						npcStationsPositions.Add(npcInfo.PlanetId);
					}
				}

				// Sweeps every cell of the zoomed rectangle. For example, LeftTop (10,20) with
				// Width 2 and Height 1 visits (10,20) and (11,20). If only (10,20) holds a
				// reported NPC, the station at (11,20) is removed unless it is a FakeNpcStation.
				for (short x = info.LeftTop.X; x < info.LeftTop.X + info.Width; x++)
				{
					for (short y = info.LeftTop.Y; y < info.LeftTop.Y + info.Height; y++)
					{
						var pos = new PlanetId
						{
							X = x,
							Y = y
						};

						if (npcStationsPositions != null && npcStationsPositions.Count > 0)
						{
							if (npcStationsPositions.Remove(pos))
								continue;
						}

						if (userGalaxy.GetEntity(pos) is FakeNpcStation)
							continue;

						userGalaxy.RemoveNpcStation(pos);
					}
				}

				if (zoomInfo.Flights != null)
				{
					GameClient.Instance.FlightsStore.UpdateFlightsInfo(zoomInfo.Flights, ClientFlightsStore.FlightsType.Common);
				}

				callback.Invoke();
			});
		}
	}
}
