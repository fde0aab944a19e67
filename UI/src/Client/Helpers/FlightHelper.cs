/*
 * Static helpers the client UI uses to judge, describe and act on fleet flights. The return
 * handler shows either a message dialog or a yes/no dialog, passing each an awaiter built from the
 * flight's timeline process view. On confirmation it enqueues a cancel command with the game
 * client's commander. Activity, overtime and progress checks compare a flight's start and end
 * times with the shared clock or the connection time, and ownership is decided from the user's
 * planet list. The remaining methods map missions to sprite names and localization keys and format
 * speed and cargo values for display.
 */
#region

using System;
using System.Collections.Generic;
using Core;
using QUATELOR.Widgets;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Common.SharedProviders;
using SA.Shared.Client;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Transferable;
using UI.Helpers;
using UI.NDialogs.DialogMessage;
using UI.NDialogs.DialogYesNo;
using UI.NScreens;
using SA.Shared.Client.Commands;

#endregion

namespace Client.Helpers
{
	public static class FlightHelper
	{
		/// <summary>
		/// Ordering weights per mission: espionage is lowest at 1 and Colonization highest at 4;
		/// a rally has no entry, so lookups must allow a missing key.
		/// </summary>
		public static readonly Dictionary<FlightMissionType, int> MissionWeights = new Dictionary<FlightMissionType, int>
		                                                                           {
			                                                                           {FlightMissionType.GeneralEspionage, 1},
			                                                                           {FlightMissionType.Attack, 2},
			                                                                           {FlightMissionType.Reinforce, 3},
			                                                                           {FlightMissionType.Colonization, 4}
		                                                                           };

		/// <summary>
		/// Icon sprite names per mission. Colonization and any other unlisted mission have no
		/// entry, so GetMissionSprite returns an empty string for them.
		/// </summary>
		private static readonly Dictionary<FlightMissionType, string> MissionTypeSprites = new Dictionary<FlightMissionType, string>
		                                                                                   {
			                                                                                   {FlightMissionType.Attack, "common_icon_FlightFleets_attack_M"},
			                                                                                   {FlightMissionType.GeneralEspionage, "common_icon_FlightFleets_spy_M"},
			                                                                                   {FlightMissionType.RallyAttack, "common_icon_FlightFleets_rally_M"},
			                                                                                   {FlightMissionType.Reinforce, "common_icon_FlightFleets_defence_M"}
		                                                                                   };

		/// <summary>
		/// Grace period added to the connection time in IsMissionOvertime.
		/// </summary>
		public static readonly TimeSpan FlightsInitTimeout = TimeSpan.FromSeconds(2);

		/// <summary>
		/// Asks the player to confirm returning a flight. It returns without any dialog when the
		/// flight has no current timeline process view. Otherwise the awaiter built from that view
		/// is passed as the last argument of whichever dialog is shown.
		/// </summary>
		public static void ReturnFlightClickedHandler(Flight flight)
		{
			var awaitableDialogProcess = flight.GetCurrentTimelineProcessView();

			if (awaitableDialogProcess == null)
			{
				return;
			}

			var dialogHideAwaitable = new AwaitableTimelineDialogHideAwaiter(awaitableDialogProcess);

			bool canReturnFlight = flight.CanReturn();

			// When the flight cannot return, only an OK message is shown and no result callback is
			// given, so no command is sent.
			if (!canReturnFlight)
			{
				const string captionKey = "MccScreen_FleetFlight_CannotReturnMessage";

				MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(NLocaleSystem.GetString("MccScreen_FleetFlight_ReturnTitle")
				                                                                                              , NLocaleSystem.GetString(captionKey)
				                                                                                              , NLocaleSystem.GetString("Common_OkBtn")), null, dialogHideAwaitable);

				return;
			}


			const string resetMessageKey  = "MccScreen_FleetFlight_ReturnMessage";
			const string resetTextYesKey  = "Common_YesBtn";
			const string resetTextNoKey   = "Common_NoBtn";
			const string resetCaptionsKey = "MccScreen_FleetFlight_ReturnTitle";


			MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, new YesNoDialogParameters(NLocaleSystem.GetString(resetCaptionsKey)
			                                                                                            , NLocaleSystem.GetString(resetMessageKey)
			                                                                                            , NLocaleSystem.GetString(resetTextYesKey), NLocaleSystem.GetString(resetTextNoKey))
			                          , result =>
			                            {
				                            // The result is cast to YesNoDialogResult. Only Yes
				                            // enqueues the cancel command, and a No answer does
				                            // nothing.
				                            if (((YesNoDialogResult) result).YesClicked)
				                            {
					                            // The command is queued with AbortQueue as its
					                            // failure behaviour.
					                            GameClient.Instance.Commander.EnqueueCommand(new CancelFlightCmd
					                                                                         {
						                                                                         FlightId = flight.Id
					                                                                         }, CommandFailBehaviour.AbortQueue);
				                            }
			                            }, dialogHideAwaitable);
		}

		/// <summary>
		/// Two flights match when both the home planet id and the flight id are equal. A null on
		/// either side gives false, even when both are null.
		/// </summary>
		public static bool FlightEquals(IFlight first, IFlight second)
		{
			if (first == null || second == null)
			{
				return false;
			}

			return first.HomePlanetId.Equals(second.HomePlanetId) && first.Id == second.Id;
		}

		/// <summary>
		/// A flight counts as active only when all of these hold: it is not null, it is not an
		/// Attack with zero units, and it is not a GeneralEspionage Flight that has arrived. Its
		/// status must also be neither Done nor None. For FlightPublicInfo and FlightReportInfo,
		/// the shared clock must also not be past TimeFlightEnded.
		/// </summary>
		public static bool IsFlightActive(this IFlight flight)
		{
			if (flight == null)
			{
				return false;
			}

			if (flight.Mission == FlightMissionType.Attack && flight.UnitsCount == 0)
			{
				return false;
			}

			if (flight.Mission == FlightMissionType.GeneralEspionage)
			{
				// The arrival check applies only when the instance is a Flight. Espionage flights
				// of other IFlight types fall through to the status check.
				var specificFlight = flight as Flight;

				if (specificFlight != null && specificFlight.HasArrivedToTarget)
				{
					return false;
				}
			}

			bool isStatusValid = flight.Status != FlightStatusType.Done && flight.Status != FlightStatusType.None;

            // Defaults to true, so only the two info types below are bounded by their end time.
            var isScanRunning = true; 

			if ((flight is FlightPublicInfo || flight is FlightReportInfo)) 
                isScanRunning = SharedTime.Instance.Now <= flight.TimeFlightEnded;

			bool isFlightActive = isStatusValid && isScanRunning;

			return isFlightActive;
		}

		/// <summary>
		/// True when the flight ends before the connection time plus the two-second grace period.
		/// For example, with connect time T, a flight ending at T+1s gives T+2s &gt; T+1s, so it is
		/// overtime. A flight ending at T+5s is not.
		/// </summary>
		public static bool IsMissionOvertime(this IFlight flight)
		{
			var connectTime = MainApplication.Instance.SystemInfoProvider.ConnectTime;

			bool isOvertime = connectTime + FlightsInitTimeout > flight.TimeFlightEnded;

			return isOvertime;
		}

		public static void ShowAllUnitsDestroyedDialog()
		{
			MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(NLocaleSystem.GetString("MessageDialog_FleetSendScreen_AllUnitsWereDestroyed_Title")
			                                                                                              , NLocaleSystem.GetString("MessageDialog_FleetSendScreen_AllUnitsWereDestroyed")
			                                                                                              , NLocaleSystem.GetString("Common_OkBtn")), null, null);
		}

		/// <summary>
		/// Builds a lowercase localization key from the enum names. For example, Player, Attack and
		/// Failed give "mccscreen_fleetflight_player_attack_failed". Any status other than Failed
		/// or Retreated uses the suffix "mission" instead.
		/// </summary>
		public static string GetMissionDescriptionKey(FlightOwner owner, FlightMissionType mission, FlightStatusType status)
		{
			string ownerKey = owner.ToString().ToLower();
			string missionKey = mission.ToString().ToLower();
            string statusKey;

			if (status == FlightStatusType.Failed || status == FlightStatusType.Retreated)
			{
				statusKey = status.ToString().ToLower();
			}
			else
			{
				statusKey = "mission";
			}

			string key = $"mccscreen_fleetflight_{ownerKey}_{missionKey}_{statusKey}";

            return key;
		}

		public static string GetMissionSprite(FlightMissionType missionType)
		{
			if (!MissionTypeSprites.ContainsKey(missionType))
			{
				return string.Empty;
			}

			return MissionTypeSprites[missionType];
		}

		/// <summary>
		/// Fraction of the flight time elapsed, computed as (now − start) / (end − start). For
		/// example, start 0 s, end 100 s and now 25 s give 0.25. The result is not clamped, so it
		/// is below 0 before start and above 1 after end.
		/// </summary>
		public static float GetFlightProgress(IFlight flight)
		{
			var now = SharedTime.Instance.Now;

			var flightStart = flight.TimeFlightStarted;
			var flightEnd   = flight.TimeFlightEnded;

			var progress = (now - flightStart).TotalMilliseconds / (flightEnd - flightStart).TotalMilliseconds;

			return (float) progress;
		}

		/// <summary>
		/// The order matters. The home-planet check runs first, so the user's own reinforcements
		/// count as Player. Ally covers only reinforcements from elsewhere that target one of the
		/// user's planets. Everything else, including reinforcements to other planets, counts as
		/// Enemy.
		/// </summary>
		public static FlightOwner GetFlightOwner(IFlight flight)
		{
			if (GameClient.Instance.User.Planets.Contains(flight.HomePlanetId))
			{
				return FlightOwner.Player;
			}

			if (flight.Mission == FlightMissionType.Reinforce && GameClient.Instance.User.Planets.Contains(flight.TargetPlanetId))
			{
				return FlightOwner.Ally;
			}

			return FlightOwner.Enemy;
		}

		public static string FormatSpeed(double speed)
		{
			// The "AU/m" suffix is appended as a fixed, unlocalized string.
			return $"{NAnimatedData.TwoPointValueFormat(speed)} AU/m";
		}

		public static string FormatCargoCapacity(decimal capacity)
		{
			var     formatter = ValueFormatHelper.GetFormatHandlerLong(NFormatHelperEnums.ValueFormatLong.Reduct);
			// The explicit decimal-to-long cast drops any fraction before the reduced long
			// formatting is applied.
			string  formatted = formatter((long) capacity);
			string  result    = $"{formatted}";

			return result;
		}
	}
}
