/*
 * Quest reward kinds, explicit from None 0 to CustomChest 7. TutorialBooster and WorkTaskToken
 * follow implicitly as 8 and 9.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    public enum UserQuestRewardType
    {
        None = 0,
        Premium = 1,
        Item = 2,
        CustomResourcePack = 3,
        CustomShipPack = 4,
        AutoCountShipPack = 5,
        AutoShipPack = 6,
        CustomChest = 7,
        TutorialBooster,
        WorkTaskToken,
    }
}
