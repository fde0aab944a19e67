/*
 * Checks the shipped client data under UI/Resources: the application settings, the localization
 * string files and the game params. Each test first climbs from the test binary's directory
 * through its parents until one holds UI/Resources. Resources.Root and the SharedJson converter
 * are process-wide state, and the "Shared logic" collection keeps these tests from running in
 * parallel with others that use them.
 */
using System;
using System.IO;
using System.Linq;
using QUATELOR.Localization;
using SA.Common.SharedProviders;
using GameSettings;
using Newtonsoft.Json;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Resources;
using Xunit;

namespace Tests.Client
{
    [Collection("Shared logic")]
    public class ApplicationSettingsTests
    {
        [Fact]
        public void TheShippedSettingsFileIsReadWithItsServersAndKeepsTheDefaultsItLeavesOut()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Each step takes the parent, so the first ancestor that has a UI/Resources folder
            // wins.
            while (!Directory.Exists(Path.Combine(dir.FullName, "UI", "Resources")))
            {
                dir = dir.Parent;
            }

            // The previous root is kept so the finally block can restore it for later tests in the
            // collection.
            var previous = UnityEngine.Resources.Root;
            UnityEngine.Resources.Root = Path.Combine(dir.FullName, "UI", "Resources");
            try
            {
                // Deserialize reads the settings through Resources.Root, so it sees the shipped
                // file rather than whatever root was set before.
                var settings = ApplicationSettings.Deserialize();

                Assert.Equal("127.0.0.1", settings.ReleaseServer.Host);
                Assert.Equal("7001", settings.ReleaseServer.Port);
                Assert.Equal(ApplicationSettings.ServerType.Game, settings.ReleaseServer.Type);
                // Assert.Single fails unless Servers holds exactly one entry; the release server
                // is a separate property and is not part of this list.
                var messenger = Assert.Single(settings.Servers);
                Assert.Equal(ApplicationSettings.ServerType.MessengerFrontend, messenger.Type);
                Assert.Equal("7002", messenger.Port);
                Assert.Equal(ResourceLoaderType.Cdn, settings.ResourceLoaderType);
                // The timeout is compared as a float, so the file must yield exactly 60.
                Assert.Equal(60f, settings.CommonTaskTimeout);
                Assert.True(settings.CauseReloadOnLocalCommandError);
                // the Facebook app and the platforms' sign-in that MainSocialNetworks offers on a phone
                Assert.False(string.IsNullOrEmpty(settings.SocialNetworks.FacebookAppId));
                Assert.True(settings.SocialNetworks.GpgsEnabled && settings.SocialNetworks.GameCenterEnabled);
            }
            finally
            {
                UnityEngine.Resources.Root = previous;
            }
        }

        [Fact]
        public void EachShippedLanguageHasItsCommonAndSystemStringsWithTheKeysOfEnglish()
        {
            // LoginTaskLoadStrings fails the login when the chosen language lacks either file
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "UI", "Resources")))
            {
                dir = dir.Parent;
            }

            // The converter is installed before any file is read, because NStringsCollection is
            // deserialized through SharedJson below.
            SharedJson.SetConverter(new global::Client.SharedProviders.ClientSharedJson()); // as the start scene reads them
            var folder = Path.Combine(dir.FullName, "UI", "Resources", "EmbeddedSettings", "Localization");
            // The language code is the file name between the prefix and the extension:
            // "Strings_en.json" gives "en".
            var languages = Directory.GetFiles(folder, "Strings_*.json").Select(f => Path.GetFileNameWithoutExtension(f).Substring("Strings_".Length)).ToList();
            Assert.Contains("en", languages);
            // With only English present, the loop below would compare English with itself and
            // prove nothing.
            Assert.True(languages.Count > 1);
            foreach (var prefix in new[] { "Strings_", "SystemStrings_" })
            {
                // English is the reference for each prefix, and it is also compared with itself in
                // the inner loop.
                var english = Keys(Path.Combine(folder, prefix + "en.json"));
                foreach (var language in languages)
                {
                    var file = Path.Combine(folder, prefix + language + ".json");
                    Assert.True(File.Exists(file), file);
                    // Both arrays are sorted, so file order does not matter; any key that is
                    // missing or extra makes the arrays differ.
                    Assert.Equal(english, Keys(file));
                }
            }
        }

        [Fact]
        public void TheParamsAreReadWithTheGamesTypesThatTheyNameAndANameOfAnyOtherTypeIsRefused()
        {
            // ClientSharedJson reads the params files, also those that the server sends and the client keeps
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "UI", "Resources")))
            {
                dir = dir.Parent;
            }

            SharedJson.SetConverter(new global::Client.SharedProviders.ClientSharedJson());
            var file = Path.Combine(dir.FullName, "UI", "Resources", "EmbeddedSettings", "Params", "GameParams.json");
            var gameParams = SharedJson.Deserialize<GameParams>(File.ReadAllText(file));
            // The Bank boost of the Bunker at level 1 must come back as the typed Resources class,
            // not a generic JSON object, which shows that a type named in the file is honoured.
            Assert.IsType<SA.Shared.Logic.Storable.UserLogic.Resources>(gameParams.Buildings["Bunker"][1].BuildingBoosts[BoostTypes.Bank]);
            // A $type that names a type outside the game's own, here this test class, must make
            // deserialization throw instead of creating the object.
            Assert.Throws<JsonSerializationException>(() =>
                SharedJson.Deserialize<object>("{\"$type\": \"Tests.Client.ApplicationSettingsTests, Tests\"}"));
        }

        /// <summary>
        /// Reads one strings file and returns its keys sorted, so two files can be compared
        /// regardless of key order.
        /// </summary>
        private static string[] Keys(string file)
        {
            var collection = SharedJson.Deserialize<NStringsCollection>(File.ReadAllText(file));
            return collection.Values.Keys.OrderBy(k => k).ToArray();
        }
    }
}
