using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored form of a user's planet. State, Buildings, BunkerBuilding, AnsibleRingBuilding, TWCBuilding
    /// and UnitProductionBuildings are created with the info, because the planet code fills them
    /// through nested initializers or reads them without a null check.
    /// </summary>
    [MessagePackObject]
    public sealed class UserPlanetInfo
    {
        [Key(0)]
        public PlanetId Id { get; set; }

        [Key(1)]
        public PlanetStateInfo State { get; set; } = new PlanetStateInfo();

        [Key(2)]
        public PlanetBuildingsInfo Buildings { get; set; } = new PlanetBuildingsInfo();

        [Key(3)]
        public FleetInfo Fleet { get; set; }

        [Key(4)]
        public BunkerBuildingInfo BunkerBuilding { get; set; } = new BunkerBuildingInfo();

        [Key(5)]
        public AnsibleRingInfo AnsibleRingBuilding { get; set; } = new AnsibleRingInfo();

        [Key(6)]
        public TWCBuildingInfo TWCBuilding { get; set; } = new TWCBuildingInfo();

        [Key(7)]
        public UnitProductionBuildingsInfo UnitProductionBuildings { get; set; } = new UnitProductionBuildingsInfo();
    }
}
