/*
 * Logs each step of confirming user timeline entries keyed by integer id, on top of the base
 * validator's confirmed and unconfirmed tracking. Each hook builds a message with the subclass's
 * Type label and the current counts. Log then sends that message both to the local logger and to
 * the remote log client under the Timelines category.
 */
namespace Client.Base.Validation
{
    using SA.Shared.Logic.Modules.UserLogic.Timelines;

    public abstract class TimelineValidator : EventValidatorBase<int, UserTimelineEntry>
    {
        /// <summary>
        /// Label put into every message so log lines from different timeline kinds can be told
        /// apart.
        /// </summary>
        protected abstract string Type { get; }

        protected override void OnConfirmed(int id, UserTimelineEntry entry)
        {
            Log(string.Format("Timeline {0} confirmed for {1}, confirmed: {2}, unconfirmed: {3}",
                Type, entry, ConfirmedCount.ToString(), UnConfirmedCount.ToString()));
        }

        protected override void OnConfirmedAdded(int id)
        {
            // Only the id is known at this point, so the id is logged instead of an entry.
            Log(string.Format("Added confirmed timeline {0} for {1}, confirmed: {2}",
                Type, id.ToString(), ConfirmedCount.ToString()));
        }

        protected override void OnUnconfirmedAdded(int id, UserTimelineEntry entry)
        {
            Log(string.Format("Added unconfirmed timeline {0} for {1}, unconfirmed: {2}",
                Type, entry, UnConfirmedCount.ToString()));
        }

        private static void Log(string message)
        {   
            uLogger.Log(message, uLogLevel.Info, uLogSystem.Timelines);
            MelveLia.UnityLogClient.LogManager.SendCustomLogMessage(
                "Timelines",
                "TimelineValidator",
                message);
        }
    }
}
