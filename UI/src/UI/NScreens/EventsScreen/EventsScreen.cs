namespace UI.NScreens.EventsScreen
{
	using UI.NScreens.EventsScreen;
	using QUATELOR.Screens;

	/// <summary>
	/// Registers as the Events screen type, takes its back action from the view's BackDelegate, and
	/// offers a helper that builds event art keys.
	/// </summary>
	public class EventsScreen : QUATELORScreenMVVM<EventsScreenViewParams>
	{
		#region  --Properties-------------------------


		public override ScreenType ScreenType { get { return ScreenType.Events; } }
		protected override EventDelegate BackDelegate { get { return ((EventsScreenView)ScreenView).BackDelegate; } }

		#endregion


		/// <summary>
		/// A non-current event gets "future", a current one without a league gets "special", and
		/// otherwise the event is "corporate" or "personal". For example, current, with a league,
		/// not corporate and type "Cup" gives "content_art_tnmt_cup_personal".
		/// </summary>
		public static string EventArtPath(bool IsCurrent, bool HasLeague, bool IsCorporate, string eventParamsType)
		{
			var eventType = IsCurrent
			          ? HasLeague
			          	  ? IsCorporate
			          	  	? "corporate"
			          	    : "personal"
			          	: "special"
			          : "future";
			return string.Format("content_art_tnmt_{0}_{1}", eventParamsType.ToLower(), eventType);
		}
	}
}
