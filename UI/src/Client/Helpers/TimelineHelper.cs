/*
 * Supplies the UI with timeline progress values, localized names for timeline processes and the
 * instant-finish action. Every progress overload ends in one three-date formula that measures
 * progress against the original stop time, so a process whose stop time was brought forward shows
 * the part already skipped. The name builders build full and short labels for buildings,
 * technologies, unit production and repair from locale strings and entity names. InstantFinish
 * checks locally whether the user can pay for a speed-up, then queues the speed-up command and
 * reports its outcome through the caller's callbacks.
 */
using System;
using System.Text;
using Core;
using Core.ErrorHandling;
using QUATELOR.Localization;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using UIHelpers = UI.Helpers;

namespace Client.Helpers
{
    public static class TimelineHelper
    {
        public static float ProgressCountedFromOriginalDate(this ITimelineProcess timelineProcess)
        {
            // A null process reports zero progress, so callers can bind an empty slot without
            // checking.
            if (timelineProcess == null)
            {
                return 0;                
            }
            else
            {
                return ProgressCountedFromOriginalDate(timelineProcess.OriginalStopTime, timelineProcess.StartTime, timelineProcess.StopTime);
            }
        }

        public static float ProgressCountedFromOriginalDate(UserTimelineEntry entry)
        {
            if (entry == null)
            {
                return 0;
            }
            else
            {
                // The entry keeps its own original stop time, while the start and current stop
                // come from its timeline.
                return ProgressCountedFromOriginalDate(entry.OriginalStopTime, entry.Timeline.StartTime, entry.Timeline.StopTime);
            }

        }

        public static float ProgressCountedFromOriginalDate(DateTime originalStopTime, DateTime startTime, DateTime stopTime)
        {
            var now = SA.Common.SharedProviders.SharedTime.Instance.Now;
            float progress;

            // If the original stop is earlier than the current stop, it is raised to match, which
            // makes the skipped part zero and gives plain elapsed-time progress.
            if (originalStopTime.CompareTo(stopTime) < 0) // originalStopTime < stopTime
            {
                originalStopTime = stopTime;
            }

            // Worked example: start at 0 s, current stop at 100 s after a 50 s speed-up, original
            // stop at 150 s, now at 50 s, gives (50 + 50) / 150 ≈ 0.667, because the skipped 50 s
            // count as already done.
            progress = Convert.ToSingle(((originalStopTime - stopTime).TotalSeconds + (now - startTime).TotalSeconds) / (originalStopTime - startTime).TotalSeconds);
                
            // Clamping keeps the value in 0–1 before the start time and after the stop time, for
            // example when a late clock would give 1.2.
            if (progress < 0){progress = 0;}
            if (progress > 1){progress = 1;}

            return progress;
        }

        public static string GetFullTimelineProcessName(UnitRepair unitRepair)
        {
            return NLocaleSystem.GetString("twc_repair_process");
        }

        public static string GetFullTimelineProcessName(PrerequisitesParams prerequisiteParams, int level)
        {
            if (prerequisiteParams is BuildingParams)
            {
                // Params at level 1 are shown as new construction; any higher level is shown as an
                // upgrade to the params' own Level.
                return prerequisiteParams.Level == 1
                    ? NLocaleSystem.GetString("Common_Building") + " " + CommonUIHelpers.GetEntityName(prerequisiteParams)
                    : NLocaleSystem.GetString("Common_Upgrading") + " " + CommonUIHelpers.GetEntityName(prerequisiteParams) + " " + NLocaleSystem.GetString("Common_ToLevel") + " " + prerequisiteParams.Level;
            }
            if (prerequisiteParams is TechnologyParams)
            {
                return NLocaleSystem.GetString("Common_Researching") + " " + CommonUIHelpers.GetEntityName(prerequisiteParams) + " " + prerequisiteParams.Level;
            }

            // Params that are neither buildings nor technologies get an empty name with no error
            // logged, unlike the short-name overload.
            return string.Empty;

        }

        public static string GetFullTimelineProcessName(UnitProduction unitProduction)
        {

            var builder = new StringBuilder();
            builder.Append(NLocaleSystem.GetString("Common_produce"));
            builder.Append(" ");
            // The label has the form "<produce> <unit name> x <count>".
            builder.Append(CommonUIHelpers.GetEntityName(unitProduction.Params));
            builder.Append(" x ");
            builder.Append(unitProduction.Count);

            return builder.ToString();
        }

        public static string GetFullUnitTimelineProcessName(UnitParams unitParams, int count)
        {

            var builder = new StringBuilder();
            builder.Append(NLocaleSystem.GetString("Common_produce"));
            builder.Append(" ");
            builder.Append(CommonUIHelpers.GetEntityName(unitParams));
            builder.Append(" x ");
            builder.Append(count);

            return builder.ToString();
        }

        public static string GetShortTimelineProcessName(PrerequisitesParams prerequisiteParams, int level)
        {
            if (prerequisiteParams is BuildingParams || prerequisiteParams is TechnologyParams)
            {
                // Buildings and technologies share one format, which uses the level argument
                // instead of the params' Level.
                return CommonUIHelpers.GetEntityName(prerequisiteParams) + " " + NLocaleSystem.GetString("STR_ToLevel") + " " + level;
            }

            // Unrecognized params are logged as a silent error with their Class, and the caller
            // receives an empty string to show.
            GameError.Silent(GameErrorType.Unknown, "Timeline process unrecognized.", prerequisiteParams.Class.ToString());
            return string.Empty;
        }

        public static string GetShortTimelineProcessName(UnitProduction up)
        {
            var builder = new StringBuilder();
            builder.Append(CommonUIHelpers.GetEntityName(up.Params));
            builder.Append(" x ");
            builder.Append(up.Count);

            return builder.ToString();
        }

        public static string GetShortTimelineProcessName(UnitRepair unitRepair)
        {
            return NLocaleSystem.GetString("twc_repair_process");
        }

        public static void InstantFinish(
            ITimelineProcess timelineProcess, 
            SpeedUpParams.Sufs speedUpSuf, 
            Action<BoostableEntityType> onSuccess = null, 
            Action<VoidResult, BoostableEntityType> onError = null)
        {
            // A null process is only logged at debug level, and neither callback is called.
            if (timelineProcess == null)
            {
                uLogger.Log("_cachedScreenParameters.ActiveTimelineProcess == null", uLogLevel.DEBUG);
                return;
            }

            // Only processes that are also boostable entities can be finished instantly.
            var boostableEntity = timelineProcess as SA.Shared.Logic.Modules.UserLogic.IBoostableEntity;

            if (boostableEntity != null)
            {
                var command = new InstantSpeedUpTimelineCommand(boostableEntity);

                // The command is validated locally against the current user. Only a
                // not-enough-premium result turns into opening the promo screen; any other
                // validation result still queues the command for the server to judge.
                if (command.Validate(GameClient.Instance.User).ErrorCode == ErrorCode.Premium_NotEnough)
                {
                    ShowUIScreen.ShowPromoActionsScreen();
                    return;
                }

                // With StopCurrentCommand as the fail behaviour, the callback is the one place
                // that learns the outcome and passes the entity's BoostableType to onSuccess or to
                // onError.
                GameClient.Instance.Commander.EnqueueCommand(command, SA.Shared.Client.Commands.CommandFailBehaviour.StopCurrentCommand, result =>
                {
                    if (result.Result == ResultCode.Success)
                    {
                        onSuccess.SafeInvoke(boostableEntity.BoostableType);
                    }
                    else
                    {
                        onError.SafeInvoke(result, boostableEntity.BoostableType);
                    }
                });
            }
            else
            {
                // A non-boostable process raises a notifying error naming its runtime type, and
                // neither callback is called.
                GameError.Notifying(
                    GameErrorType.LclCmdErr,
                    "SpeedupNotSupported",
                    "Speed up is not supported for " + timelineProcess.GetType().Name);
            }
        }

    }
}
