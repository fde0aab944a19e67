/*
 * Groups fleet lines by owner relation, with None first as the default.
 */
namespace Game.GlobalMode.Visual.Fleets
{
    public enum FleetLineGroupType
    {
        None,
        Player,
        Ally,
        Enemy,
        EnemyUnimportant,
        NPC
    }
}
