/*
 * Holds a chat channel group ID and the game region it applies to, which defaults to
 * BackupDefault.
 */
using SA.Shared.Logic.Parameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Client.Helpers
{
    public class ChatRegion
    {
        public string ChannelGroupID;

        public GameParameters.Regions Region = GameParameters.Regions.BackupDefault;
    }
}
