/*
 * Root of every statistics event: subclasses supply the type name, and SetBaseProperties fills the
 * project, environment, version and realm shared by all events, which Sanitize clears again.
 */
using Newtonsoft.Json;
using SA.Shared.Logic.Statistics.Events.PdEnums;
using SA.Shared.Logic.Utilities;

namespace SA.Shared.Logic.Statistics.Events.Abstract
{
    public abstract class StatisticsEvent : ISanitizable
    {
        public abstract string type { get; }

        /// <summary>
        /// Derived from Env: Bot gives "Bot", and any other value, None included, gives
        /// "MobileDevice".
        /// </summary>
        [JsonProperty("site")]
        public string Site              => Env == Env.Bot ? "Bot" : "MobileDevice";

        [JsonProperty("v")]
        public  int V             => 2;

        [JsonProperty("project")]
        public  string Project       { get; private set; }

        [JsonProperty("version/ui32")]
        public  uint Version        { get; private set; }

        public  Realm Realm        { get; private set; }

        public Env Env { get; private set; }

        internal void SetBaseProperties(string project, Env env, uint version, string realm)
        {
            Project             = project;
            Env                 = env;
            Version             = version;
            // A null or empty realm string leaves Realm null.
            Realm               = StringEnum.Create<Realm>(realm);
        }

        public virtual void Sanitize()
        {
            Project             = null;
            Env                 = Env.None;
            Version             = 0;
            Realm               = null;
        }
    }
}
