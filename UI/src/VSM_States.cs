/// <summary>
/// One manager for flights, fleet and flight details views.
/// </summary>
public static class VSM_States
{
    public enum Managers
    {
        VSM_MccScreen_Manager
    }

    public enum VSM_MccScreen_Manager
    {
        Flights,
        Fleet,
        FlightDetails
    }
}
