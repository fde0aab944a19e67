/*
 * Kinds of base item: Placeholder, Construction, Building or BuildingUpdating.
 */
namespace Game.LocalMode.Behaviour.Buildings
{
    public enum BaseItemType
    {
        Placeholder,
        Construction,
        Building,
        BuildingUpdating
    }
}
