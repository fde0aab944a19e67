/*
 * Notice pairing a member's corporation info with the DateTime of the edit.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices.Corporations
{
    [MessagePackObject]
    public sealed class MemberEditedCorporationNotice : Notice
    {
        public MemberEditedCorporationNotice()
        {
        }

        /// <summary>
        /// Stores both values as given; the time is not converted, so it keeps the Kind of the
        /// argument.
        /// </summary>
        public MemberEditedCorporationNotice(MemberCorporationInfo corporationInfo, DateTime editedUtc)
        {
            Info = corporationInfo;
            EditedUtc = editedUtc;
        }

        [Key(0)]
        public MemberCorporationInfo Info { get; set; }

        [Key(1)]
        public DateTime EditedUtc { get; set; }
    }
}
