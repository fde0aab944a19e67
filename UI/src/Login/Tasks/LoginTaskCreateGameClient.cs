/*
 * Replaces the global game client with a new GameClientController, resetting any existing one
 * first. It also sets the fleet unit container factory to build ObservableUnitContainer instances,
 * and succeeds within Enter.
 */
using Client.Base;
using Core;
using Core.SceneLoader.TaskManager;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.Abstract;

namespace Login.Tasks
{
    public class LoginTaskCreateGameClient : BaseConnectTaskWithResult
    {
        #region Methods

        public override void Enter()
        {
            base.Enter();
            Fleet.UnitContainerFactory = (o, f) => new ObservableUnitContainer(f);

            if (GameClient.Instance != null)
            {
                GameClient.Instance.Reset();
            }

            GameClient.Instance = new GameClientController();
            Result = TaskExecuteResult.Succeded;
        }
        
        #endregion
    }
}
