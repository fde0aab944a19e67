/*
 * Flight direction and relation categories, numbered explicitly from Unknown 0 to IncomingFromAlly
 * 6.
 */
namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    public enum FlightCategory
    {
        Unknown = 0,
        OutgoingOwnFromHome = 1,
        OutgoingOfEnemyToEnemy = 2,
        OutgoingOfAllyToAlly = 3,
        IncomingOwnToHome = 4,
        IncomingFromEnemy = 5,
        IncomingFromAlly = 6
    }
}
