/*
 * Combines system events (an app version and a push text) with daily event notices, each of them
 * keyed by User. It also declares raisers that match these events by name: OnNewAppVersion pairs
 * with NewVersion, and OnSystemPush pairs with Push.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events
{
    public interface ISystemWarnings
    {
        #region Events

        event Action<User, string> NewVersion;
        event Action<User, string> Push;

        event Action<User, string> DailyEventStarted;
        event Action<User, string, int> DailyEventRewardReceived;
        /// <summary>
        /// Milestone events carry long points, whereas the reward events carry an int place.
        /// </summary>
        event Action<User, string, long> DailyEventMilestoneReceived;
        event Action<User, string> DailyEventFinished;
        event Action<User, string, int> DailyEventCorporationRewardReceived;
        /// <summary>
        /// Unlike the other daily events, place comes before the event name here, and
        /// OnDailyEventAlmostFinished keeps that same order.
        /// </summary>
        event Action<User, int, string> DailyEventAlmostFinished;

        #endregion

        #region Event raisers

        void OnNewAppVersion(User user, string appVersion);
        void OnSystemPush(User user, string push);
        void OnDailyEventStarted(User user, string eventName);
        void OnDailyEventFinished(User user, string eventName);
        void OnDailyEventRewardReceived(User user, string eventName, int place);
        void OnDailyEventCorporationRewardReceived(User user, string eventName, int place);
        void OnDailyEventMilestoneReceived(User user, string eventName, long points);
        void OnDailyEventAlmostFinished(User user, int place, string eventName);

        #endregion
    }
}
