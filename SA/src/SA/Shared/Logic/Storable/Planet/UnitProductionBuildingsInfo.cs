using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored production slots of a planet's production buildings and the units activated there;
    /// key 0 (SlotsInfo) comes from the slot provider base.
    /// </summary>
    [MessagePackObject]
    public sealed class UnitProductionBuildingsInfo : ActionEntitySlotProviderInfo<UnitProductionInfo, UnitProductionSlotInfo>
    {
        [Key(1)]
        public string[] ActivatedUnits { get; set; }
    }
}
