namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    /// <summary>
    /// Values 3 and 6 are not assigned. Later members carry explicit numbers, so their integers
    /// stay fixed.
    /// </summary>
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
    }
}
