/*
 * Quest action kinds. Members up to VisitFaceBookGroup carry explicit values 0 to 24, and the rest
 * are numbered implicitly. Inserting or reordering among the implicit members therefore shifts the
 * value of every member after that point.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Quests
{
    public enum QuestActionType
    {
        None = 0,
        Build = 1,
        Research = 2,
        Produce = 3,
        ExtractResources = 4,
        IncreaseExtraction = 5,
        Teleport = 6,
        /// <summary>
        /// Marked obsolete, so any use raises a compiler warning. Keeping the member holds value 7,
        /// so the members after it keep their numbers.
        /// </summary>
        [System.Obsolete] Colonize = 7,
        HideUnits = 8,
        ReviveUnits = 9,
        KillUnit = 10,
        Kill = 11,
        Attack = 12,
        Rob = 13,
        Spy = 14,
        JoinOrCreateCorporation = 15,
        SendFinancialAssistance = 16,
        AskForHelpFromCorporation = 17,
        GatherDebris = 18,
        GatherResources = 19,
        TutorialFakePirateAttack = 20,
        StartProduction = 21,
        RecallAllUnits = 22,
        HideAllUnits = 23,
        VisitFaceBookGroup = 24,
        /// <summary>
        /// Implicit numbering resumes after 24, so AttackAutonomousCreature is 25 and each
        /// following line adds one, ending at VisitStarGate 59. Similarly named pairs such as Build
        /// and BUILDING are distinct values.
        /// </summary>
        AttackAutonomousCreature,
        AttackObject,
        AttackObjectInDeposit,
        AttackObjectInDepositByName,
        BUILDING,
        BuildEntityInDeposit,
        BuyResource,
        CANCEL_PRODUCTION_LINE,
        COLONIZATION,
        CollectGoodsInDeposit,
        DefendObject,
        DefendObjectInDeposit,
        DestroyObject,
        EXPLORATION,
        FIND_COLONIZE_PLANET,
        FIND_GO_OR_SCAN_GATE_PLANET,
        FIND_SCAN_PLANET,
        JoinCorp,
        JoinCorporationAndSetEmbassy,
        MoveResourceToDeposit,
        MoveUnitsToDeposit,
        PLAN_TREASURE_HUNT,
        PRODUCE,
        Patrol,
        PickLottery,
        REJECT_UPGRADES,
        RESEARCH,
        ReceiveApplication,
        SET_FOR_PRODUCTION,
        SaleResource,
        ScanPlanetSystem,
        StartConstructBuilding,
        StartOffer,
        StartResearch,
        VisitStarGate,
    }
}
