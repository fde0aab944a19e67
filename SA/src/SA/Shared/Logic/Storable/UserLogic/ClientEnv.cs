/*
 * Client runtime environment, with explicit values 1, 2, 50 and 100 that leave gaps.
 */
namespace SA.Shared.Logic.Storable.UserLogic {
	public enum ClientEnv {
		None = 0x0,
		Android = 0x1,
		IOS = 0x2,
		Editor = 0x32,
		Bot = 0x64
	}
}
