/*
 * Enumerates flight missions. The values up to 10 are set explicitly, no member has the value 3 or
 * 6, and the remaining members count on from CollectorsAttack.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public enum FlightMissionType
    {
        None,
        Attack,
        Transport,
        GeneralEspionage = 4,
        FleetEspionage = 5,
        Reinforce = 7,
        RallyAttack = 8,
        Raid = 9,
        CollectorsAttack = 10,
        /// <summary>
        /// Values are implicit from here on: Assembly is 11, Battle is 12, and so on up to
        /// StationTroops at 25. Inserting a member here shifts every later value.
        /// </summary>
        Assembly,
        Battle,
        Check,
        Colonization,
        Colonize,
        Demolish,
        Escape,
        Espionage_ReleasePlayersScouts,
        Guard,
        Investigate,
        MiningSecteroid,
        Recall,
        ShieldAttack,
        Spy,
        StationTroops,
    }
}
