/*
 * Object kinds on a base, including repair systems and a level-up effect.
 */
namespace Game.LocalMode.Behaviour.Buildings
{
    public enum ObjectType
    {
        RepairSystem,
        RepairSystemOnUpgrade,
        Placeholder,
        Construction,
        Building,
        LevelUpFx,
    }
}
