/*
 * Handles corporation and personal league change reports on the client. Each Apply first stores
 * the new league id in the client league store. It then picks a popup by comparing the new and
 * previous ids: a promotion popup when the id rose, a kicked-out notice when it is zero, and a
 * downgrade notice otherwise. If the current screen implements the league notification interface,
 * that screen is told to refresh the matching league type, and the shared base Apply runs last.
 */
using Client.Base;
using Core;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Popups;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Reports.Leagues;
using System;
using UI.NScreens.LeagueScreen;
using UI.NScreens.LeagueScreen.Model;

namespace Client.Helpers
{
	public class ClientLeagueChangedReportHandler : LeagueChangedReportHandler
	{
		public ClientLeagueChangedReportHandler(User user) : base(user) { }

		public override void Apply(CorporationLeagueChangedReport notice)
		{
			GameClientController client = GameClient.Instance;
			client.LeagueStore.SetCorporationLeague(notice.NewLeagueId);

			// Checked before the zero case, so a rise always gives the promotion popup, and the
			// zero case is reached only when the id did not rise.
			if (notice.NewLeagueId > notice.PreviousLeagueId)
			{
				CreateLeagueChangePopup(notice);
			}
			else if (notice.NewLeagueId == 0)
			{
				string leagueNotificationString = NLocaleSystem.GetString("league_corporate_kickedout");
				MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(leagueNotificationString,
					UIPopupSystem.PopupPriority.Normal);
			}
			else
			{
				// Reached for any new id that is neither higher nor zero. The key comes from the
				// previous league's name, so a name of Gold gives
				// league_corporate_gold_downgraded.
				LeagueParam previousCorporationLeagueParam = LeaguesParams.Instance.GetCorporationLeagueParams(notice.PreviousLeagueId);
				string leagueNotificationStringKey = $"league_corporate_{previousCorporationLeagueParam.LeagueName.ToLower()}_downgraded";
				string leagueNotificationString = NLocaleSystem.GetString(leagueNotificationStringKey);
				MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(leagueNotificationString,
					UIPopupSystem.PopupPriority.High);
			}

			// Only a screen implementing ILeagueNotificationHandler is refreshed here, and other
			// screens are left untouched.
			if (QUATELORSystem.Instance.CurrentScreen is ILeagueNotificationHandler leagueChangeNotificationHandlerScreen)
			{
				leagueChangeNotificationHandlerScreen.UpdateLeague(LeagueType.Corporations);
			}

			base.Apply(notice);
		}

		public override void Apply(UserLeagueChangedReport notice)
		{
			GameClientController client = GameClient.Instance;
			client.LeagueStore.SetUserLeague(notice.NewLeagueId);

			if (notice.NewLeagueId > notice.PreviousLeagueId)
			{
				CreateLeagueChangePopup(notice);
			}
			else if (notice.NewLeagueId == 0)
			{
				string leagueNotificationString = NLocaleSystem.GetString("league_personal_kickedout");
				MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(leagueNotificationString,
					UIPopupSystem.PopupPriority.Normal);
			}
			else
			{
				UserLeagueParam previousUserLeagueParam = LeaguesParams.Instance.GetUserLeagueParams(notice.PreviousLeagueId);
				string leagueNotificationStringKey = $"league_personal_{previousUserLeagueParam.LeagueName.ToLower()}_downgraded";
				string leagueNotificationString = NLocaleSystem.GetString(leagueNotificationStringKey);
				MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(leagueNotificationString,
					UIPopupSystem.PopupPriority.High);
			}

			if (QUATELORSystem.Instance.CurrentScreen is ILeagueNotificationHandler leagueChangeNotificationHandlerScreen)
			{
				leagueChangeNotificationHandlerScreen.UpdateLeague(LeagueType.Players);
			}

			base.Apply(notice);
		}

		private void CreateLeagueChangePopup(LeagueChangedReport report)
		{
			LeagueType type = report is UserLeagueChangedReport ? LeagueType.Players : LeagueType.Corporations;
			// A previous id of zero becomes null, so a move from id 0 to 1 shows a popup with no
			// previous league and level 1.
			LeagueLevel? previousLeague = report.PreviousLeagueId > 0 ? (LeagueLevel?)report.PreviousLeagueId : null;
			LeagueLevel newLeague = (LeagueLevel)report.NewLeagueId;

			MainApplication.Instance.UIPopupSystem.CreateLeagueChangePopup(type, previousLeague, newLeague);
		}
	}
}
