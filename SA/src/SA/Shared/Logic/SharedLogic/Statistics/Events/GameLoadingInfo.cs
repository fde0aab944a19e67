/*
 * Describes a game-loading statistics event holding a loading-type string and a loading time in
 * seconds. Json.NET writes them under keys whose slash suffix matches each property's type, and
 * the event reports itself as "loading_game_info".
 */
using Newtonsoft.Json;

namespace SA.Shared.Logic.SharedLogic.Statistics.Events
{
    public class GameLoadingInfo : SA.Shared.Logic.Statistics.Events.Abstract.GameEvent
    {
        internal GameLoadingInfo() { }

        public override string type
        {
            get { return "loading_game_info"; }
        }

        /// <summary>
        /// loading type : istyo , full , minimal
        /// </summary>
        [JsonProperty("loading_type/s")]
        public string LoadingType { get; set; }

        /// <summary>
        /// loading time in seconds
        /// </summary>
        [JsonProperty("loading_time_sec/ui32")]
        public uint LoadingTime { get; set; }

        public override void Sanitize()
        {
            base.Sanitize();
            // Reset to an empty string rather than null, unlike the string fields other events
            // clear.
            LoadingType = string.Empty;
            LoadingTime = 0;
        }
    }
}
