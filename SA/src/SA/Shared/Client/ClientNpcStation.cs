using System;
using System.Linq;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace SA.Shared.Client
{
    /// <summary>
    /// An NPC station on the client. NPC names are name keys of the faction; Localize turns one into
    /// text once the client has set the localizer from its loaded strings.
    /// </summary>
    public class ClientNpcStation : NpcStation
    {
        private static Func<string, string> _localizer;

        public ClientNpcStation(NpcInfo npcInfo)
            : base(npcInfo)
        {
        }

        public static void SetLocalizer(Func<string, string> localizer)
        {
            _localizer = localizer;
        }

        /// <summary>
        /// Without a localizer the name key is returned as it is.
        /// </summary>
        public static string Localize(string nameKey)
        {
            return _localizer == null || nameKey == null ? nameKey : _localizer(nameKey);
        }

        /// <summary>
        /// The faction whose name key (or localized name) is given; the first faction when none
        /// matches.
        /// </summary>
        public static NpcFaction AssumeNpcFactionByName(string name)
        {
            foreach (var pair in NpcNames)
            {
                if (pair.Value == name || Localize(pair.Value) == name)
                {
                    return pair.Key;
                }
            }

            return NpcNames.Keys.First();
        }
    }
}
