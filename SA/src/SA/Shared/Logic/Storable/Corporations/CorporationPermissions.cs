/*
 * Combinable corporation permission bits, OR-ed together; the defined bits run from 0x2 to 0x20.
 */
using System;
namespace SA.Shared.Logic.Storable.Corporations {
	[Flags]
	public enum CorporationPermissions {
		None = 0x0,
		ManageCorporationInfo = 0x2,
		ManageMembers = 0x4,
		ManageEfficiencyTiers = 0x8,
		ManageExernalRelations = 0x10,
		MemberInvite = 0x20
	}
}
