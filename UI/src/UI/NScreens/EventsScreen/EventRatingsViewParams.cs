/*
 * Parameters for the event ratings view: the event model source to display and which ratings
 * should be shown. Activate and Setup each set one field independently.
 */
namespace UI.NScreens.EventsScreen
{
	using static Client.Wrappers.ClientEventsStore;
	using QUATELOR.Common.BaseMVVM;
	using SA.Shared.Logic.SharedLogic.Transferable;
	using UI.NScreens.LeagueScreen.Model;
	using UnityEngine;


	public class EventRatingsViewParams : ViewParamsBase
	{
		public enum RatingsShown
		{
			Default,
			Mine,
			Top,
		}

		public EventModelSource EventModelSource;
		public RatingsShown ShownRatings;

		public void Activate(EventModelSource eventModelSource)
		{
			EventModelSource = eventModelSource;
		}

		public void Setup(RatingsShown shownRatings)
		{
			ShownRatings = shownRatings;
		}
	}
}
