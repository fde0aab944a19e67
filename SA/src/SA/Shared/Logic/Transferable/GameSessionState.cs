/*
 * Session lifecycle states, implicitly numbered from None 0 through SessionReady 3.
 */
namespace SA.Shared.Logic.Transferable {
	public enum GameSessionState {
		None = 0x0,
		Disconnected,
		ConnectedAndVerified,
		SessionReady
	}
}
