/*
 * Builds the client's user state from the StartSessionData argument taken from the parent task. It
 * creates a new logic context, applies the game state, sets the galaxy categorizer and updates the
 * entity info of each user planet. It then initializes the wrappers update behaviour and registers
 * the home planet's map chunk and its eight neighbours with the solar load provider, all
 * synchronously in Enter.
 */
using Client.Base;
using Core;
using Core.SceneLoader.TaskManager;

namespace Login.Tasks
{
	public class LoginTaskInitUser : BaseTaskWithResult
	{
		#region Core implementation

		public override void Enter()
		{
			base.Enter();
			var controller = GameClient.Instance;
			// The argument is fetched by the name StartSessionData, so the parent must hold it
			// under that key before this task enters.
			var data = Parent.PopArgument<SA.Shared.Logic.Transferable.StartSessionData>("StartSessionData");

			controller.LogicContext = new Client.LogicContext.ClientLogicContext(new Client.ModelsProviders.ClientCorporationMemberInfoProvider());
			controller.ApplyGameState(data);
			controller.UserGalaxy.SetCategorizer(new Client.Helpers.EntityCategorizer());
			foreach (var entity in data.UserPlanets)
			{
				controller.UserGalaxy.UpdateEntityInfo(entity, null);
			}

			controller.WrappersUpdateBehaviour.Init(controller);
			var centerChunkCoord = GameClient.Instance.Map.GetChunkCoordByPlanetId(GameClient.Instance.User.HomePlanetId);
			// Builds the 3x3 block of chunk coordinates centred on the home chunk. With centre
			// (5,7) the list is (5,7), (5,6), (5,8), (4,8), (4,6), (6,6), (6,8), (4,7), (6,7).
			// Each offset coordinate is cast back to short.
			var chunksForLoad =
				new SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId[]
				{
					centerChunkCoord,
					new SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId() {X = centerChunkCoord.X, Y = (short) (centerChunkCoord.Y - 1)},
					new SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId() {X = centerChunkCoord.X, Y = (short) (centerChunkCoord.Y + 1)},
					new SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId() {X = (short) (centerChunkCoord.X - 1), Y = (short) (centerChunkCoord.Y + 1)},
					new SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId() {X = (short) (centerChunkCoord.X - 1), Y = (short) (centerChunkCoord.Y - 1)},
					new SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId() {X = (short) (centerChunkCoord.X + 1), Y = (short) (centerChunkCoord.Y - 1)},
					new SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId() {X = (short) (centerChunkCoord.X + 1), Y = (short) (centerChunkCoord.Y + 1)},
					new SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId() {X = (short) (centerChunkCoord.X - 1), Y = centerChunkCoord.Y},
					new SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId() {X = (short) (centerChunkCoord.X + 1), Y = centerChunkCoord.Y}
				};
			foreach (var mapChunkId in chunksForLoad)
			{
				// Each chunk is read from the map's chunk provider and registered together with
				// its coordinate.
				var mapChunk = GameClient.Instance.Map.MapChunkProvider.ReadChunk(mapChunkId);
				Game.GlobalMode.Behaviour.Controllers.Providers.Entities.SolarsLoadProvider.AddChunk(mapChunk, mapChunkId);
			}
			Result = TaskExecuteResultType.Succeded;
		}

		#endregion
	}
}
