namespace SA.Shared.Logic.Storable.Planet {
	/// <summary>
	/// Values are implicit, 0 to 5. Append new categories so the existing numbers keep their
	/// meaning.
	/// </summary>
	public enum BuffCategory {
		Unknown = 0x0,
		Development,
		Resources,
		War,
		Shield,
		Bonus,
		Boost,
		Corporation,
		Rating,
	}
}
