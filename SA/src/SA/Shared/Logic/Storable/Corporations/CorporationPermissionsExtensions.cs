namespace SA.Shared.Logic.Storable.Corporations {
	/// <summary>
	/// Permission checks on the CorporationPermissions flags.
	/// </summary>
	public static class CorporationPermissionsExtensions {
		/// <summary>
		/// True when every flag of required is set.
		/// </summary>
		public static bool HasPermissions(this CorporationPermissions permissions, CorporationPermissions required) {
			return (permissions & required) == required;
		}
	}
}
