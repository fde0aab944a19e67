using System;
using System.IO;
using GameSettings;
using SA.Resources;
using Xunit;

namespace Tests.Client
{
    public class ApplicationSettingsTests
    {
        [Fact]
        public void TheShippedSettingsFileIsReadWithItsServersAndKeepsTheDefaultsItLeavesOut()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "001_UI", "Resources")))
            {
                dir = dir.Parent;
            }

            var previous = UnityEngine.Resources.Root;
            UnityEngine.Resources.Root = Path.Combine(dir.FullName, "001_UI", "Resources");
            try
            {
                var settings = ApplicationSettings.Deserialize();

                Assert.Equal("127.0.0.1", settings.ReleaseServer.Host);
                Assert.Equal("7001", settings.ReleaseServer.Port);
                Assert.Equal(ApplicationSettings.ServerType.Game, settings.ReleaseServer.Type);
                var messenger = Assert.Single(settings.Servers);
                Assert.Equal(ApplicationSettings.ServerType.MessengerFrontend, messenger.Type);
                Assert.Equal("7002", messenger.Port);
                Assert.Equal(ResourceLoaderType.Cdn, settings.ResourceLoaderType);
                Assert.Equal(60f, settings.CommonTaskTimeout);
                Assert.True(settings.CauseReloadOnLocalCommandError);
            }
            finally
            {
                UnityEngine.Resources.Root = previous;
            }
        }
    }
}
