/*
 * Tracks the user's league and the user's corporation league, with the parameters of the current
 * and next league for each, and the corporation's power. Init reads the user league from
 * User.Power, asks the server for corporation info and the corporation league, and subscribes to
 * corporation-join events so that joining triggers a new league request. The league, the next
 * league and the power are all stored in fields that the properties read back. Every change of
 * league or power is reported to ClientUserWarnings with the old and new values.
 */
using Client.Base;
using Client.Monitors;
using SA.Shared.Logic.Modules.UserLogic.Corporations;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace Client.Wrappers
{
	public class ClientLeagueStore : ClientBase
	{
		/// <summary>
		/// Both league ids start at -1, so the first computed league always differs from the stored
		/// one and is applied.
		/// </summary>
		private int _userLeagueId = -1;
		private int _corporationLeagueId = -1;
		private LeagueParam _userLeagueParams;
		private LeagueParam _userNextLeagueParams;
		private LeagueParam _corporationLeagueParams;
		private LeagueParam _corporationNextLeagueParams;
		private readonly GameEventsMonitor _monitor = new GameEventsMonitor();
		private long _corporationPower;

		public LeagueParam UserLeagueParams { get { return _userLeagueParams; } }
		public LeagueParam UserNextLeagueParams { get { return _userNextLeagueParams; } }
		public LeagueParam CorporationLeagueParams
		{
			// Returns null once the user has left a corporation, even though the cached params are
			// not cleared.
			get { return User.Corporations.InCorporation ? _corporationLeagueParams : null; }
		}

		public LeagueParam CorporationNextLeagueParams
		{
			get { return User.Corporations.InCorporation ? _corporationNextLeagueParams : null; }
		}

		private LeaguesParams LeaguesParams { get { return LeaguesParams.Instance; } }

		#region power

		public long CorporationPower
		{
			get { return _corporationPower; }

			private set
			{
				// Only real changes are reported to the warnings, so repeated server replies with
				// the same power stay silent.
				if (_corporationPower == value)
					return;

				long oldValue = _corporationPower;
				_corporationPower = value;

				LogicContext.ClientUserWarnings.CorporationPowerChanged(oldValue, value);
			}
		}

		public long PowerTillNextUserLeague
		{
			// For example, a next-league MinPower of 5000 and a User.Power of 3200 give 1800. The
			// result is 0 when there is no next league.
			get { return UserNextLeagueParams != null ? UserNextLeagueParams.MinPower - User.Power : 0; }
		}

		public long PowerTillNextCorpLeague
		{
			get { return CorporationNextLeagueParams != null ? CorporationNextLeagueParams.MinPower - CorporationPower : 0; }
		}

		#endregion


		#region Callbacks

		public override void Init(SA.Shared.Logic.Modules.UserLogic.User user, bool newRegistration)
		{
			// base.Init runs first so that User is set before the refresh calls below read it.
			base.Init(user, newRegistration);
			RefreshUserLeague();
			RefreshCorporation();
			_monitor.Activate();
			_monitor.OnCorporationJoined += CorporationJoined;
		}

		public override void Uninit()
		{
			_monitor.Deactivate();
			_monitor.OnCorporationJoined -= CorporationJoined;
		}

		public void RefreshCorporation()
		{
			RefreshCorporationInfo();
			RefreshCorporationLeague();
		}

		private void CorporationJoined(MemberCorporationInfo memberCorporationInfo)
		{
			RefreshCorporationLeague();
		}

		#endregion


		#region League Control

		public void SetUserLeague(int leagueId)
		{
			int oldLeagueId = _userLeagueId;
			_userLeagueId = leagueId;
			_userLeagueParams = LeaguesParams.GetUserLeagueParams(leagueId);
			int nextLeagueId = LeaguesParams.GetUserNextLeague(User.Power);
			// The next-league params are null when the league computed from the current power
			// equals the league just set.
			_userNextLeagueParams = _userLeagueId != nextLeagueId ? LeaguesParams.GetUserLeagueParams(nextLeagueId) : null;

			LogicContext.ClientUserWarnings.UserLeagueChanged(oldLeagueId, leagueId);
		}

		public void SetCorporationLeague(int leagueId)
		{
			int oldLeagueId = _corporationLeagueId;
			_corporationLeagueId = leagueId;
			_corporationLeagueParams = LeaguesParams.GetCorporationLeagueParams(leagueId);
			// The corporation's next league is simply the following id. Its params come from the
			// same lookup, unlike the user path, which derives the next league from power.
			int nextLeagueId = leagueId + 1;
			_corporationNextLeagueParams = LeaguesParams.GetCorporationLeagueParams(nextLeagueId);

			LogicContext.ClientUserWarnings.CorporationLeagueChanged(oldLeagueId, leagueId);
		}

		private void RefreshUserLeague()
		{
			int newLeagueId = LeaguesParams.GetUserLeague(User.Power);
			if (newLeagueId == _userLeagueId)
				return;

			SetUserLeague(newLeagueId);
		}

		private void RefreshCorporationLeague()
		{
			CorporationModule corporation = User.Corporations;
			if (!corporation.InCorporation)
				return;

			GameClientController gameClient = GameClient.Instance;
			Commander commander = gameClient.Commander;
			// The reply arrives later in CorporationLeagueLoaded. Nothing is requested while the
			// user is outside a corporation.
			commander.GetLeagueCorporation(corporation.CorporationId, CorporationLeagueLoaded);
		}

		private void RefreshCorporationInfo()
		{
			GameClient.Instance.CorporationSystem.Actions
					  .GetOwnCorporationInfo(result =>
					  {
						  // Power is taken from any reply that carries data. A failed reply is
						  // only logged after that.
						  if (result.Data == null)
							  return;

						  CorporationStatsInfo stats = result.Data.Stats;
						  CorporationPower = stats.Power;

						  if (!result.Success)
						  {
							  uLogger.LogWarning("Warning! Own corporation info command returned failure: " + result.ErrorCode);
							  return;
						  }
					  });
		}

		private void CorporationLeagueLoaded(LeagueCorporation leagueCorporation)
		{
			if (leagueCorporation != null)
				CorporationPower = leagueCorporation.Power;

			// A null reply counts as league 0, and the league is only re-applied when the id
			// actually changes.
			int leagueId = leagueCorporation == null ? 0 : leagueCorporation.LeagueId;
			if (_corporationLeagueId == leagueId)
				return;

			SetCorporationLeague(leagueId);
		}

		#endregion

	}
}
