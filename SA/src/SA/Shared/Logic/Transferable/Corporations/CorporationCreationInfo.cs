#region

using MessagePack;
using SA.Shared.Logic.Storable.Corporations;

#endregion

namespace SA.Shared.Logic.Transferable.Corporations
{
    /// <summary>
    /// Model of corporation creation
    /// </summary>
    [MessagePackObject]
    public sealed class CorporationCreationInfo
    {
        /// <summary>
        /// Empty constructor required for MessagePack to create the object.
        /// </summary>
        public CorporationCreationInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CorporationCreationInfo"/> class.
        /// </summary>
        /// <param name="memberCorporationInfo">Corporation information</param>
        /// <param name="memberInfo">Member information</param>
        public CorporationCreationInfo(MemberCorporationInfo memberCorporationInfo, CorporationMemberInfo memberInfo)
        {
            // Corporation data and the creating member are sent together in one message.
            MemberCorporationInfo = memberCorporationInfo;
            MemberInfo = memberInfo;
        }

        /// <summary>
        /// Gets or sets information about corporation itself
        /// </summary>
        [Key(0)]
        public MemberCorporationInfo MemberCorporationInfo { get; set; }

        /// <summary>
        /// Gets or sets information about eact corporation member.
        /// </summary>
        [Key(1)]
        public CorporationMemberInfo MemberInfo { get; set; }
    }
}
