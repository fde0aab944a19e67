/*
 * Extends the basic corporation data with a player's membership details and join time, and has no
 * serializer attributes. The copy constructor calls the three-argument constructor with the source
 * as its own basic info, then takes MemberInfo and TimeJoined from that same source.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Transferable.Corporations
{
	public sealed class UserCorporationInfo : BasicCorporationInfo
	{
		public UserCorporationInfo() { }

		public UserCorporationInfo(IBasicCorporationInfo basicCorporationInfo, UserCorporationMemberInfo memberInfo, DateTime? timeJoined) : base(basicCorporationInfo)
		{
			MemberInfo = memberInfo;
			TimeJoined = timeJoined;
		}

		public UserCorporationInfo(UserCorporationInfo userCorporationInfo) : this(
			userCorporationInfo,
			userCorporationInfo.MemberInfo,
			userCorporationInfo.TimeJoined) { }

		// Общие данные игрока в конкретном альянсе
		public UserCorporationMemberInfo MemberInfo { get; set; }
		// Момент вступления в альянс
		public DateTime? TimeJoined { get; set; }
	}
}
