/*
 * Quest target kinds. Planet, PlayerJSR and Players continue implicitly as 4, 5 and 6.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    public enum QuestTargeting
    {
        None = 0,
        All = 1,
        Npc = 2,
        Player = 3,
        Planet,
        PlayerJSR,
        Players,
    }
}
