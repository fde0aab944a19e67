/*
 * Lists seventeen building visuals, numbered implicitly from Bunker as 0 to DroneProducer as 16;
 * inserting a member renumbers every member after it.
 */
namespace Game.LocalMode.Behaviour.Buildings
{
    public enum BuildingVisualType
    {
        Bunker,
        CyberPlant,
        Spaceport,
        ScienceBlock,
        Radar,
        TWC,
        AnsibleRing,
        MissionControlCenter,
        StarGate,
        OreMine,
        OreStorage,
        PolymerFarm,
        PolymerStorage,
        AMGenerator,
        AMStorage,
        EventHologram,
        DroneProducer,
    }
}
