/*
 * Holds two string constants whose values equal their own names.
 */
namespace QUATELOR.Common.Helpers.NConstants
{
    public static class Tag
    {
        public const string Inventory = "Inventory";
        public const string RewardCenter = "RewardCenter";
    }
}
