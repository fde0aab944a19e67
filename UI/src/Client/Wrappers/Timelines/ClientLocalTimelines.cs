/*
 * Keeps the client's timelines in step with the server. About once a second Update advances the
 * user and scans for timelines whose time is over, then completes them according to their
 * completion type. Two validators hold timeline ids that are waiting for server confirmation, one
 * for creation and one for completion. Local creation and completion events mark an id unconfirmed
 * and start a timeout. If the id is still unconfirmed when the timeout fires, the server is asked
 * to confirm, with up to four attempts before a TimelineUnsync error and a forced reconnect.
 * Completions reported by the server arrive through OnRemoteTimelineProcessComplete. Init
 * subscribes to the user's timeline events, and Uninit unsubscribes and clears both validators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base.Validation;
using Client.Utilities;
using MelveLia.UnityLogClient;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Client;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Protocol.GameToClientProtocol;
using Core.ErrorHandling;

namespace Client.Wrappers.Timelines
{
    public class ClientLocalTimelines : ClientBase
    {
        private const float UpdateDispatchPeriod = 1f; // 1 sec.
        
        /// <summary>
        /// How long a remote-only timeline may stay stopped without a server completion before the
        /// client asks the server to confirm.
        /// </summary>
        private static readonly TimeSpan RemoteOnlyTimelineTimeout = TimeSpan.FromSeconds(10);

        /// <summary>
        /// retryCount starts at 1, so each entry gets at most four confirm requests. The fourth
        /// failure goes to OnConfirmError.
        /// </summary>
        private const int ConfirmationRetryCount = 4;

        /// <summary>
        /// Seconds of frame time since the last dispatch.
        /// </summary>
        float _updateTimeThresholdS;

        /// <summary>
        /// Due timelines are collected here and completed only after the loop over
        /// User.Timelines.Timelines has finished. That way ForceCompleteTimelineProcess is never
        /// called during that enumeration.
        /// </summary>
        private readonly List<UserTimelineEntry> _localTimelinesToComplete = new List<UserTimelineEntry>();
        
        public ClientLocalTimelines()
        {
            TimelineCompletionValidator = new TimelineCompletionValidator();
            TimelineCreationValidator = new TimelineCreationValidator();
        }

        public TimelineCompletionValidator TimelineCompletionValidator { get; private set; }
        public TimelineCreationValidator TimelineCreationValidator { get; private set; }

        public override void Update()
        {
            _updateTimeThresholdS += UnityEngine.Time.deltaTime;

            if (!(_updateTimeThresholdS >= UpdateDispatchPeriod))
            {
                return;
            }

            // Reset to zero rather than reduced by the period, so extra time is dropped. For
            // example, frames of 0.6 s and 0.6 s reach 1.2 s, dispatch once, and restart at 0.
            _updateTimeThresholdS = 0;
            User.Update();

            UpdateLocalTimelines();;
        }

        private void UpdateLocalTimelines()
        {
            foreach (var entry in User.Timelines.Timelines)
            {
                if (!entry.Timeline.IsInited)
                {
                    continue;
                }

                // A timeline whose creation the server has not yet confirmed is held back even
                // when its time is over.
                if (!entry.Timeline.IsTimeOver || TimelineCreationValidator.IsUnconfirmed(entry.TimelineId))
                {
                    continue;
                }

                switch (entry.CompletionType)
                {
                    case TimelineCompletionType.Remote:
                        if (TimelineCompletionValidator.IsUnconfirmed(entry.TimelineId))
                        {
                            continue;
                        }

                        // For example, 12 s after stopping exceeds the 10 s limit. The id is
                        // marked unconfirmed, so later scans skip it at the IsUnconfirmed check
                        // above while the confirm request is pending.
                        if (entry.Timeline.ElapsedAfterStopping > RemoteOnlyTimelineTimeout)
                        {
                            TimelineCompletionValidator.AddUnconfirmed(entry.TimelineId, entry);
                            SetTimelineCompletionConfirmationTimeout(entry);
                        }
                        break;
                    case TimelineCompletionType.Local:
                        // Local timelines complete as soon as their time is over, with no server
                        // round-trip first.
                        _localTimelinesToComplete.Add(entry);
                        break;
                    case TimelineCompletionType.LocalWaitForRemote:
                        // if we got confirmation that timeline can be completed in local - do so
                        if (TimelineCompletionValidator.IsConfirmed(entry.TimelineId))
                        {
                            _localTimelinesToComplete.Add(entry);
                        }
                        break;
                    default:
                        // An unknown completion type throws out of Update.
                        throw new ArgumentOutOfRangeException(nameof(entry.CompletionType), entry.CompletionType,
                            null);
                }
            }

            if (_localTimelinesToComplete.Count > 0)
            {
                foreach (var entry in _localTimelinesToComplete)
                {
                    // A buff whose parameter id equals the timeline name gets a buff-end log
                    // before the timeline is completed.
                    var localCompletedBuff = User.Buffs.BuffList.FirstOrDefault(buff => buff.Params.Id == entry.Timeline.Name);
                    if (localCompletedBuff != null)
                    {
                        LogManager.SendCustomLogMessage("Buff", "End", localCompletedBuff.TimelineName);
                    }
                    LogTimelines(uLogLevel.Log, "CompleteTimelineLocally",
                        $"Complete timeline {entry} locally.");
                    User.ClientTimelines().ForceCompleteTimelineProcess(entry.TimelineId);
                }
                // Cleared so the next dispatch starts with an empty buffer.
                _localTimelinesToComplete.Clear();
            }
        }

        /// <summary>
        /// Should not be called from here. Call timeline getter instead.
        /// </summary>
        private void OnLocalTimelineProcessAdded(UserTimelineEntry timelineEntry)
        {
            // Until the server confirms creation through OnRemoteTimelineProcessAdded,
            // UpdateLocalTimelines will not complete this timeline.
            TimelineCreationValidator.AddUnconfirmed(timelineEntry.TimelineId, timelineEntry);
            SetTimelineCreationConfirmationTimeout(timelineEntry);
        }
        
        public void OnRemoteTimelineProcessAdded(int timelineId)
        {
            TimelineCreationValidator.AddConfirmed(timelineId);
        }
        
        private void OnLocalTimelineProcessDone(UserTimelineEntry timelineEntry)
        {
            LogTimelines(uLogLevel.Log, "TimelineCompletedLocally",
                $"Timeline {timelineEntry} completed locally, completion type: {timelineEntry.CompletionType}");
            // Remote timelines wait for the server. Local and LocalWaitForRemote timelines report
            // the completion and then wait for the server to confirm it.
            switch (timelineEntry.CompletionType)
            {
                case TimelineCompletionType.Remote:
                    break;
                case TimelineCompletionType.Local:
                case TimelineCompletionType.LocalWaitForRemote:
                    var timelineId = timelineEntry.TimelineId;
                    SharedActionsReporter.Instance.Get().ReportCommon(
                        ReportedUserActionType.TimelineCompleted,
                        "Local: " + timelineId);
                    // The module releases (sanitizes) the entry once this event returns, so the
                    // confirmation that may come later keeps a copy that still names the timeline.
                    var completedEntry = new UserTimelineEntry();
                    completedEntry.Setup(timelineEntry.Timeline, timelineEntry.OriginalStopTime, timelineEntry.CompletionType, timelineEntry.SpeedUpType);
                    TimelineCompletionValidator.AddUnconfirmed(timelineId, completedEntry);
                    SetTimelineCompletionConfirmationTimeout(completedEntry);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(timelineEntry.CompletionType),
                        timelineEntry.CompletionType,
                        null);
            }
        }
        
        private void SetTimelineCreationConfirmationTimeout(UserTimelineEntry timelineEntry, int retryCount = 1)
        {
            // On a successful confirm request, creation is recorded as confirmed through the same
            // path the server's own notification uses.
            SetTimelineConfirmationTimeout(TimelineCreationValidator,
                GameClient.Instance.Commander.ConfirmTimelineProcessStarted,
                entry => OnRemoteTimelineProcessAdded(entry.TimelineId),
                timelineEntry,
                "creation",
                retryCount);
        }

        private void SetTimelineCompletionConfirmationTimeout(UserTimelineEntry timelineEntry, int retryCount = 1)
        {
            // On a successful confirm request, the entry goes through the private
            // OnRemoteTimelineProcessComplete overload, just like a server-reported completion.
            SetTimelineConfirmationTimeout(TimelineCompletionValidator,
                GameClient.Instance.Commander.ConfirmTimelineProcessCompleted,
                OnRemoteTimelineProcessComplete,
                timelineEntry,
                "completion",
                retryCount);
        }

        /// <summary>
        /// Static, so the validator, the command to send and the success action all arrive as
        /// parameters, and both creation and completion use this one retry loop. confirmer receives
        /// the timeline id and a result callback.
        /// </summary>
        private static void SetTimelineConfirmationTimeout(TimelineValidator validator, Action<int, Action<VoidResult>> confirmer,
            Action<UserTimelineEntry> onSuccess,
            UserTimelineEntry timelineEntry, string action, int retryCount = 1)
        {
            GameClientHelperBehaviour.SetTimelineConfirmationTimeout(() =>
            {
                // If a confirmation arrived before the timer fired, nothing is sent.
                if (!validator.IsUnconfirmed(timelineEntry.TimelineId))
                {
                    return;
                }

                LogTimelines(uLogLevel.Warning, "TimelineConfirmationTimeout",
                    $"Timeline {action} confirmation timed out for {timelineEntry}");
                confirmer(timelineEntry.TimelineId, result =>
                    {
                        if (result.Success)
                        {
                            onSuccess(timelineEntry);
                        }
                        else
                        {
                            // Trace: attempts 1, 2 and 3 fail and schedule attempts 2, 3 and 4.
                            // Attempt 4 failing meets 4 >= 4 and ends in OnConfirmError.
                            if (retryCount >= ConfirmationRetryCount)
                            {
                                OnConfirmError(timelineEntry, result, action);
                            }
                            else
                            {
                                SetTimelineConfirmationTimeout(validator, confirmer, onSuccess, timelineEntry, action,
                                    retryCount + 1);
                            }
                        }
                    }
                );
            });
        }

        /// <summary>
        /// Should not be called from here. Call timeline getter instead.
        /// </summary>
        public void OnRemoteTimelineProcessComplete(CompleteTimelineProcessCommand completeTimelineProcessCommand)
        {
            var timelineProcessId = completeTimelineProcessCommand.TimelineId;
            var timelineEntry = User.Timelines.FindTimelineProcess(timelineProcessId);
            // The id was not found locally, so only confirmation state is recorded. It is recorded
            // when the server allows local finishing, or when the id was already waiting for
            // confirmation. Otherwise nothing changes.
            if (timelineEntry == null)
            {
                if (completeTimelineProcessCommand.CanFinishLocally)
                {
                    TimelineCompletionValidator.AddConfirmed(timelineProcessId);
                }
                else if (TimelineCompletionValidator.IsUnconfirmed(timelineProcessId))
                {
                    TimelineCompletionValidator.AddConfirmed(timelineProcessId);
                }

                return;
            }

            OnRemoteTimelineProcessComplete(timelineEntry);
        }

        private void OnRemoteTimelineProcessComplete(UserTimelineEntry timelineEntry)
        {
            var timelineId = timelineEntry.TimelineId;
            // For Local and LocalWaitForRemote, recording the confirmation is enough. For
            // LocalWaitForRemote, that confirmation is what lets UpdateLocalTimelines complete it
            // on a later scan.
            switch (timelineEntry.CompletionType)
            {
                case TimelineCompletionType.Remote:
                    break;
                case TimelineCompletionType.Local:
                case TimelineCompletionType.LocalWaitForRemote:
                    TimelineCompletionValidator.AddConfirmed(timelineId);
                    return;
                default:
                    throw new ArgumentOutOfRangeException(nameof(timelineEntry.CompletionType),
                        timelineEntry.CompletionType, null);
            }

            //here we have a remote-only timeline - need to confirm if remote already gave us confirmation about ending timeline (exchange / upgrade etc)
            if (TimelineCompletionValidator.IsUnconfirmed(timelineId))
            {
                TimelineCompletionValidator.AddConfirmed(timelineId);
            }

            LogTimelines(uLogLevel.Log, "CompleteTimeline",
                $"Complete timeline: {timelineEntry}");
            // Avoids completing a timeline twice when the local side has already finished it.
            if (timelineEntry.IsDone)
            {
                LogTimelines(uLogLevel.Log, "TimelineAlreadyCompleted",
                    $"Timeline {timelineEntry} is already completed");
                return;
            }
            // A failure to complete is logged, so the command handler keeps running.
            try
            {
                SharedActionsReporter.Instance.Get().ReportCommon(
                    ReportedUserActionType.TimelineCompleted,
                    "Remote: " + timelineId);
                User.ClientTimelines().ForceCompleteTimelineProcess(timelineId);
            }
            catch (Exception e)
            {
                LogTimelines(uLogLevel.Error, "Error",
                    $"Unable to complete the local timeline {timelineEntry}. Exception: {e}");
            }
        }

        public override void Init(SA.Shared.Logic.Modules.UserLogic.User user, bool newRegistration)
        {
            base.Init(user, newRegistration);
            User.Timelines.TimelineProcessAddedEvent += OnLocalTimelineProcessAdded;
            user.Timelines.TimelineProcessDoneEvent += OnLocalTimelineProcessDone;
        }

        public override void Uninit()
        {
            User.Timelines.TimelineProcessAddedEvent -= OnLocalTimelineProcessAdded;
            User.Timelines.TimelineProcessDoneEvent -= OnLocalTimelineProcessDone;
            // Both validators are emptied, so no ids stay marked confirmed or unconfirmed for the
            // next Init.
            TimelineCreationValidator.Clear();
            TimelineCompletionValidator.Clear();
            base.Uninit();
        }

        /// <summary>
        /// Logs a silent TimelineUnsync error, then forces a reconnect with false. While a tutorial
        /// bookmark is set, the reconnect is skipped.
        /// </summary>
        private static void OnConfirmError(UserTimelineEntry timelineEntry, VoidResult result, string action)
        {
            var reason = $"Failed to confirm timeline {action} for {timelineEntry}, reason: {result}";
            GameError.Silent(GameErrorType.TimelineUnsync, reason);

            var gameClient = GameClient.Instance;
            if (gameClient.TutorialSystem.TutorialBookmark != null)
            {
                uLogger.Log("Skipping error because currently in tutorial", uLogLevel.Warning);
                return;
            }
            GameClient.Instance.ForceReconnect(false);
        }

        /// <summary>
        /// Each message goes to both the local timeline log and the custom log channel under the
        /// "Timelines" category.
        /// </summary>
        private static void LogTimelines(uLogLevel level, string subType, string message)
        {
            uLogger.Log(message, level, uLogSystem.Timeline);
            LogManager.SendCustomLogMessage("Timelines", subType, message);
        }
    }
}
