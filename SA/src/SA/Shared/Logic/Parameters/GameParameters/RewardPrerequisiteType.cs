/*
 * Reward prerequisite kinds, numbered implicitly as None 0 and Building 1.
 */
namespace SA.Shared.Logic.Parameters.GameParameters
{
    public enum RewardPrerequisiteType
    {
        None,
        Building
    }
}
