using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters;
using Xunit;

namespace Tests.Shared
{
    [Collection("Shared logic")]
    public class EventJobsTests
    {
        /// <summary>
        /// The events screen shows each event in the league of its kind (a corporate event in the
        /// corporations' leagues) with the milestones and rewards of that league, and the rules
        /// subscreen shows each rule's text, or for a "function_Screen" rule a button that opens
        /// that screen (EventRulesSubScreenViewModel parses its ScreenType): the shipped events hold
        /// a personal and a corporate event whose leagues, milestones, rewards (the first place's among
        /// them) and rules all resolve.
        /// </summary>
        [Fact]
        public void TheShippedEventsHoldAPersonalAndACorporateEventWhoseLeaguesAndRulesResolve()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "UI", "Resources")))
                dir = dir.Parent;
            var settings = Path.Combine(dir.FullName, "UI", "Resources", "EmbeddedSettings");
            var auto = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };
            var leagues = JsonConvert.DeserializeObject<LeaguesParams>(File.ReadAllText(Path.Combine(settings, "Params", "LeaguesParams.json")), auto);
            var events = JsonConvert.DeserializeObject<EventsParams>(File.ReadAllText(Path.Combine(settings, "Params", "EventsParams.json")), auto);
            var strings = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(settings, "Localization", "Strings_en.json")))["Values"];

            Assert.Equal(new[] { false, true }, events.Events.Select(e => e.Corporate).OrderBy(c => c));
            foreach (var e in events.Events)
            {
                Assert.IsType<RepeatableEventParams>(e);
                foreach (var leagueId in e.LeagueIds)
                {
                    Assert.NotNull(e.Corporate ? leagues.GetCorporationLeagueParams(leagueId) : leagues.GetUserLeagueParams(leagueId));
                    Assert.Contains(e.Milestones, m => m.LeagueId == leagueId && m.Milestones.Length > 0);
                    Assert.Contains(e.Rewards, r => r.LeagueId == leagueId && r.Rewards.Any(w => w.PlaceFrom == 0)); // places count from 0
                }
                Assert.True(e.Rules.Length >= 2);
                foreach (var rule in e.Rules)
                {
                    Assert.NotNull(strings[rule.Left]);
                    if (rule.Right.StartsWith("function"))
                        Assert.True(Enum.TryParse<ScreenType>(rule.Right.Split('_')[1], out _), rule.Right);
                    else
                        Assert.NotNull(strings[rule.Right]);
                }
            }
        }
    }
}
