using Core;
using Core.Network.ConnectionSettings;
using Core.SceneLoader.TaskManager;
using SA.Network;
using SA.Server;

namespace SA.Initialization.Tasks
{
    /// <summary>
    /// Gives HttpRequest its URL and retry helper, and registers the server endpoints of the
    /// settings (the messenger frontend, and the master server when one is set) in the
    /// connection infos. The game server itself is chosen later by the login scene.
    /// </summary>
    public class InitNetworkTask : BaseTaskWithResult
    {
        public override void Enter()
        {
            base.Enter();

            var app = MainApplication.Instance;
            var settings = app.ApplicationSettings;

            HttpRequest.SetHelper(new SettingsHttpRequestHelper(settings));

            if (settings.Servers != null)
            {
                foreach (var server in settings.Servers)
                {
                    if (server == null || string.IsNullOrEmpty(server.Host))
                    {
                        continue;
                    }

                    app.ConnectionInfos.Infos[server.Type] = new ConnectionInfo(server.Host, server.Port, server.Scheme);
                }
            }

            Result = TaskExecuteResultType.Succeded;
        }
    }
}
