/*
 * Extends the connect-finished event payload. The success flag is passed to the base class, and
 * the session start data is stored here behind a private setter.
 */
namespace Client.Utilities.EventArgs
{
	/// <summary>
	/// GameServerConnectFinishedEventArgs
	/// </summary>
	public class GameServerConnectFinishedEventArgs : ConnectFinishedEventArgs
	{
		public GameServerConnectFinishedEventArgs(bool success, SA.Shared.Logic.Transferable.StartSessionData startData)
			: base(success)
		{
			this.StartData = startData;
		}

		public SA.Shared.Logic.Transferable.StartSessionData StartData { get; private set; }
	}
}
