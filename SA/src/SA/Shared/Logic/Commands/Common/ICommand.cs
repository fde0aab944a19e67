/*
 * Declares the contract for commands run against a User and registers every concrete command with
 * MessagePack, so a value typed as ICommand is serialized and rebuilt as its actual type. A
 * command is validated, executed and, where supported, rolled back, and each of these returns a
 * VoidResult. Error-code queries and a sync check answer how a given failure or a user's state is
 * to be treated.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.SharedLogic.Commands.Cheats;

namespace SA.Shared.Logic.Commands.Common
{
    // MessagePack writes each value as a two-element array of union key and body, and uses the key
    // to pick the type on reading; an ApplyItemCmd, for example, goes out under key 2. The keys
    // run from 0 to 63 and must stay unique and unchanged on both ends, so a new command takes the
    // next free key, 64, and no existing key is renumbered or reused. A type missing from this
    // list cannot be serialized through ICommand.
    [Union(0, typeof(ActivateUnitCmd))]
    [Union(1, typeof(ApplyEntityCompletion))]
    [Union(2, typeof(ApplyItemCmd))]
    [Union(3, typeof(ApplyRewardItemCmd))]
    [Union(4, typeof(ApplyShieldCmd))]
    [Union(5, typeof(BuyAndApplyItemCmd))]
    [Union(6, typeof(CancelBuildingProcessCmd))]
    [Union(7, typeof(CancelFlightCmd))]
    [Union(8, typeof(CancelResearchCmd))]
    [Union(9, typeof(CancelUnitProductionCmd))]
    [Union(10, typeof(Cheat_AddPremiumCmd))]
    [Union(11, typeof(Cheat_AddResourcesCmd))]
    [Union(12, typeof(Cheat_AddUnitCmd))]
    [Union(13, typeof(Cheat_AddUnitsToMaintenanceCmd))]
    [Union(14, typeof(Cheat_AddUnitsToWarpCmd))]
    [Union(15, typeof(Cheat_ApplyRandomDefeatReport))]
    [Union(16, typeof(Cheat_CollectAllRewards))]
    [Union(17, typeof(Cheat_CreateFleet))]
    [Union(18, typeof(Cheat_IncreaseFleetSpeed))]
    [Union(19, typeof(Cheat_InstantReturnFleets))]
    [Union(20, typeof(Cheat_PlanetHighCmd))]
    [Union(21, typeof(Cheat_PlanetLow10DaysCmd))]
    [Union(22, typeof(Cheat_PlanetLow3DaysCmd))]
    [Union(23, typeof(Cheat_PlanetLow5DaysCmd))]
    [Union(24, typeof(Cheat_PlanetLow7DaysCmd))]
    [Union(25, typeof(Cheat_PlanetMediumCmd))]
    [Union(26, typeof(Cheat_RecieveRandomFleet))]
    [Union(27, typeof(Cheat_SetEntityCmd))]
    [Union(28, typeof(Cheat_SkipTutorialCmd))]
    [Union(29, typeof(Cheat_SwitchAdminStatus))]
    [Union(30, typeof(ClearWarpsHistory))]
    [Union(31, typeof(GetQuestRewardCmd))]
    [Union(32, typeof(InstantBuildingCmd))]
    [Union(33, typeof(InstantFleetCmd))]
    [Union(34, typeof(InstantResearchCmd))]
    [Union(35, typeof(InstantSpeedUpTimelineCommand))]
    [Union(36, typeof(InstantUnitsRepairCmd))]
    [Union(37, typeof(MoveAllUnitsToMaintenanceCmd))]
    [Union(38, typeof(MoveUnitsToMaintenenceCmd))]
    [Union(39, typeof(RecallAllUnitsFromBunkerCmd))]
    [Union(40, typeof(RemoveBuildingsUpgradedVisualEventCmd))]
    [Union(41, typeof(RemoveNameEnteredVisualEventCmd))]
    [Union(42, typeof(RemoveVisualEventCmd))]
    [Union(43, typeof(RemoveVisualEventsCmd))]
    [Union(44, typeof(SendFleetFlightCmd))]
    [Union(45, typeof(SendPlainFlightCmd))]
    [Union(46, typeof(SpeedUpCmd))]
    [Union(47, typeof(StartBuildingProcessCmd))]
    [Union(48, typeof(StartResearchCmd))]
    [Union(49, typeof(StartUnitProductionCmd))]
    [Union(50, typeof(StartUnitsRepairingCmd))]
    [Union(51, typeof(TutorialFakePirateAttackQuestFinishCmd))]
    [Union(52, typeof(UpdateBunkerCmd))]
    [Union(53, typeof(BuyBookmarkSlotCmd))]
    [Union(54, typeof(BuyFleetPresetSlotCmd))]
    [Union(55, typeof(ChangeBookmarkSlotCmd))]
    [Union(56, typeof(ChangeFleetPresetSlotCmd))]
    [Union(57, typeof(ChangePushSettings))]
    [Union(58, typeof(Cheat_AddTeleportItem))]
    [Union(59, typeof(FinishTutorialCmd))]
    [Union(60, typeof(MarkMergeNewsAsSeenCmd))]
    [Union(61, typeof(ReceiveRateUsRewardCmd))]
    [Union(62, typeof(BuyItemCmd))]
    [Union(63, typeof(MarkFaceBookGroupAsVisitedCmd))]
    public interface ICommand
    {
        // Tells whether Rollback below applies to this command.
        bool IsRollbackSupported();

        bool RestrictsDuplication();

        // Execute, Rollback and Validate all take the User they act on and return a VoidResult
        // without data; commands that produce data use ICommandWithDataResult.
        VoidResult Execute(User user);

        VoidResult Rollback(User user);

        VoidResult Validate(User user);

        // The two error-code queries separately answer whether a given ErrorCode counts as a
        // warning or is ignored.
        bool IsErrorCodeWarning(ErrorCode originalCode);

        bool IsErrorCodeIgnored(ErrorCode errorCode);

        // Takes the User, so the answer may depend on that user's state.
        bool CanRejectForSync(User user);

        // This is a flags value of CommandExecutionType, where Enqueue equals LocalFirst combined
        // with RemoteFirst.
        CommandExecutionType ExecutionType { get; }
    }
}
