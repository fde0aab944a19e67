/*
 * Pairs statistics event kinds with the parameters Start, Level and Complete.
 */
namespace Core.Statistics
{
    public enum StatisticsClientEvent
    {
        Session,
        Day,
        Mcc,
        Tutorial
    }
    
    public enum StatisticsClientEventParam
    {
        Start,
        Level,
        Complete
    }
}
