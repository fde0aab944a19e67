namespace SA.Shared.Logic.Utilities {
	/// <summary>
	/// Recyclable type.
	/// </summary>
	public interface IPoolable:ISanitizable {
		/// <summary>
		/// Extends ISanitizable, so an instance can be reset to its default state when it is
		/// recycled.
		/// </summary>
		void Release();
	}
}
