// Generated MessagePack formatter (written from the [Key] and [Union] attributes of the model).
namespace MessagePack.Formatters.SA.Shared.Logic.Commands.Common
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Reads and writes any ICommand as a two-element MessagePack array [key, payload]. The key is
    /// an integer tag naming the concrete command type, and the payload is that type's own encoding
    /// from its formatter in the resolver. Both maps are built once per instance and only read
    /// afterwards, so Serialize and Deserialize leave the formatter's state unchanged. The tags are
    /// part of the wire format. Writer and reader must agree on them, so an existing tag must not
    /// be moved to another type.
    /// </summary>
    public sealed class ICommandFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::SA.Shared.Logic.Commands.Common.ICommand>
    {
        /// <summary>
        /// Maps the exact runtime type of a command to a pair. Key is the tag written to the
        /// stream, and Value is the case number Serialize switches on. Every pair here holds the
        /// same number twice, so tag and case coincide.
        /// </summary>
        readonly Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Maps a tag read from the stream to the case number Deserialize switches on; every tag
        /// from 0 to 63 maps to itself. A tag that is not in this map goes to the skipping branch.
        /// </summary>
        readonly Dictionary<int, int> keyToJumpMap;

        /// <summary>
        /// Builds both lookup tables, which must stay in step. A type written with tag N is read
        /// back as that type only if keyToJumpMap sends N to the case that deserializes the same
        /// type.
        /// </summary>
        public ICommandFormatter()
        {
            // Type handles are compared with the library's RuntimeTypeHandleEqualityComparer.
            // Because lookup is by TypeHandle, only the exact class is found: an instance of a
            // subclass of a listed command has a different handle and is not matched. Each tag
            // appears once in this list. Adding a command takes a new unused tag here, the same
            // tag in keyToJumpMap, and a matching case in both switches.
            this.typeToKeyAndJumpMap = new Dictionary<RuntimeTypeHandle, KeyValuePair<int, int>>(63, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::SA.Shared.Logic.Commands.ActivateUnitCmd).TypeHandle, new KeyValuePair<int, int>(0, 0) },
                { typeof(global::SA.Shared.Logic.Commands.ApplyEntityCompletion).TypeHandle, new KeyValuePair<int, int>(1, 1) },
                { typeof(global::SA.Shared.Logic.Commands.ApplyItemCmd).TypeHandle, new KeyValuePair<int, int>(2, 2) },
                { typeof(global::SA.Shared.Logic.Commands.ApplyRewardItemCmd).TypeHandle, new KeyValuePair<int, int>(3, 3) },
                { typeof(global::SA.Shared.Logic.Commands.ApplyShieldCmd).TypeHandle, new KeyValuePair<int, int>(4, 4) },
                { typeof(global::SA.Shared.Logic.Commands.BuyAndApplyItemCmd).TypeHandle, new KeyValuePair<int, int>(5, 5) },
                { typeof(global::SA.Shared.Logic.Commands.CancelBuildingProcessCmd).TypeHandle, new KeyValuePair<int, int>(6, 6) },
                { typeof(global::SA.Shared.Logic.Commands.CancelFlightCmd).TypeHandle, new KeyValuePair<int, int>(7, 7) },
                { typeof(global::SA.Shared.Logic.Commands.CancelResearchCmd).TypeHandle, new KeyValuePair<int, int>(8, 8) },
                { typeof(global::SA.Shared.Logic.Commands.CancelUnitProductionCmd).TypeHandle, new KeyValuePair<int, int>(9, 9) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmd).TypeHandle, new KeyValuePair<int, int>(10, 10) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmd).TypeHandle, new KeyValuePair<int, int>(11, 11) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmd).TypeHandle, new KeyValuePair<int, int>(12, 12) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmd).TypeHandle, new KeyValuePair<int, int>(13, 13) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToWarpCmd).TypeHandle, new KeyValuePair<int, int>(14, 14) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReport).TypeHandle, new KeyValuePair<int, int>(15, 15) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_CollectAllRewards).TypeHandle, new KeyValuePair<int, int>(16, 16) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleet).TypeHandle, new KeyValuePair<int, int>(17, 17) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_IncreaseFleetSpeed).TypeHandle, new KeyValuePair<int, int>(18, 18) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_InstantReturnFleets).TypeHandle, new KeyValuePair<int, int>(19, 19) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetHighCmd).TypeHandle, new KeyValuePair<int, int>(20, 20) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow10DaysCmd).TypeHandle, new KeyValuePair<int, int>(21, 21) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow3DaysCmd).TypeHandle, new KeyValuePair<int, int>(22, 22) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmd).TypeHandle, new KeyValuePair<int, int>(23, 23) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow7DaysCmd).TypeHandle, new KeyValuePair<int, int>(24, 24) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetMediumCmd).TypeHandle, new KeyValuePair<int, int>(25, 25) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_RecieveRandomFleet).TypeHandle, new KeyValuePair<int, int>(26, 26) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd).TypeHandle, new KeyValuePair<int, int>(27, 27) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd).TypeHandle, new KeyValuePair<int, int>(28, 28) },
                { typeof(global::SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus).TypeHandle, new KeyValuePair<int, int>(29, 29) },
                { typeof(global::SA.Shared.Logic.Commands.ClearWarpsHistory).TypeHandle, new KeyValuePair<int, int>(30, 30) },
                { typeof(global::SA.Shared.Logic.Commands.GetQuestRewardCmd).TypeHandle, new KeyValuePair<int, int>(31, 31) },
                { typeof(global::SA.Shared.Logic.Commands.InstantBuildingCmd).TypeHandle, new KeyValuePair<int, int>(32, 32) },
                { typeof(global::SA.Shared.Logic.Commands.InstantFleetCmd).TypeHandle, new KeyValuePair<int, int>(33, 33) },
                { typeof(global::SA.Shared.Logic.Commands.InstantResearchCmd).TypeHandle, new KeyValuePair<int, int>(34, 34) },
                { typeof(global::SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommand).TypeHandle, new KeyValuePair<int, int>(35, 35) },
                { typeof(global::SA.Shared.Logic.Commands.InstantUnitsRepairCmd).TypeHandle, new KeyValuePair<int, int>(36, 36) },
                { typeof(global::SA.Shared.Logic.Commands.MoveAllUnitsToMaintenanceCmd).TypeHandle, new KeyValuePair<int, int>(37, 37) },
                { typeof(global::SA.Shared.Logic.Commands.MoveUnitsToMaintenenceCmd).TypeHandle, new KeyValuePair<int, int>(38, 38) },
                { typeof(global::SA.Shared.Logic.Commands.RecallAllUnitsFromBunkerCmd).TypeHandle, new KeyValuePair<int, int>(39, 39) },
                { typeof(global::SA.Shared.Logic.Commands.RemoveBuildingsUpgradedVisualEventCmd).TypeHandle, new KeyValuePair<int, int>(40, 40) },
                { typeof(global::SA.Shared.Logic.Commands.RemoveNameEnteredVisualEventCmd).TypeHandle, new KeyValuePair<int, int>(41, 41) },
                { typeof(global::SA.Shared.Logic.Commands.RemoveVisualEventCmd).TypeHandle, new KeyValuePair<int, int>(42, 42) },
                { typeof(global::SA.Shared.Logic.Commands.RemoveVisualEventsCmd).TypeHandle, new KeyValuePair<int, int>(43, 43) },
                { typeof(global::SA.Shared.Logic.Commands.SendFleetFlightCmd).TypeHandle, new KeyValuePair<int, int>(44, 44) },
                { typeof(global::SA.Shared.Logic.Commands.SendPlainFlightCmd).TypeHandle, new KeyValuePair<int, int>(45, 45) },
                { typeof(global::SA.Shared.Logic.Commands.SpeedUpCmd).TypeHandle, new KeyValuePair<int, int>(46, 46) },
                { typeof(global::SA.Shared.Logic.Commands.StartBuildingProcessCmd).TypeHandle, new KeyValuePair<int, int>(47, 47) },
                { typeof(global::SA.Shared.Logic.Commands.StartResearchCmd).TypeHandle, new KeyValuePair<int, int>(48, 48) },
                { typeof(global::SA.Shared.Logic.Commands.StartUnitProductionCmd).TypeHandle, new KeyValuePair<int, int>(49, 49) },
                { typeof(global::SA.Shared.Logic.Commands.StartUnitsRepairingCmd).TypeHandle, new KeyValuePair<int, int>(50, 50) },
                { typeof(global::SA.Shared.Logic.Commands.TutorialFakePirateAttackQuestFinishCmd).TypeHandle, new KeyValuePair<int, int>(51, 51) },
                { typeof(global::SA.Shared.Logic.Commands.UpdateBunkerCmd).TypeHandle, new KeyValuePair<int, int>(52, 52) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.BuyBookmarkSlotCmd).TypeHandle, new KeyValuePair<int, int>(53, 53) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.BuyFleetPresetSlotCmd).TypeHandle, new KeyValuePair<int, int>(54, 54) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.ChangeBookmarkSlotCmd).TypeHandle, new KeyValuePair<int, int>(55, 55) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmd).TypeHandle, new KeyValuePair<int, int>(56, 56) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.ChangePushSettings).TypeHandle, new KeyValuePair<int, int>(57, 57) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem).TypeHandle, new KeyValuePair<int, int>(58, 58) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.FinishTutorialCmd).TypeHandle, new KeyValuePair<int, int>(59, 59) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.MarkMergeNewsAsSeenCmd).TypeHandle, new KeyValuePair<int, int>(60, 60) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.ReceiveRateUsRewardCmd).TypeHandle, new KeyValuePair<int, int>(61, 61) },
                { typeof(global::SA.Shared.Logic.Commands.BuyItemCmd).TypeHandle, new KeyValuePair<int, int>(62, 62) },
                { typeof(global::SA.Shared.Logic.SharedLogic.Commands.MarkFaceBookGroupAsVisitedCmd).TypeHandle, new KeyValuePair<int, int>(63, 63) },
            };
            // Tag-to-case lookup for Deserialize. With identical numbers on both sides, a tag 30
            // read from the stream selects case 30, which reads a ClearWarpsHistory.
            this.keyToJumpMap = new Dictionary<int, int>(63)
            {
                { 0, 0 },
                { 1, 1 },
                { 2, 2 },
                { 3, 3 },
                { 4, 4 },
                { 5, 5 },
                { 6, 6 },
                { 7, 7 },
                { 8, 8 },
                { 9, 9 },
                { 10, 10 },
                { 11, 11 },
                { 12, 12 },
                { 13, 13 },
                { 14, 14 },
                { 15, 15 },
                { 16, 16 },
                { 17, 17 },
                { 18, 18 },
                { 19, 19 },
                { 20, 20 },
                { 21, 21 },
                { 22, 22 },
                { 23, 23 },
                { 24, 24 },
                { 25, 25 },
                { 26, 26 },
                { 27, 27 },
                { 28, 28 },
                { 29, 29 },
                { 30, 30 },
                { 31, 31 },
                { 32, 32 },
                { 33, 33 },
                { 34, 34 },
                { 35, 35 },
                { 36, 36 },
                { 37, 37 },
                { 38, 38 },
                { 39, 39 },
                { 40, 40 },
                { 41, 41 },
                { 42, 42 },
                { 43, 43 },
                { 44, 44 },
                { 45, 45 },
                { 46, 46 },
                { 47, 47 },
                { 48, 48 },
                { 49, 49 },
                { 50, 50 },
                { 51, 51 },
                { 52, 52 },
                { 53, 53 },
                { 54, 54 },
                { 55, 55 },
                { 56, 56 },
                { 57, 57 },
                { 58, 58 },
                { 59, 59 },
                { 60, 60 },
                { 61, 61 },
                { 62, 62 },
                { 63, 63 },
            };
        }

        /// <summary>
        /// Writes value at offset and returns the number of bytes written. The buffer is passed by
        /// ref because the write calls may replace it with a larger array, so callers must keep
        /// using the array they get back.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::SA.Shared.Logic.Commands.Common.ICommand value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // Filled by TryGetValue with the tag and case number of value's runtime type.
            KeyValuePair<int, int> keyValuePair;
            // A null value, or a command whose exact runtime type is not in the table, skips this
            // block and is written as nil. Deserialize then returns null for it rather than
            // failing. The null check comes first because GetType on a null reference would throw.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                // Kept so that the returned size covers the header, the tag and the payload
                // together.
                var startOffset = offset;
                // The header promises exactly two items, tag and payload, and Deserialize rejects
                // any other count. The fixed form holds counts 0 to 15 in one byte and is written
                // here without a range check; 2 is within it.
                offset += global::MessagePack.MessagePackBinary.WriteFixedArrayHeaderUnsafe(ref bytes, offset, 2);
                // The tag goes before the payload because Deserialize must read it first to know
                // which formatter gets the remaining bytes. For example, a ClearWarpsHistory with
                // LastFlightId 7 becomes [30, [7]], where the inner array is what that type's own
                // formatter writes.
                offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, keyValuePair.Key);
                // Switches on the case number rather than the tag, so the two could differ without
                // changing the wire format.
                switch (keyValuePair.Value)
                {
                    // Each case casts value to the type its number stands for and asks the
                    // resolver for that type's formatter. The cast matches because the case was
                    // chosen from value's own runtime type. GetFormatterWithVerify throws if the
                    // resolver has no formatter for the type, and by then the header and tag are
                    // already in the buffer.
                    case 0:
                        // offset grows by the payload length the inner formatter returns, so the
                        // subtraction at the end includes the payload.
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ActivateUnitCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.ActivateUnitCmd)value, formatterResolver);
                        break;
                    case 1:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ApplyEntityCompletion>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.ApplyEntityCompletion)value, formatterResolver);
                        break;
                    case 2:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ApplyItemCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.ApplyItemCmd)value, formatterResolver);
                        break;
                    case 3:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ApplyRewardItemCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.ApplyRewardItemCmd)value, formatterResolver);
                        break;
                    case 4:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ApplyShieldCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.ApplyShieldCmd)value, formatterResolver);
                        break;
                    case 5:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.BuyAndApplyItemCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.BuyAndApplyItemCmd)value, formatterResolver);
                        break;
                    case 6:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.CancelBuildingProcessCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.CancelBuildingProcessCmd)value, formatterResolver);
                        break;
                    case 7:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.CancelFlightCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.CancelFlightCmd)value, formatterResolver);
                        break;
                    case 8:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.CancelResearchCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.CancelResearchCmd)value, formatterResolver);
                        break;
                    case 9:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.CancelUnitProductionCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.CancelUnitProductionCmd)value, formatterResolver);
                        break;
                    // Cases 10 to 29 cover the types in the Commands.Cheats namespace. They take
                    // the same path as every other command: tag first, then the type's own
                    // payload.
                    case 10:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmd)value, formatterResolver);
                        break;
                    case 11:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmd)value, formatterResolver);
                        break;
                    case 12:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmd)value, formatterResolver);
                        break;
                    case 13:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmd)value, formatterResolver);
                        break;
                    case 14:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToWarpCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToWarpCmd)value, formatterResolver);
                        break;
                    case 15:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReport>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReport)value, formatterResolver);
                        break;
                    case 16:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_CollectAllRewards>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_CollectAllRewards)value, formatterResolver);
                        break;
                    case 17:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleet>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleet)value, formatterResolver);
                        break;
                    case 18:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_IncreaseFleetSpeed>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_IncreaseFleetSpeed)value, formatterResolver);
                        break;
                    case 19:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_InstantReturnFleets>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_InstantReturnFleets)value, formatterResolver);
                        break;
                    case 20:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetHighCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetHighCmd)value, formatterResolver);
                        break;
                    case 21:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow10DaysCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow10DaysCmd)value, formatterResolver);
                        break;
                    case 22:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow3DaysCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow3DaysCmd)value, formatterResolver);
                        break;
                    case 23:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmd)value, formatterResolver);
                        break;
                    case 24:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow7DaysCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow7DaysCmd)value, formatterResolver);
                        break;
                    case 25:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetMediumCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetMediumCmd)value, formatterResolver);
                        break;
                    case 26:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_RecieveRandomFleet>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_RecieveRandomFleet)value, formatterResolver);
                        break;
                    case 27:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd)value, formatterResolver);
                        break;
                    case 28:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd)value, formatterResolver);
                        break;
                    case 29:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus)value, formatterResolver);
                        break;
                    // When the resolver supplies ClearWarpsHistoryFormatter for this type, the
                    // payload is its one-element array [LastFlightId], or nil if the cast value is
                    // null.
                    case 30:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ClearWarpsHistory>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.ClearWarpsHistory)value, formatterResolver);
                        break;
                    case 31:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.GetQuestRewardCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.GetQuestRewardCmd)value, formatterResolver);
                        break;
                    case 32:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantBuildingCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.InstantBuildingCmd)value, formatterResolver);
                        break;
                    case 33:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantFleetCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.InstantFleetCmd)value, formatterResolver);
                        break;
                    case 34:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantResearchCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.InstantResearchCmd)value, formatterResolver);
                        break;
                    case 35:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommand>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommand)value, formatterResolver);
                        break;
                    case 36:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantUnitsRepairCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.InstantUnitsRepairCmd)value, formatterResolver);
                        break;
                    case 37:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.MoveAllUnitsToMaintenanceCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.MoveAllUnitsToMaintenanceCmd)value, formatterResolver);
                        break;
                    case 38:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.MoveUnitsToMaintenenceCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.MoveUnitsToMaintenenceCmd)value, formatterResolver);
                        break;
                    case 39:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RecallAllUnitsFromBunkerCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.RecallAllUnitsFromBunkerCmd)value, formatterResolver);
                        break;
                    case 40:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RemoveBuildingsUpgradedVisualEventCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.RemoveBuildingsUpgradedVisualEventCmd)value, formatterResolver);
                        break;
                    case 41:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RemoveNameEnteredVisualEventCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.RemoveNameEnteredVisualEventCmd)value, formatterResolver);
                        break;
                    case 42:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RemoveVisualEventCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.RemoveVisualEventCmd)value, formatterResolver);
                        break;
                    case 43:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RemoveVisualEventsCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.RemoveVisualEventsCmd)value, formatterResolver);
                        break;
                    case 44:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.SendFleetFlightCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.SendFleetFlightCmd)value, formatterResolver);
                        break;
                    case 45:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.SendPlainFlightCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.SendPlainFlightCmd)value, formatterResolver);
                        break;
                    case 46:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.SpeedUpCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.SpeedUpCmd)value, formatterResolver);
                        break;
                    case 47:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.StartBuildingProcessCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.StartBuildingProcessCmd)value, formatterResolver);
                        break;
                    case 48:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.StartResearchCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.StartResearchCmd)value, formatterResolver);
                        break;
                    case 49:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.StartUnitProductionCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.StartUnitProductionCmd)value, formatterResolver);
                        break;
                    case 50:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.StartUnitsRepairingCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.StartUnitsRepairingCmd)value, formatterResolver);
                        break;
                    case 51:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.TutorialFakePirateAttackQuestFinishCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.TutorialFakePirateAttackQuestFinishCmd)value, formatterResolver);
                        break;
                    case 52:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.UpdateBunkerCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.UpdateBunkerCmd)value, formatterResolver);
                        break;
                    // From here on, most types come from the SharedLogic.Commands namespace. Case
                    // numbers follow the constructor's table, not any namespace grouping.
                    case 53:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.BuyBookmarkSlotCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.BuyBookmarkSlotCmd)value, formatterResolver);
                        break;
                    case 54:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.BuyFleetPresetSlotCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.BuyFleetPresetSlotCmd)value, formatterResolver);
                        break;
                    case 55:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.ChangeBookmarkSlotCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.ChangeBookmarkSlotCmd)value, formatterResolver);
                        break;
                    case 56:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmd)value, formatterResolver);
                        break;
                    case 57:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.ChangePushSettings>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.ChangePushSettings)value, formatterResolver);
                        break;
                    case 58:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem)value, formatterResolver);
                        break;
                    case 59:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.FinishTutorialCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.FinishTutorialCmd)value, formatterResolver);
                        break;
                    case 60:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.MarkMergeNewsAsSeenCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.MarkMergeNewsAsSeenCmd)value, formatterResolver);
                        break;
                    case 61:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.ReceiveRateUsRewardCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.ReceiveRateUsRewardCmd)value, formatterResolver);
                        break;
                    // BuyItemCmd has tag 62 and sits between SharedLogic types, so tags are not
                    // ordered by name or namespace. Its number comes only from the constructor's
                    // table, and both switches must use the same one.
                    case 62:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.BuyItemCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.Commands.BuyItemCmd)value, formatterResolver);
                        break;
                    // Highest tag in the table. A further command would take the next free number
                    // in both maps and both switches.
                    case 63:
                        offset += formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.MarkFaceBookGroupAsVisitedCmd>().Serialize(ref bytes, offset, (global::SA.Shared.Logic.SharedLogic.Commands.MarkFaceBookGroupAsVisitedCmd)value, formatterResolver);
                        break;
                    // Not reached for types in the table, since each case number it holds has a
                    // case above. A case number without a matching case would leave only the
                    // header and the tag in the buffer.
                    default:
                        break;
                }

                // Total length of array header, tag and payload.
                return offset - startOffset;
            }

            // The nil marker is a single byte, so this returns 1 for both null and unlisted types.
            return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
        }

        /// <summary>
        /// Reads one ICommand at offset and reports in readSize how many bytes it consumed, so a
        /// caller reading several values knows where the next one starts.
        /// </summary>
        public global::SA.Shared.Logic.Commands.Common.ICommand Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker stands for null and is one byte long, hence readSize 1. This also reads
            // back what Serialize writes for a null or unlisted command.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            // Kept so the final readSize spans header, tag and payload.
            var startOffset = offset;
            // Anything other than a two-item array, such as a bare map or a three-item array,
            // raises an exception instead of being interpreted.
            if (global::MessagePack.MessagePackBinary.ReadArrayHeader(bytes, offset, out readSize) != 2)
            {
                throw new InvalidOperationException("Invalid Union data was detected. Type:global::SA.Shared.Logic.Commands.Common.ICommand");
            }
            // readSize still holds the header length reported by ReadArrayHeader.
            offset += readSize;

            // Reads the tag that Serialize wrote ahead of the payload.
            var key = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
            // Moves past the tag so that offset points at the payload.
            offset += readSize;

            // key is reused for the case number. On failure TryGetValue sets its out argument to
            // 0, which would wrongly select case 0, so the next line replaces it with -1 to reach
            // the default branch. For example, tag 99 is not in the map, becomes -1, and its
            // payload is skipped.
            if (!this.keyToJumpMap.TryGetValue(key, out key))
            {
                key = -1;
            }

            // Stays null when the tag is unknown or when the inner formatter reads a nil payload.
            global::SA.Shared.Logic.Commands.Common.ICommand result = null;
            switch (key)
            {
                // Each case passes the bytes after the tag to the resolver's formatter for the
                // tagged type. The cast only widens the concrete command to ICommand. As in
                // Serialize, a type with no formatter in the resolver makes GetFormatterWithVerify
                // throw.
                case 0:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ActivateUnitCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    // Adding the payload's size moves past it. Without this, the final readSize
                    // would stop at the tag and a caller would read the payload again as the next
                    // value.
                    offset += readSize;
                    break;
                case 1:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ApplyEntityCompletion>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 2:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ApplyItemCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 3:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ApplyRewardItemCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 4:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ApplyShieldCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 5:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.BuyAndApplyItemCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 6:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.CancelBuildingProcessCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 7:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.CancelFlightCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 8:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.CancelResearchCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 9:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.CancelUnitProductionCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // Cases 10 to 29 read the types in the Commands.Cheats namespace the same way.
                case 10:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 11:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 12:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 13:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 14:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToWarpCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 15:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReport>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 16:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_CollectAllRewards>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 17:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleet>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 18:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_IncreaseFleetSpeed>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 19:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_InstantReturnFleets>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 20:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetHighCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 21:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow10DaysCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 22:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow3DaysCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 23:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 24:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow7DaysCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 25:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_PlanetMediumCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 26:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_RecieveRandomFleet>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 27:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 28:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 29:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // ClearWarpsHistory's reader matches array elements by position, so a payload with
                // extra elements still yields a command here, and an empty one yields LastFlightId
                // 0.
                case 30:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.ClearWarpsHistory>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 31:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.GetQuestRewardCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 32:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantBuildingCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 33:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantFleetCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 34:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantResearchCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 35:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommand>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 36:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.InstantUnitsRepairCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 37:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.MoveAllUnitsToMaintenanceCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 38:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.MoveUnitsToMaintenenceCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 39:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RecallAllUnitsFromBunkerCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 40:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RemoveBuildingsUpgradedVisualEventCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 41:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RemoveNameEnteredVisualEventCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 42:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RemoveVisualEventCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 43:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.RemoveVisualEventsCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 44:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.SendFleetFlightCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 45:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.SendPlainFlightCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 46:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.SpeedUpCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 47:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.StartBuildingProcessCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 48:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.StartResearchCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 49:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.StartUnitProductionCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 50:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.StartUnitsRepairingCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 51:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.TutorialFakePirateAttackQuestFinishCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 52:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.UpdateBunkerCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // Types from the SharedLogic.Commands namespace begin at this tag, in the same
                // order as the constructor's table.
                case 53:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.BuyBookmarkSlotCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 54:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.BuyFleetPresetSlotCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 55:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.ChangeBookmarkSlotCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 56:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 57:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.ChangePushSettings>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 58:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 59:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.FinishTutorialCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 60:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.MarkMergeNewsAsSeenCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                case 61:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.ReceiveRateUsRewardCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // Tag 62 must name BuyItemCmd here as it does in the constructor. Otherwise a
                // value written as one type would be read as another.
                case 62:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.Commands.BuyItemCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // Last tag in use. A new command needs a case here as well as entries in
                // keyToJumpMap and typeToKeyAndJumpMap.
                case 63:
                    result = (global::SA.Shared.Logic.Commands.Common.ICommand)formatterResolver.GetFormatterWithVerify<global::SA.Shared.Logic.SharedLogic.Commands.MarkFaceBookGroupAsVisitedCmd>().Deserialize(bytes, offset, formatterResolver, out readSize);
                    offset += readSize;
                    break;
                // An unknown tag skips the whole payload item with ReadNextBlock, so readSize
                // still covers the full union and a caller can continue past it. The returned
                // command is null.
                default:
                    offset += global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                    break;
            }

            // Replaces the payload's size left by the inner call with the total consumed since
            // startOffset.
            readSize = offset - startOffset;
            return result;
        }
    }
}
