namespace SA.Common.Versioning
{
	/// <summary>
	/// Values are explicit; keep existing numbers fixed wherever they are stored or sent.
	/// </summary>
	public enum AuthenticationType
	{
		None = 0,
		Device = 1,
		GP = 2,
		GC = 3,
		FB = 4,
		DebugId = 5,
		QuickGuest = 6,
		/// <summary>
		/// The game's own default avatar, which needs no social network.
		/// </summary>
		PP = 7,
	}
}
