/*
 * Tutorial kinds: None 0, Hard 1 and Soft 2, then Execute through SpecialQuest numbered implicitly
 * 3 to 10.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    public enum TutorialType
    {
        None = 0,
        Hard = 1,
        Soft = 2,
        Execute,
        ExecuteWithNext,
        Intro,
        Legacy,
        Normal,
        Obvious,
        PassedTutorial,
        SpecialQuest,
    }
}
