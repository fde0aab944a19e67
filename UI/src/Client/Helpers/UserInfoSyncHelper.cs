/*
 * Checks whether the client's user state matches the user state the server sent at session start.
 * The client user is turned into a UserInfo, and its timing stamp and any building timelines
 * within tolerance are overwritten with the server's values. Both objects are then serialized to
 * compact JSON and compared as strings. In the editor both strings are logged, and the static flag
 * can force a single false result.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using SA.Common;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;
using UnityEngine;

namespace Client.Helpers
{
    public static class UserInfoSyncHelper
    {
        /// <summary>
        /// When set, the next CheckIfSynced call in the editor returns false whatever the
        /// comparison gives, and clears the flag. Outside the editor it is neither read nor
        /// cleared.
        /// </summary>
        public static bool EmulateUnsyncNext;

        public static bool CheckIfSynced(User clientUser, StartSessionData startSessionData)
        {
            UserInfo clientUserInfo = clientUser.ToInfo();

            // Прокручиваем время в инфе клиентского юзера до таймингов полученного от сервера.
            // Нам может показаться, что инфа не рассинхронизировалась, если таймер фактической постройки проекта
            // у юзера и на сервере отличается. Но расхождение в нулевые секунды таймера может быть не таким заметным,
            // а значит мы прокрутим время у юзера до таймингов сервера, чтоб "не пугать" его.
            clientUserInfo.SystemModule.LastTimingsUpdate = startSessionData.UserInfo.SystemModule.LastTimingsUpdate;

            if (clientUserInfo.PlanetsModule.Planet != null)
            {
                // Zip pairs client and server planets by position and stops at the shorter
                // sequence, so extra planets on either side are skipped here and only the final
                // JSON comparison sees them.
                foreach (var p in
                    clientUserInfo.PlanetsModule.Planet.Yield()
                           .Zip(startSessionData.UserInfo.PlanetsModule.Planet.Yield(), (cp, sp) => new {ClientPlanet = cp, ServerPlanet = sp})
                           .Where(p =>
                               p.ServerPlanet != null &&
                               p.ClientPlanet.Buildings != null &&
                               p.ServerPlanet.Buildings != null &&
                               p.ClientPlanet.Buildings.SlotsInfo != null &&
                               p.ServerPlanet.Buildings.SlotsInfo != null))
                {
                    foreach (var b in p.ClientPlanet.Buildings.SlotsInfo.Zip(
                        p.ServerPlanet.Buildings.SlotsInfo, (cb, sb) => new {ClientBuilding = cb, ServerBuilding = sb}))
                    {
                        var clientBuilding = b.ClientBuilding;
                        var serverBuilding = b.ServerBuilding;
                        // Timelines within tolerance take the server's values so that small clock
                        // drift does not change the JSON. For example, with a 2 s limit, starts
                        // 1.2 s apart become identical, while starts 3 s apart stay different and
                        // fail the comparison.
                        if (TimeLinesAreSynced(
                            clientBuilding.ActionEntity.TimelineProcess,
                            serverBuilding.ActionEntity.TimelineProcess,
                            ConnectionManager.Persistent.Common.NetworkConfig.Default.MaxTimeLineDifference))
                        {
                            clientBuilding.ActionEntity.TimelineProcess = serverBuilding.ActionEntity.TimelineProcess;
                        }
                    }
                }
            }

            // The states are compared as exact strings, so any property that differs in value or
            // serialized form makes them unsynced.
            var serverUserJson = JsonConvert.SerializeObject(startSessionData.UserInfo, Formatting.None);
            var clientUserJson = JsonConvert.SerializeObject(clientUserInfo, Formatting.None);

            bool synced = serverUserJson == clientUserJson;

            if (Application.isEditor)
            {
                if (uLogger.CanSendLog(uLogLevel.INFO))
                {
                    uLogger.Log("Server json:" + Environment.NewLine + serverUserJson);
                    uLogger.Log("Client json:" + Environment.NewLine + clientUserJson);
                }
                uLogger.Log("Client synced: " + synced, uLogLevel.DEBUG);

                if (EmulateUnsyncNext)
                {
                    EmulateUnsyncNext = false;
                    uLogger.Log("Client not synced as requested. Real result: " + synced, uLogLevel.DEBUG);
                    return false;
                }
            }

            return synced;
        }

        static bool TimeLinesAreSynced(
            TimelineProcessInfo tp1,
            TimelineProcessInfo tp2,
            TimeSpan maxDifference)
        {
            bool nullExist1 = tp1 == null;
            bool nullExist2 = tp2 == null;

            // Two missing timelines count as synced; if exactly one is missing, they do not.
            if (nullExist1 || nullExist2)
            {
                return nullExist1 && nullExist2;
            }

            var startDelta = (tp1.StartTime - tp2.StartTime).Duration();
            var stopDelta = (tp1.StopTime - tp2.StopTime).Duration();

            // Duration makes the sign of each delta irrelevant, and the limit is strict, so a
            // difference exactly equal to maxDifference fails.
            return tp1.Id == tp2.Id && startDelta < maxDifference && stopDelta < maxDifference;
        }
    }
}
