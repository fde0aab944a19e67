namespace SA.Shared.Logic.Utilities {
	/// <summary>
	/// When implemented, class allows to reset instances back to the default stage (per call).
	/// Primary for reusing instances via object pooling.
	/// </summary>
	public interface ISanitizable {
		/// <summary>
		/// Returns instance to default state
		/// </summary>
		void Sanitize();
	}
}
