/*
 * Relays system notices and daily event notices to subscribers. Each On method raises one event
 * synchronously and passes its arguments in the order it received them, and nothing is stored.
 * None of the methods are virtual, so a subclass cannot change what they raise.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;

namespace SA.Shared.Client.Context
{
    public class BaseSystemWarnings : ISystemWarnings
    {
        /// <summary>
        /// The event names differ from their raisers: OnSystemPush raises Push and OnNewAppVersion
        /// raises NewVersion.
        /// </summary>
        public event Action<User, string> Push;
        public event Action<User, string> NewVersion;
        public event Action<User, string> DailyEventStarted;
        public event Action<User, string, int> DailyEventRewardReceived;
        public event Action<User, string> DailyEventFinished;
        public event Action<User, string, int> DailyEventCorporationRewardReceived;
        public event Action<User, string, long> DailyEventMilestoneReceived;
        /// <summary>
        /// Here the place comes before the event name, the reverse of the reward events, so
        /// handlers must take (user, place, eventName).
        /// </summary>
        public event Action<User, int, string> DailyEventAlmostFinished;

        public void OnNewAppVersion(User user, string appVersion)
        {
            NewVersion?.Invoke(user, appVersion);
        }

        public void OnSystemPush(User user, string push)
        {
            Push?.Invoke(user, push);
        }

        public void OnDailyEventStarted(User user, string eventName)
        {
            DailyEventStarted?.Invoke(user, eventName);
        }

        public void OnDailyEventRewardReceived(User user, string eventName, int place)
        {
            DailyEventRewardReceived?.Invoke(user, eventName, place);
        }

        public void OnDailyEventFinished(User user, string eventName)
        {
            DailyEventFinished?.Invoke(user, eventName);
        }

        public void OnDailyEventCorporationRewardReceived(User user, string eventName, int place)
        {
            DailyEventCorporationRewardReceived?.Invoke(user, eventName, place);
        }

        public void OnDailyEventMilestoneReceived(User user, string eventName, long points)
        {
            DailyEventMilestoneReceived?.Invoke(user, eventName, points);
        }

        /// <summary>
        /// Keeps the place-first order of DailyEventAlmostFinished when it forwards the call.
        /// </summary>
        public void OnDailyEventAlmostFinished(User user, int place, string eventName)
        {
            DailyEventAlmostFinished?.Invoke(user, place, eventName);
        }
    }
}
