/*
 * Holds four header values fixed at construction and writes them onto every event passed to Set.
 */
using SA.Shared.Logic.Statistics.Events.Abstract;
using SA.Shared.Logic.Statistics.Events.PdEnums;

namespace SA.Shared.Logic.Statistics
{
    /// <summary>
    /// Fills the shared header of every event: project, environment, logic version and realm.
    /// </summary>
    public class StatisticsEventSetter : IStatisticsEventBaseSetter
    {
        private readonly string _project;
        private readonly Env _env;
        private readonly uint _logicVersion;
        private readonly string _realmId;

        public StatisticsEventSetter(string project, Env env, uint logicVersion, string realmId)
        {
            _project = project;
            _env = env;
            _logicVersion = logicVersion;
            _realmId = realmId;
        }

        /// <summary>
        /// Set is virtual so derived setters can add fields. GameEventSetter calls this first, so
        /// the base header is always in place before its own values.
        /// </summary>
        public virtual void Set(StatisticsEvent @event)
        {
            @event.SetBaseProperties(_project, _env, _logicVersion, _realmId);
        }
    }
}
