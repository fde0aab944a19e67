/*
 * Carries a user's application to join a corporation and the result of applying. Both are
 * serialized by MessagePack with integer keys, so the key numbers must stay fixed for stored or
 * sent data to read back.
 */
using System;
using MessagePack;

namespace SA.Shared.Logic.Modules.World.Corporations
{
    [MessagePackObject(false)]
    public class CorporationApplicationRequest
    {
        public CorporationApplicationRequest()
        {
        }

        public CorporationApplicationRequest(int userId, int corporationId, DateTime timeApplied)
        {
            UserId = userId;
            CorporationId = corporationId;
            TimeApplied = timeApplied;
        }

        [Key(0)]
        public int UserId { get; set; }

        [Key(1)]
        public int CorporationId { get; set; }

        [Key(2)]
        public DateTime TimeApplied { get; set; }
    }

    [MessagePackObject(false)]
    public class CorporationApplicationResult
    {
        public CorporationApplicationResult()
        {
        }

        public CorporationApplicationResult(CorporationApplicationRequest applicationRequest)
        {
            ApplicationRequest = applicationRequest;
        }

        /// <summary>
        /// Not serialized itself. It is derived from whether ApplicationRequest is set, so its
        /// value survives a round trip through that key.
        /// </summary>
        [IgnoreMember]
        public bool RequiresRequestApproval => ApplicationRequest != null;

        [Key(0)]
        public CorporationApplicationRequest ApplicationRequest { get; set; }
    }
}
