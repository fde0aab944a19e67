/*
 * Carries the event source and the league id that EventRewardsViewModel reads when it activates;
 * Activate sets the event and Setup sets the league id, and the two are separate calls.
 */
namespace UI.NScreens.EventsScreen
{
	using EventModelSource = Client.Wrappers.ClientEventsStore.EventModelSource;
	using QUATELOR.Common.BaseMVVM;


	public class EventRewardsViewParams : ViewParamsBase
	{
		#region  --Fields-----------------------------



		public EventModelSource EventModelSource;
		public int LeagueId;

		#endregion


		public EventRewardsViewParams()
		{
		}


		public void Activate(EventModelSource eventModelSource)
		{
			this.EventModelSource = eventModelSource;
		}

		public void Setup(int leagueId)
		{
			this.LeagueId = leagueId;
		}
	}
}
