/*
 * Holds the editable settings of a corporation in a MessagePack object with keys 0 to 7. It is
 * built either empty or from a name, a tag and an existing corporation record.
 */
using MessagePack;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Modules.World.Corporations
{
    [MessagePackObject(false)]
    public class CorporationEditModel
    {
        public CorporationEditModel()
        {
        }

        /// <summary>
        /// Name and tag come from the arguments, not from corporationInfo. That record supplies the
        /// other six fields and must not be null.
        /// </summary>
        public CorporationEditModel(string name, string tag, MemberCorporationInfo corporationInfo)
        {
            Name = name;
            Tag = tag;
            Description = corporationInfo.Description;
            Bulletin = corporationInfo.Bulletin;
            MinPower = corporationInfo.MinPower;
            RequiresRequestApproval = corporationInfo.RequiresRequestApproval;
            RegionCode = corporationInfo.RegionCode;
            Flag = corporationInfo.Flag;
        }

        [Key(0)]
        public string Name { get; set; }
        [Key(1)]
        public string Tag { get; set; }
        [Key(2)]
        public string Description { get; set; }
        [Key(3)]
        public string Bulletin { get; set; }
        [Key(4)]
        public long MinPower { get; set; }
        [Key(5)]
        public bool RequiresRequestApproval { get; set; }
        [Key(6)]
        public Regions RegionCode { get; set; }
        [Key(7)]
        public CorporationFlag Flag { get; set; }
    }
}
