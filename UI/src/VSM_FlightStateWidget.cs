/// <summary>
/// One manager with four flight widget states, from FlyToEnemy to EnemySpy.
/// </summary>
public static class VSM_FlightStateWidget
{
    public enum Managers
    {
        VSM_FlightStateWidget_Manager
    }

    public enum VSM_FlightStateWidget_Manager
    {
        FlyToEnemy,
        IncomingEnemy,
        UserSpy,
        EnemySpy
    }
}
