/*
 * Records user actions and command traffic as short text entries, then builds a diagnostic
 * snapshot string from them together with device info, battery level, app state summary, error
 * logs, a serialised user state and the server time. Instance methods append to a private list.
 * Static helpers first log at Info level through uLogger when that level is enabled, then forward
 * to whatever reporter SharedActionsReporter.Instance.Get() returns, which need not be this
 * instance. GetSnapshot calls GetActions as one of several sections, and most sections have their
 * own catch. GetUserState and GetPath are standalone static helpers.
 */
using System;
using System.Collections.Generic;
using Client.Base;
using Client.Wrappers.UserState;
using Core.Hardware;
using SA.Common.SharedProviders;
using SA.Common.SharedProviders.Reporter;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;

namespace Core.ErrorHandling
{
    /// <summary>
    /// Collects recent user actions for diagnostic snapshots; the list is never trimmed, and Limit
    /// only shapes the output.
    /// </summary>
    public class ClientActionsReporter : IActionsReporter
    {
        //actions
        private const int Limit = 15;

        /// <summary>
        /// Insertion order is chronological, and GetActions relies on this by reading from the end
        /// to get the newest actions first.
        /// </summary>
        private readonly List<ReportedUserAction> _actions = new List<ReportedUserAction>();

        public void Report(ReportedUserAction action)
        {
            _actions.Add(action);
        }

        public void ReportCommon(ReportedUserActionType type)
        {
            _actions.Add(new ReportedUserAction(type, string.Empty));
        }

        /// <summary>
        /// Enqueues are stored as major actions, so they still show once they fall past the limit
        /// in GetActions; the text is the command type followed by " as " and the execution type.
        /// </summary>
        public static void ReportCommandEnqueue(ICommand command, CommandExecutionType executionType)
        {
            if (uLogger.CanSendLog(uLogLevel.Info))
            {
                uLogger.Log("Command Enqueue: " + command.GetType() + " as " + executionType);
            }

            SharedActionsReporter.Instance.Get().Report(new MajorReportedUserAction(ReportedUserActionType.CommandEnqueue, 
                                                                                    command.GetType() + " as " + executionType));
        }

        /// <summary>
        /// Local and remote command entries are ordinary actions and can be skipped once they are
        /// old, while their results are major and always kept in the output.
        /// </summary>
        public static void ReportCommandLocal(ICommand command)
        {
            string action = command.GetType() + "_" + CommandToContents(command);
            if (uLogger.CanSendLog(uLogLevel.Info))
            {
                uLogger.Log("Command Local: " + action);
            }

            SharedActionsReporter.Instance.Get().Report(new ReportedUserAction(ReportedUserActionType.CommandLocal, action));
        }

        /// <summary>
        /// The text is the command type, an underscore, the error code, a space and the message,
        /// taken from the result with no null check.
        /// </summary>
        public static void ReportCommandLocalResult(ICommand command, VoidResult result)
        {
            string action = command.GetType() + "_" + result.ErrorCode + " " + result.Message;
            if (uLogger.CanSendLog(uLogLevel.Info))
            {
                uLogger.Log("Command Local Result: " + action);
            }

            SharedActionsReporter.Instance.Get().Report(new MajorReportedUserAction(ReportedUserActionType.CommandLocalResult, action));
        }

        public static void ReportCommandRemote(ICommand command)
        {
            string action = command.GetType() + "_" + CommandToContents(command);
            if (uLogger.CanSendLog(uLogLevel.Info))
            {
                uLogger.Log("Command Remote: " + action);
            }

            SharedActionsReporter.Instance.Get().Report(new ReportedUserAction(ReportedUserActionType.CommandRemote, action));
        }

        public static void ReportCommandRemoteResult(ICommand command, VoidResult result)
        {
            string action = command.GetType() + "_" + result.ErrorCode + " " + result.Message;
            if (uLogger.CanSendLog(uLogLevel.Info))
            {
                uLogger.Log("Command Remote Result: " + action);
            }

            SharedActionsReporter.Instance.Get().Report(new MajorReportedUserAction(ReportedUserActionType.CommandRemoteResult, action));
        }

        /// <summary>
        /// If serialisation throws, the result is empty, so callers produce text ending in a bare
        /// underscore after the type name.
        /// </summary>
        private static string CommandToContents(ICommand command)
        {
            string result = string.Empty;
            try
            {
                result = SharedJson.Serialize(command);
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// The description is always prefix, underscore, then JSON, so with the default prefix and
        /// a failed serialisation it is just "_".
        /// </summary>
        public void ReportCommonSerialized(ReportedUserActionType type, object toSerialize, string prefix = "")
        {
            string result = string.Empty;
            try
            {
                result = SharedJson.Serialize(toSerialize);
            }
            catch (Exception)
            {
            }
            _actions.Add(new ReportedUserAction(type, prefix + "_" + result));
        }

        /// <summary>
        /// Both a null line and a line with no flight record "unknown". The action goes to the
        /// shared reporter, not to an instance, and an analytics tap is also counted.
        /// </summary>
        public static void ReportFlightTapped(Game.GlobalMode.Visual.Fleets.FleetLine fleetLine)
        {
            string flightTargetId;
            if (fleetLine != null && fleetLine.Flight != null)
            {
                flightTargetId = fleetLine.Flight.TargetPlanetId.ToStringEx();
            }
            else
            {
                flightTargetId = "unknown";
            }
            SharedActionsReporter.Instance.Get().ReportCommon(ReportedUserActionType.FlightTapped, "Target id: " + flightTargetId);
            MainApplication.Instance.Analytics.Input.TapFlight();
        }

        public void ReportCommon(ReportedUserActionType type, string description)
        {
            _actions.Add(new ReportedUserAction(type, description));
        }

        public void ReportMajor(ReportedUserActionType type)
        {
            _actions.Add(new MajorReportedUserAction(type, string.Empty));
        }

        public void ReportMajor(ReportedUserActionType type, string description)
        {
            _actions.Add(new MajorReportedUserAction(type, description));
        }

        public string GetActions()
        {
            string result = "Actions:\n";
            int skipped = 0;
            for (int i = _actions.Count - 1; i >= 0; i--)
            {
                // Example with 20 actions: i=19 gives index 1, the newest; i=6 gives index 14 and
                // is still shown; i=5 gives index 15, the first that is skipped unless major.
                int index = _actions.Count - i;
                // Counts from newest, so the newest 14 actions always show; older ones show only
                // if major.
                bool exceedsLimit = index >= Limit;
                bool isMajor = _actions[i] is MajorReportedUserAction;
                if (exceedsLimit && !isMajor)
                {
                    skipped ++;
                    continue;
                }
                // A run of skipped actions at the oldest end of the list is never counted in the
                // output, because the count is only written before a later shown action.
                if (skipped > 0)
                {
                    // Writes one count line for each run of skipped actions, placed before the
                    // next shown action.
                    result += "Skipped " + skipped + "\n";
                    skipped = 0;
                }

                ReportedUserAction action = _actions[i];
                string toAppend = string.Empty;
                try
                {
                    // Builds each line with a trailing "]"; if formatting throws, the action is
                    // dropped silently.
                    toAppend = action.TimeUTC.ToShortTimeString() + ":" + action.Type + ":" + action.Description + "]\n";
                }
                catch (Exception)
                {
                }
                result += toAppend;
            }

            return result;
        }

        public string GetSnapshot()
        {
            string result = string.Empty;

            MainApplication app = MainApplication.Instance;
            try
            {
                // Each section has its own catch, so one failing source does not drop the rest of
                // the snapshot.
                try
                {
                    string info = app.DeviceRating.GetDeviceInfo();
                    if (!string.IsNullOrEmpty(info))
                    {
                        result += "Info:\n" + info + "\n";
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    float? batteryLevel = MainHardware.GetBatteryLevel();
                    if (batteryLevel != null)
                    {
                        result += "\nBattery:" + batteryLevel.Value + "\n";
                    }
                }
                catch (Exception)
                {
                }
                // This section has no catch of its own, so if GetSummary throws, the outer catch
                // ends the snapshot here and drops the actions, error logs, user and server time
                // sections.
                if (app.State != null)
                {
                    result += app.State.GetSummary();
                }
                try
                {
                    string actions = GetActions();
                    // GetActions always begins with its "Actions:\n" header, so this section is
                    // added whenever GetActions does not throw.
                    if (!string.IsNullOrEmpty(actions))
                    {
                        string actionsResult = "Logs:\n" + actions;
                        // Caps the action log at 5000 characters and marks the cut with "...".
                        if (actionsResult.Length > 5000)
                        {
                            // The 5000-character cut counts the "Logs:\n" prefix too, and it can
                            // fall in the middle of an action line.
                            actionsResult = actionsResult.Substring(0, 5000) + "\n...";
                        }
                        result += actionsResult;
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    string errorLogs = ErrorReporter.GetLogs();
                    if (!string.IsNullOrEmpty(errorLogs))
                    {
                        result += "ErrorLogs:\n" + errorLogs + "\n";
                    }
                }
                catch (Exception)
                {
                }
                // Outside the inner try blocks: if serialising fails, the server time is lost too
                // and the outer catch keeps what was built so far.
                string userSnapshot = SharedJson.Serialize(GetUserState(3));
                if (!string.IsNullOrEmpty(userSnapshot))
                {
                    result += "User:\n" + userSnapshot + "\n";
                }
                // When nothing earlier reaches the outer catch, the server time is always the last
                // line of the snapshot.
                result += "Server Time: [" + SharedTime.Instance.Now + "]\n";
            }
            catch (Exception ex)
            {
                Debug.Log("Error serializing user " + ex.Message);
            }

            return result;
        }

        /// <summary>
        /// A negative limit keeps all reports; null is returned when the client or report store is
        /// missing.
        /// </summary>
        public static UserState GetUserState(int reportsLimit = -1)
        {
            GameClientController client = GameClient.Instance;
            if (client == null || client.ReportStore == null)
            {
                return null;
            }

            List<Report> reports = client.ReportStore.Reports;
            // Example: with 10 reports and a limit of 3, the first three by list position are
            // kept; a limit of 0 keeps none, and the default of -1 skips this branch.
            if (reportsLimit >= 0 && reports.Count > reportsLimit)
            {
                // Takes a trimmed copy, so the store's own list keeps all its reports.
                reports = reports.GetRange(0, reportsLimit);
            }

            // A missing user gives a null userInfo instead of an exception, so the state can still
            // carry the reports.
            UserInfo userInfo = client.User != null ? client.User.ToInfo() : null;
            UserReportsModuleInfo reportsModuleInfo = new UserReportsModuleInfo
                                                              {
                                                                  LastReportNumber = client.ReportStore.LastNumber, 
                                                                  Reports = reports
                                                              };
            // LastReportNumber comes from the store itself, so it can refer to a report that the
            // trimmed list no longer holds.
            return new UserState(userInfo, reportsModuleInfo);
        }

        public static string GetPath(Transform target)
        {
            if (target == null)
            {
                return "null";
            }

            // Only ancestors are checked against "UICamera", so a target that is itself named
            // "UICamera" still gives its own name.
            string path = target.name;

            // Builds the path child-first, e.g. "Button/Panel/Root", and stops below any ancestor
            // named "UICamera".
            for (Transform parent = target.parent; parent != null && parent.name != "UICamera"; parent = parent.parent)
            {
                path = path + "/" + parent.name;
            }

            return path;
        }
    }
}
