using SA.Shared.Logic.Modules.UserLogic;

namespace Client.Wrappers
{
	/// <summary>
	/// Receives and process events related to user corporation.
	/// </summary>
	public class ClientCorporationEventsReceiver : ClientBase
	{
		/// <summary>
		/// Initializes the wrapper.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="newRegistration"></param>
		public override void Init(User user, bool newRegistration)
		{
			// The base Init must run first, because the handler is added on this.User.
			base.Init(user, newRegistration);
			this.User.Corporations.CorporationLeft += this.OnCorporationLeft;
		}

		/// <summary>
		/// Uninitializes the wrapper.
		/// </summary>
		public override void Uninit()
		{
			// Unsubscribes from the same User; Uninit assumes Init has run, otherwise User is
			// null.
			this.User.Corporations.CorporationLeft -= this.OnCorporationLeft;
			base.Uninit();
		}

		/// <summary>
		/// Leaving a corporation drops the client's corporation flights.
		/// </summary>
		private void OnCorporationLeft()
		{
			GameClient.Instance.FlightsStore.ClearCorporationFlights();
		}
	}
}
