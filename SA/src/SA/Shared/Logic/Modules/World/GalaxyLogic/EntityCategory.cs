using System;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    /// <summary>
    /// Values are sequential rather than single bits, so combining them with bitwise OR gives
    /// another member's value. For example, Ally | OtherPlayer is 7.
    /// </summary>
    [Flags]
    public enum EntityCategory : byte
    {
        Unknown = 0,
        Empty = 1,
        NPC = 2,
        Ally = 3,
        OtherPlayer = 4,
        Own = 5,
        Allies,
        Asteroid,
        Combat,
        DefaultPlanet,
        Enemies,
        EnemyColonies,
        Me,
        // the categorizer's NPC entity: the station that the map's popup and labels show (NpcStation)
        NpcPlanets = NpcStation,
        NpcStation = 14,
        OthersPlayers,
        OwnFleets,
        OwnTargeting,
        Planet,
        PvpPlanet,
        UserAsteroid,
        // the map labels (MapObjectUI) read the categorizer's values under these names: another user's planet, the own one
        Galaxy = EnemyColonies,
        Player = Me,
    }
}
