using MessagePack;

namespace SA.Shared.Logic.Modules.World.Corporations
{
    /// <summary>
    /// An application to a corporation together with the applicant's name, power and messenger
    /// contact, as shown to the officers; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject(false)]
    public sealed class FullCorporationApplicationRequest : CorporationApplicationRequest
    {
        [Key(3)]
        public string UserName { get; set; }

        [Key(4)]
        public long UserPower { get; set; }

        [Key(5)]
        public long ContactId { get; set; }
    }
}
