#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414
#pragma warning disable 168
namespace MessagePack.Resolvers
{
    using System;
    using System.Collections.Generic;
    using MessagePack;

    /// <summary>
    /// Maps each type the serializer may meet on the wire to a formatter instance. The map is built
    /// in two steps. The static dictionary turns a Type into a small integer key. The switch in
    /// GetFormatter turns that key into a new formatter object. The two halves are kept in step
    /// only by hand. Every value added to the dictionary needs a case with the same number, or that
    /// type resolves to null.
    /// </summary>
    internal static class GeneratedResolverGetFormatterHelper
    {
        /// <summary>
        /// Keyed on the exact Type object, so lookups need an exact match. List&lt;T&gt; and
        /// IList&lt;T&gt; of the same element type are separate keys (for example 3 and 2 for
        /// UnitInfo). A field declared as IList&lt;T&gt; does not find the List&lt;T&gt; entry, and
        /// the reverse is also true. Arrays, Nullable&lt;T&gt; wrappers and the element types each
        /// need their own entry for the same reason.
        /// </summary>
        static readonly System.Collections.Generic.Dictionary<Type, int> lookup;

        /// <summary>
        /// The static constructor runs once, before the first use of the class, and fills the
        /// table. After that the dictionary is only read. This is why it can be a readonly field
        /// with no locking, as long as nothing adds to it later.
        /// </summary>
        static GeneratedResolverGetFormatterHelper()
        {
            // The initial capacity of 587 equals the number of entries, keys 0 to 586. The
            // dictionary is therefore sized once and never grows while the table is filled. If
            // entries are added, this number should rise with them; a lower value only costs a
            // resize, not correctness.
            lookup = new System.Collections.Generic.Dictionary<Type, int>(587)
            {
                { typeof(System.Collections.Generic.List<SA.Common.Versioning.SocialNetworkData>), 0 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo[]), 1 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.UserLogic.UnitInfo>), 2 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.UserLogic.UnitInfo>), 3 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo>), 4 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo>), 5 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep>), 6 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo>), 7 },
                { typeof(System.Nullable<SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>), 8 },
                { typeof(System.Collections.Generic.IList<long>), 9 },
                { typeof(SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest[]), 10 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.Reports.EntityInfo>), 11 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo[]), 12 },
                { typeof(SA.Shared.Logic.Storable.Planet.ItemInfo[]), 13 },
                { typeof(SA.Shared.Logic.Parameters.EventReward[]), 14 },
                { typeof(SA.Shared.Logic.Parameters.EventMilestone[]), 15 },
                { typeof(SA.Shared.Logic.Storable.Planet.FleetInfo[]), 16 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.Planet.BuildingInfo>), 17 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo>), 18 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.Planet.UnitRepairInfo>), 19 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.Planet.UnitProductionSlotInfo>), 20 },
                { typeof(System.Nullable<SA.Shared.Logic.Storable.Corporations.CorporationFlag>), 21 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.UserLogic.TechnologyInfo>), 22 },
                { typeof(System.Nullable<SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction>), 23 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo[]), 24 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>), 25 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.BuffPublicInfo>), 26 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo>), 27 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.UserLogic.FlightInfoBase>), 28 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo[]), 29 },
                { typeof(System.Collections.Generic.IDictionary<byte, uint>), 30 },
                { typeof(System.Collections.Generic.List<int>), 31 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo>), 32 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.Planet.ItemInfo>), 33 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.Planet.BuffInfo>), 34 },
                { typeof(System.Collections.Generic.IDictionary<string, int>), 35 },
                { typeof(System.Collections.Generic.IList<int>), 36 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.Planet.CustomRewardInfo>), 37 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.UserLogic.WarpSlotInfo>), 38 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.UserLogic.WarpSlotHistoryEventInfo>), 39 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Storable.UserLogic.BaseVisualEventInfo>), 40 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserPromoInfo[]), 41 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.TierGivenDateInfo[]), 42 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.GivenPromoInfo[]), 43 },
                { typeof(System.Collections.Generic.IDictionary<SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope, string>), 44 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo>), 45 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Modules.UserLogic.Quests.CompletedQuest>), 46 },
                { typeof(SA.Shared.Logic.Transferable.Params.ParamsTransferInfo[]), 47 },
                { typeof(System.Collections.Generic.IList<SA.Common.Versioning.SocialNetworkData>), 48 },
                { typeof(System.Collections.Generic.IDictionary<int, int>), 49 },
                { typeof(SA.Shared.Logic.Parameters.EventLeagueMilestones[]), 50 },
                { typeof(SA.Shared.Logic.Parameters.EventLeagueRewards[]), 51 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff[]), 52 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic[]), 53 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo[]), 54 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo[]), 55 },
                { typeof(byte[][]), 56 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.IntKvp[]), 57 },
                { typeof(System.Nullable<SA.Shared.Logic.Transferable.MapLogic.SharedVec2>), 58 },
                { typeof(SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId[]), 59 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Transferable.RankingEntity>), 60 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo>), 61 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic>), 62 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo[]), 63 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.GalaxyEntityLoadInfo[]), 64 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo>), 65 },
                { typeof(SA.Shared.Logic.Transferable.FlightPublicInfo[]), 66 },
                { typeof(SA.Messenger.Models.Contact[]), 67 },
                { typeof(System.Collections.Generic.IList<SA.Messenger.Models.Group>), 68 },
                { typeof(System.Collections.Generic.IList<SA.Messenger.Models.ContactGroup>), 69 },
                { typeof(System.Collections.Generic.IList<SA.Messenger.Models.Contact>), 70 },
                { typeof(System.Collections.Generic.IDictionary<long, bool>), 71 },
                { typeof(SA.Messenger.Models.Message[]), 72 },
                { typeof(SA.Messenger.Models.Group[]), 73 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo>), 74 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo>), 75 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Modules.World.Corporations.FullCorporationApplicationRequest>), 76 },
                { typeof(SA.Shared.Logic.Transferable.ShortUserInfo[]), 77 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Transferable.LeagueUser>), 78 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.Transferable.Corporations.LeagueCorporation>), 79 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.SharedLogic.Transferable.PersonalDailyEventTransferable>), 80 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.SharedLogic.Transferable.DailyEventTransferable>), 81 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.SharedLogic.Transferable.DailyEventCorporation>), 82 },
                { typeof(System.Collections.Generic.IList<SA.Shared.Logic.SharedLogic.Transferable.DailyEventUser>), 83 },
                { typeof(SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfo[]), 84 },
                { typeof(SA.Shared.Logic.Storable.Reports.Report[]), 85 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestContainer>), 86 },
                { typeof(System.Collections.Generic.IList<Guid>), 87 },
                { typeof(System.Collections.Generic.List<SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo>), 88 },
                { typeof(SA.Common.Versioning.AuthenticationType), 89 },
                { typeof(SA.Common.Versioning.ClientPlatform), 90 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.ApplicableEntityType), 91 },
                { typeof(SA.Shared.Logic.Parameters.GameParameters.EntityParams.EntityType), 92 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.PushTypes), 93 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.BoostableEntityType), 94 },
                { typeof(SA.Shared.Logic.Commands.Results.ResultCode), 95 },
                { typeof(SA.Shared.Logic.Commands.Results.ErrorCode), 96 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionType), 97 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargeting), 98 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.TutorialType), 99 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.QuestActionType), 100 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataType), 101 },
                { typeof(SA.Shared.Logic.Parameters.GameParameters.Regions), 102 },
                { typeof(SA.Shared.Logic.Storable.Corporations.CorporationPermissions), 103 },
                { typeof(SA.Shared.Logic.Storable.Corporations.CorporationRank), 104 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusType), 105 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.Resources.Type), 106 },
                { typeof(SA.Shared.Logic.Parameters.GameParameters.BoostTypes), 107 },
                { typeof(SA.Shared.Logic.Parameters.GameParameters.SpeedUpParams.Sufs), 108 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestRewardType), 109 },
                { typeof(SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReason), 110 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.ResultType), 111 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.OpponentType), 112 },
                { typeof(SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction), 113 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleCode), 114 },
                { typeof(SA.Shared.Logic.Modules.World.GalaxyLogic.NpcType), 115 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResult), 116 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.ClientEnv), 117 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.ClientBundleId), 118 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotType), 119 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotState), 120 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotHistoryEventType), 121 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope), 122 },
                { typeof(SA.Shared.Logic.Parameters.GameParameters.ItemParams.ItemType), 123 },
                { typeof(SA.Shared.Logic.Storable.Planet.PlanetShieldType), 124 },
                { typeof(SA.Messenger.Models.SortEnum), 125 },
                { typeof(SA.Shared.Logic.Commands.Results.NicknameChangeResult), 126 },
                { typeof(SA.Shared.Logic.Transferable.SystemActionType), 127 },
                { typeof(SA.Shared.Logic.Commands.Common.ICommand), 128 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParams), 129 },
                { typeof(SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo), 130 },
                { typeof(SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo), 131 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep), 132 },
                { typeof(SA.Shared.Logic.Storable.Planet.ItemInfo), 133 },
                { typeof(SA.Shared.Logic.Storable.Corporations.BasicCorporationMemberInfo), 134 },
                { typeof(SA.Shared.Logic.Storable.Planet.BuffInfo), 135 },
                { typeof(SA.Shared.Logic.Storable.Planet.CustomRewardInfo), 136 },
                { typeof(SA.Shared.Logic.Storable.Reports.Participants.ParticipantInfo), 137 },
                { typeof(SA.Shared.Logic.Storable.Reports.Report), 138 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.BaseVisualEventInfo), 139 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FlightTargetInfo), 140 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo), 141 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FlightInfo), 142 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FlightInfoBase), 143 },
                { typeof(SA.Shared.Logic.Transferable.RankingEntity), 144 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.DynamicInfo), 145 },
                { typeof(SA.Shared.Logic.Transferable.Notices.Abstract.Notice), 146 },
                { typeof(SA.Common.Versioning.ClientSharedLogicUserData), 147 },
                { typeof(SA.Common.Versioning.SocialNetworkData), 148 },
                { typeof(SA.Common.Versioning.ClientToBackendData), 149 },
                { typeof(SA.Common.Versioning.ServerAddress), 150 },
                { typeof(SA.Common.Versioning.ServerStatus), 151 },
                { typeof(SA.Common.Versioning.RegistrationResponseData), 152 },
                { typeof(SA.Shared.Logic.Commands.ActivateUnitCmd), 153 },
                { typeof(SA.Shared.Logic.Commands.ApplyEntityCompletion), 154 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Items.ItemTarget), 155 },
                { typeof(SA.Shared.Logic.Commands.ApplyItemCmd), 156 },
                { typeof(SA.Shared.Logic.Commands.ApplyRewardItemCmd), 157 },
                { typeof(SA.Shared.Logic.Commands.ApplyShieldCmd), 158 },
                { typeof(SA.Shared.Logic.Commands.BuyAndApplyItemCmd), 159 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.BuyBookmarkSlotCmd), 160 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.BuyFleetPresetSlotCmd), 161 },
                { typeof(SA.Shared.Logic.Commands.BuyItemCmd), 162 },
                { typeof(SA.Shared.Logic.Commands.CancelBuildingProcessCmd), 163 },
                { typeof(SA.Shared.Logic.Commands.CancelFlightCmd), 164 },
                { typeof(SA.Shared.Logic.Commands.CancelResearchCmd), 165 },
                { typeof(SA.Shared.Logic.Commands.CancelUnitProductionCmd), 166 },
                { typeof(SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId), 167 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo), 168 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.ChangeBookmarkSlotCmd), 169 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo), 170 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmd), 171 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.ChangePushSettings), 172 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmd), 173 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.Resources), 174 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmd), 175 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItem), 176 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmd), 177 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmd), 178 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UnitInfo), 179 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToWarpCmd), 180 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReport), 181 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_CollectAllRewards), 182 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleet), 183 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_IncreaseFleetSpeed), 184 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_InstantReturnFleets), 185 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_PlanetHighCmd), 186 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow3DaysCmd), 187 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmd), 188 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow7DaysCmd), 189 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow10DaysCmd), 190 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_PlanetMediumCmd), 191 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_RecieveRandomFleet), 192 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmd), 193 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmd), 194 },
                { typeof(SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatus), 195 },
                { typeof(SA.Shared.Logic.Commands.ClearWarpsHistory), 196 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.FinishTutorialCmd), 197 },
                { typeof(SA.Shared.Logic.Commands.GetQuestRewardCmd), 198 },
                { typeof(SA.Shared.Logic.Commands.InstantBuildingCmd), 199 },
                { typeof(SA.Shared.Logic.Commands.InstantFleetCmd), 200 },
                { typeof(SA.Shared.Logic.Commands.InstantResearchCmd), 201 },
                { typeof(SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommand), 202 },
                { typeof(SA.Shared.Logic.Commands.InstantUnitsRepairCmd), 203 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.MarkMergeNewsAsSeenCmd), 204 },
                { typeof(SA.Shared.Logic.Commands.MoveAllUnitsToMaintenanceCmd), 205 },
                { typeof(SA.Shared.Logic.Commands.MoveUnitsToMaintenenceCmd), 206 },
                { typeof(SA.Shared.Logic.Commands.RecallAllUnitsFromBunkerCmd), 207 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.ReceiveRateUsRewardCmd), 208 },
                { typeof(SA.Shared.Logic.Commands.RemoveVisualEventCmd), 209 },
                { typeof(SA.Shared.Logic.Commands.RemoveNameEnteredVisualEventCmd), 210 },
                { typeof(SA.Shared.Logic.Commands.RemoveBuildingsUpgradedVisualEventCmd), 211 },
                { typeof(SA.Shared.Logic.Commands.RemoveVisualEventsCmd), 212 },
                { typeof(SA.Shared.Logic.Commands.Results.ErrorContainer), 213 },
                { typeof(SA.Shared.Logic.Commands.Results.VoidResult), 214 },
                { typeof(SA.Shared.Logic.Commands.SendFleetFlightCmd), 215 },
                { typeof(SA.Shared.Logic.Commands.SendPlainFlightCmd), 216 },
                { typeof(SA.Shared.Logic.Commands.SpeedUpCmd), 217 },
                { typeof(SA.Shared.Logic.Commands.StartBuildingProcessCmd), 218 },
                { typeof(SA.Shared.Logic.Commands.StartResearchCmd), 219 },
                { typeof(SA.Shared.Logic.Commands.StartUnitProductionCmd), 220 },
                { typeof(SA.Shared.Logic.Commands.StartUnitsRepairingCmd), 221 },
                { typeof(SA.Shared.Logic.Commands.TutorialFakePirateAttackQuestFinishCmd), 222 },
                { typeof(SA.Shared.Logic.Commands.UpdateBunkerCmd), 223 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff), 224 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.PushSettings), 225 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParams), 226 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParams), 227 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParams), 228 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParams), 229 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParams), 230 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.CompletedQuest), 231 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.QuestConfigInfo), 232 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.QuestIdInfo), 233 },
                { typeof(SA.Shared.Logic.Storable.Quests.UserQuestProgressInfo), 234 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo), 235 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestContainer), 236 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialBookmark), 237 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialSequence), 238 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStep), 239 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStep), 240 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStep), 241 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStep), 242 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStep), 243 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStep), 244 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetMaxMilitaryTutorialStep), 245 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStep), 246 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStep), 247 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStep), 248 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStep), 249 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStep), 250 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStep), 251 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStep), 252 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStep), 253 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStep), 254 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStep), 255 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStep), 256 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStep), 257 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartResearchingTutorialStep), 258 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TapOnBuildingTutorialStep), 259 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStep), 260 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStep), 261 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStep), 262 },
                { typeof(SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStep), 263 },
                { typeof(SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest), 264 },
                { typeof(SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationResult), 265 },
                { typeof(SA.Shared.Logic.Storable.Corporations.SharedColor), 266 },
                { typeof(SA.Shared.Logic.Storable.Corporations.SharedCorporationSprite), 267 },
                { typeof(SA.Shared.Logic.Storable.Corporations.CorporationFlag), 268 },
                { typeof(SA.Shared.Logic.Modules.World.Corporations.CorporationCreationModel), 269 },
                { typeof(SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo), 270 },
                { typeof(SA.Shared.Logic.Storable.Corporations.CorporationNewsInfo), 271 },
                { typeof(SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfo), 272 },
                { typeof(SA.Shared.Logic.Storable.Corporations.MemberCorporationInfo), 273 },
                { typeof(SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo), 274 },
                { typeof(SA.Shared.Logic.Storable.Corporations.UserCorporationMemberInfo), 275 },
                { typeof(SA.Shared.Logic.Storable.Reports.EntityInfo), 276 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo), 277 },
                { typeof(SA.Shared.Logic.Modules.World.Corporations.CorporationData), 278 },
                { typeof(SA.Shared.Logic.Modules.World.Corporations.CorporationEditModel), 279 },
                { typeof(SA.Shared.Logic.Modules.World.Corporations.FullCorporationApplicationRequest), 280 },
                { typeof(SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfo), 281 },
                { typeof(SA.Shared.Logic.Parameters.EventReward), 282 },
                { typeof(SA.Shared.Logic.Parameters.EventLeagueRewards), 283 },
                { typeof(SA.Shared.Logic.Parameters.EventMilestone), 284 },
                { typeof(SA.Shared.Logic.Parameters.EventLeagueMilestones), 285 },
                { typeof(SA.Shared.Logic.Storable.Corporations.BasicCorporationInfo), 286 },
                { typeof(SA.Shared.Logic.Storable.Corporations.CorporationInfo), 287 },
                { typeof(SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo), 288 },
                { typeof(SA.Shared.Logic.Storable.Planet.FleetInfo), 289 },
                { typeof(SA.Shared.Logic.Storable.Planet.AnsibleRingInfo), 290 },
                { typeof(SA.Shared.Logic.Storable.Planet.AutoCountResourcePackInfo), 291 },
                { typeof(SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfo), 292 },
                { typeof(SA.Shared.Logic.Storable.Planet.AutoShipPackInfo), 293 },
                { typeof(SA.Shared.Logic.Storable.BuffPublicInfo), 294 },
                { typeof(SA.Shared.Logic.Storable.Planet.BuildingInfo), 295 },
                { typeof(SA.Shared.Logic.Storable.Planet.BunkerBuildingInfo), 296 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfo), 297 },
                { typeof(SA.Shared.Logic.Storable.Planet.CustomBuffInfo), 298 },
                { typeof(SA.Shared.Logic.Storable.Planet.CustomChestItemInfo), 299 },
                { typeof(SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfo), 300 },
                { typeof(SA.Shared.Logic.Storable.Planet.CustomPremiumPackInfo), 301 },
                { typeof(SA.Shared.Logic.Storable.Planet.CustomResourcePackIteminfo), 302 },
                { typeof(SA.Shared.Logic.Storable.Planet.CustomResourceTierPackInfo), 303 },
                { typeof(SA.Shared.Logic.Storable.Planet.NormalCustomRewardInfo), 304 },
                { typeof(SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfo), 305 },
                { typeof(SA.Shared.Logic.Storable.Planet.MilestoneCustomRewardInfo), 306 },
                { typeof(SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfo), 307 },
                { typeof(SA.Shared.Logic.Storable.Planet.NormalBuffInfo), 308 },
                { typeof(SA.Shared.Logic.Storable.Planet.NormalItemInfo), 309 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.ConstructionInfo), 310 },
                { typeof(SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo), 311 },
                { typeof(SA.Shared.Logic.Storable.Planet.PlanetBuildingsInfo), 312 },
                { typeof(SA.Shared.Logic.Storable.Planet.PlanetStateInfo), 313 },
                { typeof(SA.Shared.Logic.Storable.Planet.UnitRepairInfo), 314 },
                { typeof(SA.Shared.Logic.Storable.Planet.TWCBuildingInfo), 315 },
                { typeof(SA.Shared.Logic.Storable.Planet.UnitProductionInfo), 316 },
                { typeof(SA.Shared.Logic.Storable.Planet.UnitProductionSlotInfo), 317 },
                { typeof(SA.Shared.Logic.Storable.Planet.UnitProductionBuildingsInfo), 318 },
                { typeof(SA.Shared.Logic.Storable.Planet.UserPlanetInfo), 319 },
                { typeof(SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomResourcePackUserQuestReward), 320 },
                { typeof(SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomShipPackUserQuestReward), 321 },
                { typeof(SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.ItemUserQuestReward), 322 },
                { typeof(SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.PremiumUserQuestReward), 323 },
                { typeof(SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReport), 324 },
                { typeof(SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReport), 325 },
                { typeof(SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReport), 326 },
                { typeof(SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReport), 327 },
                { typeof(SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReport), 328 },
                { typeof(SA.Shared.Logic.Storable.Reports.DailyEventFinishedReport), 329 },
                { typeof(SA.Shared.Logic.Storable.Reports.MilestoneReachedReport), 330 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.TechnologyInfo), 331 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.Opponent), 332 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport.BattleResources), 333 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport), 334 },
                { typeof(SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfo), 335 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReport), 336 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReport), 337 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReport), 338 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReport), 339 },
                { typeof(SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReport), 340 },
                { typeof(SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReport), 341 },
                { typeof(SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReport), 342 },
                { typeof(SA.Shared.Logic.Storable.Reports.Participants.NpcParticipantInfo), 343 },
                { typeof(SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfo), 344 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.BookmarksInfo), 345 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FleetFlightInfo), 346 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.PlainFlightInfo), 347 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FlightNpcTargetInfo), 348 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FlightPlayerTargetInfo), 349 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FlightEmptyBehaviorInfo), 350 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FlightTimelineBehaviorInfo), 351 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfo), 352 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.InstallationData), 353 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.ResearchInfo), 354 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.GlobalTimelineProcessInfo), 355 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo), 356 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserCorporationModuleInfo), 357 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserFlightsModuleInfo), 358 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserGameStatsModuleInfo), 359 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserSystemModuleInfo), 360 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserMessengerModuleInfo), 361 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserStatsModuleInfo), 362 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserPremiumModuleInfo), 363 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserPlanetsModuleInfo), 364 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserTutorialModuleInfo), 365 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo), 366 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserTechnologiesModuleInfo), 367 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserInventoryModuleInfo), 368 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.WarpSlotContentsInfo), 369 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.WarpSlotInfo), 370 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.WarpSlotHistoryEventInfo), 371 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserTwcInfo), 372 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserVisualEventsModuleInfo), 373 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserPromoInfo), 374 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.TierGivenDateInfo), 375 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.GivenPromoInfo), 376 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserPromoModuleInfo), 377 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserInfo), 378 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo), 379 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.UserQuestsModuleInfo), 380 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.BuildingUpgradedVisualEventInfo), 381 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.ItemAcquiredVisualEventInfo), 382 },
                { typeof(SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.NicknameChangeVisualEventInfo), 383 },
                { typeof(SA.Shared.Logic.Transferable.Params.ParamsTransferInfo), 384 },
                { typeof(SA.Shared.Logic.Transferable.ConnectionData), 385 },
                { typeof(SA.Shared.Logic.Transferable.Corporations.CorporationCreationInfo), 386 },
                { typeof(SA.Shared.Logic.Transferable.Corporations.CorporationStatsInfo), 387 },
                { typeof(SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo), 388 },
                { typeof(SA.Shared.Logic.Transferable.Corporations.PublicCorporationInfo), 389 },
                { typeof(SA.Shared.Logic.Transferable.Corporations.LeagueCorporation), 390 },
                { typeof(SA.Shared.Logic.Transferable.Corporations.OwnCorporationExtendedInfo), 391 },
                { typeof(SA.Shared.Logic.Transferable.Corporations.PageInfo), 392 },
                { typeof(SA.Shared.Logic.SharedLogic.Transferable.DailyEventCorporation), 393 },
                { typeof(SA.Shared.Logic.SharedLogic.Transferable.DailyEventTransferable), 394 },
                { typeof(SA.Shared.Logic.SharedLogic.Transferable.PersonalDailyEventTransferable), 395 },
                { typeof(SA.Shared.Logic.SharedLogic.Transferable.DailyEventUser), 396 },
                { typeof(SA.Shared.Logic.Transferable.FlightPublicInfo), 397 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.GalaxyEntityLoadInfo), 398 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.IntKvp), 399 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic), 400 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo), 401 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo), 402 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsInfo), 403 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsCmdInfo), 404 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.RadarInfo), 405 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.ZoomCmdInfo), 406 },
                { typeof(SA.Shared.Logic.Transferable.GalaxyLogic.ZoomInfo), 407 },
                { typeof(SA.Shared.Logic.Transferable.LeagueUser), 408 },
                { typeof(SA.Shared.Logic.Transferable.MapLogic.SharedVec2), 409 },
                { typeof(SA.Shared.Logic.Transferable.MapLogic.PlanetInfoStatic), 410 },
                { typeof(SA.Shared.Logic.Transferable.MapLogic.SolarInfo), 411 },
                { typeof(SA.Shared.Logic.Transferable.MapLogic.StaticMapInfo), 412 },
                { typeof(SA.Shared.Logic.Transferable.MapLogic.StaticMapSettings), 413 },
                { typeof(SA.Shared.Logic.Transferable.MapLogic.StaticMapStatus), 414 },
                { typeof(SA.Shared.Logic.Transferable.Notices.ApplyNicknameTokenNotice), 415 },
                { typeof(SA.Shared.Logic.Transferable.Notices.BaseTeleportedNotice), 416 },
                { typeof(SA.Shared.Logic.Transferable.Notices.ChangeNicknameNotice), 417 },
                { typeof(SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNotice), 418 },
                { typeof(SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNotice), 419 },
                { typeof(SA.Shared.Logic.Transferable.Notices.Corporations.CorporationNewsAddedNotice), 420 },
                { typeof(SA.Shared.Logic.Transferable.Notices.Corporations.CorporationRequestCanceledNotice), 421 },
                { typeof(SA.Shared.Logic.Transferable.Notices.Corporations.CorporationSalaryReceivedNotice), 422 },
                { typeof(SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNotice), 423 },
                { typeof(SA.Shared.Logic.Transferable.Notices.Corporations.MemberJoinedTheCorporationNotice), 424 },
                { typeof(SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNotice), 425 },
                { typeof(SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNotice), 426 },
                { typeof(SA.Shared.Logic.Transferable.Notices.DailyEventStartedNotice), 427 },
                { typeof(SA.Shared.Logic.Transferable.Notices.ForeignTeleportNotice), 428 },
                { typeof(SA.Shared.Logic.Transferable.Notices.NpcDestroyedNotice), 429 },
                { typeof(SA.Shared.Logic.Transferable.Notices.PlanetDestroyedNotice), 430 },
                { typeof(SA.Shared.Logic.Transferable.Notices.PromoBoughtNotice), 431 },
                { typeof(SA.Shared.Logic.Transferable.Notices.PromosUpdatedNotice), 432 },
                { typeof(SA.Shared.Logic.Transferable.Notices.TriggerableRewardReceivedNotice), 433 },
                { typeof(SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfo), 434 },
                { typeof(SA.Shared.Logic.Transferable.Quests.BuildingDependencyInfo), 435 },
                { typeof(SA.Shared.Logic.Transferable.Quests.QuestCompleteDependencyInfo), 436 },
                { typeof(SA.Shared.Logic.Transferable.Quests.QuestRewardedDependencyInfo), 437 },
                { typeof(SA.Shared.Logic.Transferable.Quests.QuestStartedDependencyInfo), 438 },
                { typeof(SA.Shared.Logic.Transferable.Quests.SequenceCompleteDependencyInfo), 439 },
                { typeof(SA.Shared.Logic.Transferable.Quests.TechnologyDependencyInfo), 440 },
                { typeof(SA.Shared.Logic.Transferable.ShortUserInfo), 441 },
                { typeof(SA.Shared.Logic.Transferable.StartSessionData), 442 },
                { typeof(SA.Shared.Logic.Transferable.VerificationResult), 443 },
                { typeof(SA.Messenger.Models.BasicContact), 444 },
                { typeof(SA.Messenger.Models.Contact), 445 },
                { typeof(SA.Messenger.Models.Group), 446 },
                { typeof(SA.Messenger.Models.ContactGroup), 447 },
                { typeof(SA.Messenger.Models.ContactDetails), 448 },
                { typeof(SA.Messenger.Models.ContactDetailsWithStatus), 449 },
                { typeof(SA.Messenger.Models.Message), 450 },
                { typeof(SA.Messenger.Models.MessagePostConfirmation), 451 },
                { typeof(SA.Messenger.Models.CorrespondencePack), 452 },
                { typeof(SA.Messenger.Models.FindOptions), 453 },
                { typeof(SA.Messenger.Models.FindMessagesOptions), 454 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnNicknameChanged), 455 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnBanned), 456 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnColorChanged), 457 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.ReceivePersonalMessage), 458 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.ReceiveGroupMessage), 459 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoined), 460 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeaved), 461 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupJoinedByContact), 462 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnGroupLeavedByContact), 463 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAdded), 464 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendRemoved), 465 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendAttached), 466 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnFriendDettached), 467 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTagChanged), 468 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnCorpTierChanged), 469 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnLeagueChanged), 470 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.OnAvatarUrlChanged), 471 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.Attach), 472 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.AttachResponse), 473 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.Detach), 474 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.PostToGroup), 475 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.PostToContact), 476 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.PostToContactResponse), 477 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.ChangeNickname), 478 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.ChangeColor), 479 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.AddFriend), 480 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.AddFriendResponse), 481 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.RemoveFriend), 482 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.RemoveFriendResponse), 483 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindContact), 484 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindContactResponse), 485 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindContactMask), 486 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindContactMaskResponse), 487 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindContactFiltered), 488 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindContactFilteredResponse), 489 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.CreateGroup), 490 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.CreateGroupResponse), 491 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.LeaveGroup), 492 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.LeaveGroupResponse), 493 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.InviteToGroup), 494 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.InviteToGroupResponse), 495 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindGroup), 496 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupResponse), 497 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFiltered), 498 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.FindGroupFilteredResponse), 499 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondence), 500 },
                { typeof(SA.Shared.Protocol.ClientToFrontendProtocol.GetCorrespondenceResponse), 501 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationName), 502 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ValidateCorporationTag), 503 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporations), 504 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.FindRecommendedCorporationsResponse), 505 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.FindCorporations), 506 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.FindCorporationsResponse), 507 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporations), 508 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetTopCorporationsResponse), 509 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetCorporationInfo), 510 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporation), 511 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ApplyToCorporationResponse), 512 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.CancelRequest), 513 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.CreateCorporation), 514 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetCorporationMembersResponse), 515 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetCorporationMember), 516 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.MarkNewsAsSeen), 517 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetApplicationRequestsResponse), 518 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ReplyToCorporationRequest), 519 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.EditCorporation), 520 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.KickFromCorporation), 521 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.SetRank), 522 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.AddNews), 523 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.IncreaseEfficiencyTier), 524 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.DecreaseEfficiencyTier), 525 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ClientConnectAndVerify), 526 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ClientReconnect), 527 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ClientUserReady), 528 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ClientParamsReady), 529 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ExecuteCommand), 530 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.SetAvatarUrl), 531 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.LoadDataForQuads), 532 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetUsers), 533 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetUsersResponse), 534 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetZoom), 535 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ListenToQuadChanges), 536 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.AddMessengerFriend), 537 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ApplyNicknameToken), 538 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ApplyNicknameTokenResponse), 539 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ValidateNameResponse), 540 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ValidateName), 541 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.LoadSolars), 542 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetPlanetInfoCommand), 543 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.RequestUserNameChange), 544 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.RequestUserNameChangeResponse), 545 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.RequestSystemAction), 546 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ConfirmTimelineProcessStarted), 547 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ConfirmTimelineProcessCompleted), 548 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.BuyPromo), 549 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.BanUser), 550 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.ConfirmQuestCompleted), 551 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.CheckNpcFree), 552 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetPlanetIdByContactId), 553 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUsers), 554 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUsersResponse), 555 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetLeagueCorporations), 556 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetLeagueCorporationsResponse), 557 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetLeagueUser), 558 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetLeagueCorporation), 559 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetCurrentEventsResponse), 560 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetNextEventsResponse), 561 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetCorporateEventTop), 562 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetCorporateEventTopResponse), 563 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetPersonalEventTop), 564 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetPersonalEventTopResponse), 565 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetNextEvents), 566 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetCorporationPersonalEventTop), 567 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.GetCorporationPersonalEventTopResponse), 568 },
                { typeof(SA.Shared.Protocol.ClientToGameProtocol.TeleportBase), 569 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SoftStop), 570 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.ParamsDownload), 571 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.ConfirmTimelineProcessCreation), 572 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.CompleteTimelineProcessCommand), 573 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendNotice), 574 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.OfflineReportsCommand), 575 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendContactId), 576 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendQuestsCommand), 577 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendQuestCompleted), 578 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SetTutorialCommand), 579 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendNpcRemoved), 580 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendNpcAdded), 581 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendForeignFlights), 582 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendForeignFlight), 583 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendCorporationFlight), 584 },
                { typeof(SA.Shared.Protocol.GameToClientProtocol.SendCorporationForeignFlight), 585 },
                { typeof(SA.Shared.Logic.SharedLogic.Commands.MarkFaceBookGroupAsVisitedCmd), 586 }
            };
        }

        /// <summary>
        /// Returns a formatter for t, or null when t is not in the table. A null result tells the
        /// calling resolver that this helper does not handle the type, so the search can go on
        /// elsewhere. Each call builds a new formatter object; nothing here keeps or reuses the
        /// instance.
        /// </summary>
        internal static object GetFormatter(Type t)
        {
            // Filled by TryGetValue below. It is only read after a successful lookup, so its
            // default of 0 never selects case 0 by accident.
            int key;
            // An unknown type stops here with null before the switch runs. This keeps types this
            // helper does not handle from reaching the default branch.
            if (!lookup.TryGetValue(t, out key)) return null;

            // The case numbers must match the dictionary values exactly. For example,
            // typeof(List<SocialNetworkData>) maps to 0, and case 0 builds a
            // ListFormatter<SocialNetworkData>. A gap or a shifted number would hand a type the
            // formatter of a different type.
            switch (key)
            {
                // Keys 0 to 88 are generic collection and Nullable wrappers. They use the
                // library's built-in formatters, which look up the element type's formatter
                // separately when they run.
                case 0: return new MessagePack.Formatters.ListFormatter<SA.Common.Versioning.SocialNetworkData>();
                // An array field needs its own key, apart from any list of the same element type.
                // Traced: GetFormatter(typeof(UnitPresetInfo[])) finds 1 and returns
                // ArrayFormatter<UnitPresetInfo>, whose elements resolve to key 170. No
                // List<UnitPresetInfo> or IList<UnitPresetInfo> appears in the table, so those
                // shapes get null here.
                case 1: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.UserLogic.UnitPresetInfo>();
                // InterfaceListFormatter is used where the declared type is IList<T>. The concrete
                // List<T> case (3) uses ListFormatter, matching how the dictionary keeps the two
                // types apart.
                case 2: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.UserLogic.UnitInfo>();
                // The concrete List<UnitInfo> shape, paired with IList<UnitInfo> at key 2. Both
                // send each element to UnitInfo's own formatter at key 179. UnitInfo[] has no
                // entry, so GetFormatter(typeof(UnitInfo[])) fails the TryGetValue check and
                // returns null before the switch runs.
                case 3: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.UserLogic.UnitInfo>();
                // The element type is declared as UserQuestRewardInfo, so each element is looked
                // up as key 130, not as one of the reward classes at keys 320 to 323. Whether an
                // element's more specific kind survives the round trip depends on the formatter at
                // key 130, not on this list formatter.
                case 4: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.Quests.UserQuestRewardInfo>();
                // Elements are declared with QuestDependencyInfo from the Abstract namespace, so
                // each one resolves through key 131. The dependency classes at keys 435 to 440
                // have formatters of their own, but a lookup reaches them only when the exact
                // concrete type is asked for.
                case 5: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfo>();
                // Each TutorialStep element goes through the base formatter at key 132, even
                // though the step classes at keys 239 to 263 have separate formatters. Only a
                // field declared with one of those concrete types selects them.
                case 6: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStep>();
                // Elements resolve through key 270. The enclosing CorporationNewsInfo type is a
                // separate entry at key 271, and its formatter presumably asks the resolver for
                // this list when it meets such a field.
                case 7: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfo>();
                // Nullable<PlanetId> needs its own wrapper entry. The formatter for PlanetId alone
                // (case 167) covers only the non-nullable struct.
                case 8: return new MessagePack.Formatters.NullableFormatter<SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>();
                // The element type long has no entry in this table, so GetFormatter(typeof(long))
                // returns null from this helper and the element formatter must come from elsewhere
                // in the resolver chain. List<long> has no entry either; only the IList<long>
                // shape is covered here.
                case 9: return new MessagePack.Formatters.InterfaceListFormatter<long>();
                // Elements resolve to key 264. FullCorporationApplicationRequest is a different
                // element type, with its own key 280 and its IList shape at key 76, so the two
                // request kinds never share a collection formatter.
                case 10: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequest>();
                // Each EntityInfo element is written by the formatter at key 276. This is the only
                // container shape for EntityInfo in the table.
                case 11: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.Reports.EntityInfo>();
                // Elements resolve to key 277 in the Reports.Flight namespace. Any more specific
                // flight report types are reached only where a field names them exactly.
                case 12: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfo>();
                // ItemInfo has two container entries, this array at key 13 and List<ItemInfo> at
                // key 33, with two different formatter classes. Both hand each element to key 133,
                // so an element is encoded the same way in either shape.
                case 13: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.Planet.ItemInfo>();
                // Elements resolve to EventReward at key 282. The league variant
                // EventLeagueRewards is a separate type with its array at key 51 and element at
                // key 283.
                case 14: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Parameters.EventReward>();
                // Elements resolve to EventMilestone at key 284, kept apart from
                // EventLeagueMilestones at keys 50 and 285.
                case 15: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Parameters.EventMilestone>();
                // Each FleetInfo element goes through key 289. No list shape of FleetInfo is
                // registered, so only array-typed fields resolve.
                case 16: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.Planet.FleetInfo>();
                // Elements are declared as BuildingInfo, key 295. BunkerBuildingInfo (296) and
                // TWCBuildingInfo (315) have their own formatters, but elements of this list
                // always ask for key 295.
                case 17: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.Planet.BuildingInfo>();
                // Elements resolve to ConstructionSlotInfo at key 311 in the Planet namespace.
                // ConstructionInfo at key 310 sits in UserLogic and is a different type with its
                // own formatter.
                case 18: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.Planet.ConstructionSlotInfo>();
                // Each UnitRepairInfo element is handled by key 314. Only the concrete List shape
                // is registered for this element.
                case 19: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.Planet.UnitRepairInfo>();
                // Elements resolve to key 317. The related UnitProductionInfo (316) and
                // UnitProductionBuildingsInfo (318) are separate types with no collection entries
                // here.
                case 20: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.Planet.UnitProductionSlotInfo>();
                // Nullable<T> accepts only value types, so CorporationFlag is a struct. Key 21
                // covers fields typed CorporationFlag?, while a plain CorporationFlag field
                // matches key 268 instead; a value held inside the nullable wrapper is written by
                // the formatter for key 268.
                case 21: return new MessagePack.Formatters.NullableFormatter<SA.Shared.Logic.Storable.Corporations.CorporationFlag>();
                // Elements resolve to TechnologyInfo at key 331. TechnologyDependencyInfo at key
                // 440 is an unrelated quest type despite the shared word.
                case 22: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.UserLogic.TechnologyInfo>();
                // NpcFaction is one of the enum keys (113), so this wrapper handles NpcFaction?
                // fields and passes a non-null value on to that enum formatter.
                case 23: return new MessagePack.Formatters.NullableFormatter<SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFaction>();
                // Elements resolve to key 168. BookmarksInfo at key 345 is a different type,
                // likely the holder of such slots, and has no container entry.
                case 24: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfo>();
                // Elements are declared as FlightBehaviorInfo, key 141. FlightEmptyBehaviorInfo
                // (350) and FlightTimelineBehaviorInfo (351) are reached only when named exactly,
                // not through this list.
                case 25: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfo>();
                // BuffPublicInfo at key 294 is in the Storable namespace and is distinct from
                // PublicBuff (224) and BuffInfo (135). Each has separate container entries: this
                // IList, the PublicBuff array at 52 and the BuffInfo list at 34.
                case 26: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.BuffPublicInfo>();
                // Elements resolve to HistoricalCorporationInfo at key 288, a sibling of
                // BasicCorporationInfo (286) and CorporationInfo (287) in the same namespace.
                case 27: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfo>();
                // Elements are declared with FlightInfoBase, so each resolves to key 143.
                // FlightInfo (142), FleetFlightInfo (346) and PlainFlightInfo (347) have
                // formatters too, but this list never asks for them.
                case 28: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.UserLogic.FlightInfoBase>();
                // Each element resolves to UnitPresetSlotInfo at key 356, kept apart from
                // UnitPresetInfo whose array is at key 1.
                case 29: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfo>();
                // IDictionary<byte, uint>: the key and value element formatters are resolved
                // separately. Only the interface form of the dictionary is registered here.
                case 30: return new MessagePack.Formatters.InterfaceDictionaryFormatter<byte, uint>();
                // int itself has no entry, so its formatter must come from another resolver.
                // List<int> here and IList<int> at key 36 are separate keys with different
                // formatter classes.
                case 31: return new MessagePack.Formatters.ListFormatter<int>();
                // Elements resolve to ResearchSlotInfo at key 366. ResearchInfo at key 354 is a
                // separate type with no collection entry.
                case 32: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfo>();
                // The List shape for ItemInfo, beside the array at key 13. Custom and normal item
                // classes (299 to 303, 307, 309) are not reached through it, because every element
                // is declared as ItemInfo.
                case 33: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.Planet.ItemInfo>();
                // Elements are declared as BuffInfo, key 135, so CustomBuffInfo (298) and
                // NormalBuffInfo (308) are not selected here by their own formatters.
                case 34: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.Planet.BuffInfo>();
                // Only the interface type is registered. A field typed as the concrete
                // Dictionary<string, int> matches no key, and GetFormatter returns null for it.
                case 35: return new MessagePack.Formatters.InterfaceDictionaryFormatter<string, int>();
                // The IList counterpart of key 31. Both shapes rely on the resolver chain for int,
                // since int has no entry here.
                case 36: return new MessagePack.Formatters.InterfaceListFormatter<int>();
                // Elements resolve to CustomRewardInfo at key 136. The reward variants
                // NormalCustomRewardInfo (304), EventPlaceCustomRewardInfo (305) and
                // MilestoneCustomRewardInfo (306) are not used by this list.
                case 37: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.Planet.CustomRewardInfo>();
                // Elements go to WarpSlotInfo at key 370. WarpSlotContentsInfo (369) and the enums
                // WarpSlotType (119) and WarpSlotState (120) are separate entries that its
                // formatter may ask for.
                case 38: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.UserLogic.WarpSlotInfo>();
                // Elements resolve to key 371. The event kind enum WarpSlotHistoryEventType is a
                // separate key, 121.
                case 39: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.UserLogic.WarpSlotHistoryEventInfo>();
                // Elements are declared with BaseVisualEventInfo, key 139, so the visual event
                // classes at keys 381 to 383 are not selected per element by this list.
                case 40: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Storable.UserLogic.BaseVisualEventInfo>();
                // Elements resolve to UserPromoInfo at key 374. UserPromoFullInfo is a different
                // type with its own array (63) and IList (65).
                case 41: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.UserLogic.UserPromoInfo>();
                // Elements resolve to TierGivenDateInfo at key 375; no list shape is registered
                // for it.
                case 42: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.UserLogic.TierGivenDateInfo>();
                // Elements resolve to GivenPromoInfo at key 376.
                case 43: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.UserLogic.GivenPromoInfo>();
                // The dictionary key type is the PromoIdScope enum at key 122, and the value type
                // string has no entry here. Both element formatters are resolved separately, so
                // the key enum and the string value are looked up independently.
                case 44: return new MessagePack.Formatters.InterfaceDictionaryFormatter<SA.Shared.Logic.Modules.UserLogic.PromoParam.PromoIdScope, string>();
                // Elements resolve to UserQuestInfo at key 235 in Modules.UserLogic.Quests.
                // UserQuestProgressInfo (234) is a separate type in Storable.Quests.
                case 45: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfo>();
                // Elements resolve to CompletedQuest at key 231.
                case 46: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Modules.UserLogic.Quests.CompletedQuest>();
                // Elements resolve to ParamsTransferInfo at key 384.
                // DownloadableParamsTransferInfo has its own array at key 84 and element at key
                // 434, so the two kinds never share a container entry.
                case 47: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Transferable.Params.ParamsTransferInfo>();
                // The IList counterpart of List<SocialNetworkData> at key 0. Both resolve elements
                // to key 148.
                case 48: return new MessagePack.Formatters.InterfaceListFormatter<SA.Common.Versioning.SocialNetworkData>();
                // IDictionary<int, int> only; the concrete Dictionary<int, int> has no entry. The
                // int key and value formatters come from outside this table.
                case 49: return new MessagePack.Formatters.InterfaceDictionaryFormatter<int, int>();
                // Elements resolve to EventLeagueMilestones at key 285, separate from
                // EventMilestone at 284.
                case 50: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Parameters.EventLeagueMilestones>();
                // Elements resolve to EventLeagueRewards at key 283, separate from EventReward at
                // 282.
                case 51: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Parameters.EventLeagueRewards>();
                // Elements resolve to PublicBuff at key 224 in Modules.UserLogic.Buffs.
                case 52: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuff>();
                // Elements resolve to key 400. PlanetInfoDynamic also has an IList entry at key
                // 62, which uses a different formatter class for the container.
                case 53: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic>();
                // NpcInfo has three container keys: this array (54), IList<NpcInfo> (61) and
                // List<NpcInfo> (88). All three hand elements to key 401, so a field can use any
                // of these shapes and still resolve.
                case 54: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo>();
                // Elements resolve to QuadInfo at key 402.
                case 55: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfo>();
                // byte[][] is handled as an array whose elements are byte[]. Each inner byte array
                // is written by the formatter that the resolver finds for byte[].
                case 56: return new MessagePack.Formatters.ArrayFormatter<byte[]>();
                // Elements resolve to IntKvp at key 399.
                case 57: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Transferable.GalaxyLogic.IntKvp>();
                // Nullable<T> accepts only value types, so SharedVec2 is a struct. SharedVec2?
                // fields match this key; a plain SharedVec2 matches key 409.
                case 58: return new MessagePack.Formatters.NullableFormatter<SA.Shared.Logic.Transferable.MapLogic.SharedVec2>();
                // Nullable<PlanetId> at key 8 shows PlanetId is a struct. This array and the
                // nullable wrapper both rely on key 167 for each value.
                case 59: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetId>();
                // Elements resolve to RankingEntity at key 144.
                case 60: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Transferable.RankingEntity>();
                // The IList shape of NpcInfo; see the array at key 54 and the list at key 88.
                case 61: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo>();
                // The IList shape of PlanetInfoDynamic, beside the array at key 53.
                case 62: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamic>();
                // Elements resolve to UserPromoFullInfo at key 379. The IList shape at key 65 uses
                // InterfaceListFormatter instead.
                case 63: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo>();
                // Elements resolve to GalaxyEntityLoadInfo at key 398.
                case 64: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Transferable.GalaxyLogic.GalaxyEntityLoadInfo>();
                // IList counterpart of the array at key 63.
                case 65: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfo>();
                // Elements resolve to FlightPublicInfo at key 397.
                case 66: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Transferable.FlightPublicInfo>();
                // Elements resolve to Contact at key 445. BasicContact (444) has its own formatter
                // but is not selected for elements declared as Contact.
                case 67: return new MessagePack.Formatters.ArrayFormatter<SA.Messenger.Models.Contact>();
                // Elements resolve to Group at key 446. The array shape is at key 73, and
                // ContactGroup at 69 and 447 is a different type.
                case 68: return new MessagePack.Formatters.InterfaceListFormatter<SA.Messenger.Models.Group>();
                // Elements resolve to ContactGroup at key 447.
                case 69: return new MessagePack.Formatters.InterfaceListFormatter<SA.Messenger.Models.ContactGroup>();
                // The IList shape of Contact, beside the array at key 67.
                case 70: return new MessagePack.Formatters.InterfaceListFormatter<SA.Messenger.Models.Contact>();
                // The interface shape only; long keys and bool values are resolved outside this
                // table, as neither has an entry here.
                case 71: return new MessagePack.Formatters.InterfaceDictionaryFormatter<long, bool>();
                // Elements resolve to Message at key 450.
                case 72: return new MessagePack.Formatters.ArrayFormatter<SA.Messenger.Models.Message>();
                // Array shape of Group, beside the IList at key 68.
                case 73: return new MessagePack.Formatters.ArrayFormatter<SA.Messenger.Models.Group>();
                // Elements are declared as CorporationExtendedInfo, key 388.
                // OwnCorporationExtendedInfo (391) is not chosen per element here.
                case 74: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfo>();
                // This is the Transferable CorporationMemberInfo, key 274, not
                // BasicCorporationMemberInfo (134) or UserCorporationMemberInfo (275) from the
                // Storable namespace.
                case 75: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfo>();
                // Elements resolve to FullCorporationApplicationRequest at key 280.
                case 76: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Modules.World.Corporations.FullCorporationApplicationRequest>();
                // Elements resolve to ShortUserInfo at key 441.
                case 77: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Transferable.ShortUserInfo>();
                // Elements resolve to LeagueUser at key 408.
                case 78: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Transferable.LeagueUser>();
                // Elements resolve to LeagueCorporation at key 390.
                case 79: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.Transferable.Corporations.LeagueCorporation>();
                // Elements resolve to PersonalDailyEventTransferable at key 395. Cases 80 to 83
                // cover the four daily event types from the SharedLogic.Transferable namespace,
                // each at its own element key.
                case 80: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.SharedLogic.Transferable.PersonalDailyEventTransferable>();
                // Elements resolve to DailyEventTransferable at key 394.
                case 81: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.SharedLogic.Transferable.DailyEventTransferable>();
                // Elements resolve to DailyEventCorporation at key 393.
                case 82: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.SharedLogic.Transferable.DailyEventCorporation>();
                // Elements resolve to DailyEventUser at key 396.
                case 83: return new MessagePack.Formatters.InterfaceListFormatter<SA.Shared.Logic.SharedLogic.Transferable.DailyEventUser>();
                // Elements resolve to DownloadableParamsTransferInfo at key 434.
                case 84: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfo>();
                // Elements are declared as Report, key 138. The report classes at keys 324 to 342
                // are not selected per element by this array.
                case 85: return new MessagePack.Formatters.ArrayFormatter<SA.Shared.Logic.Storable.Reports.Report>();
                // Elements resolve to UserQuestContainer at key 236.
                case 86: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestContainer>();
                // Guid has no entry in this table, so its formatter must come from another
                // resolver; GetFormatter(typeof(Guid)) returns null here.
                case 87: return new MessagePack.Formatters.InterfaceListFormatter<Guid>();
                // The List shape of NpcInfo and the last generic container key; from key 89 on
                // every case builds a dedicated class.
                case 88: return new MessagePack.Formatters.ListFormatter<SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfo>();
                // Keys 89 to 127 are enum types, each with its own generated formatter class. Some
                // of these classes share a simple name across namespaces; case 106, for example,
                // is named only TypeFormatter. They are told apart by namespace alone.
                case 89: return new MessagePack.Formatters.SA.Common.Versioning.AuthenticationTypeFormatter();
                // AuthenticationType and ClientPlatform (90) share the Versioning namespace with
                // the data classes at keys 147 to 152, and their formatter classes mirror that
                // namespace under MessagePack.Formatters.
                case 90: return new MessagePack.Formatters.SA.Common.Versioning.ClientPlatformFormatter();
                case 91: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.ApplicableEntityTypeFormatter();
                // The formatter namespace ends at GameParameters and leaves out the EntityParams
                // segment that appears in the dictionary key. Searching for this class by the
                // type's full path does not find it.
                case 92: return new MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters.EntityTypeFormatter();
                case 93: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.PushTypesFormatter();
                case 94: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.BoostableEntityTypeFormatter();
                case 95: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Results.ResultCodeFormatter();
                case 96: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Results.ErrorCodeFormatter();
                case 97: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Flights.FlightMissionTypeFormatter();
                case 98: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.QuestTargetingFormatter();
                case 99: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.TutorialTypeFormatter();
                case 100: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.QuestActionTypeFormatter();
                case 101: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Stat.FunnelDataTypeFormatter();
                // Regions and the other GameParameters enums at 92, 107, 108 and 123 all have
                // formatters directly under the GameParameters namespace.
                case 102: return new MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters.RegionsFormatter();
                case 103: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.CorporationPermissionsFormatter();
                // CorporationPermissions and CorporationRank (104) belong to the
                // Storable.Corporations enums; MemberCorporationInfo and related classes at keys
                // 273 to 275 may ask for them.
                case 104: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.CorporationRankFormatter();
                case 105: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Flights.FlightStatusTypeFormatter();
                // Key 106 maps Resources.Type, a type nested in Resources (key 174). Unlike the
                // underscore naming used from case 332, the formatter drops the Resources
                // container.
                case 106: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.TypeFormatter();
                case 107: return new MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters.BoostTypesFormatter();
                // The type key is SpeedUpParams.Sufs, but the formatter sits directly under
                // GameParameters with the SpeedUpParams segment removed.
                case 108: return new MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters.SufsFormatter();
                case 109: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestRewardTypeFormatter();
                case 110: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations.CorporationMemberRemovalReasonFormatter();
                // ResultType is nested in BattleReport (key 334), yet its formatter drops the
                // BattleReport part and lives in the Battle namespace. Case 332 instead names the
                // nested class BattleReport_OpponentFormatter, so nested enums and nested classes
                // do not follow one naming pattern.
                case 111: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Battle.ResultTypeFormatter();
                // Same naming as case 111: BattleReport.OpponentType maps to
                // Battle.OpponentTypeFormatter with no container prefix.
                case 112: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Battle.OpponentTypeFormatter();
                // This enum formatter also serves the NpcFaction? wrapper at key 23, which hands
                // non-null values to whatever formatter key 113 resolves to.
                case 113: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.GalaxyLogic.NpcFactionFormatter();
                // MissionImpossibleCode pairs with MissionImpossibleReport at key 338 in the same
                // Reports.Flight namespace.
                case 114: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleCodeFormatter();
                case 115: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.GalaxyLogic.NpcTypeFormatter();
                case 116: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Flights.FlightActionResultFormatter();
                case 117: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.ClientEnvFormatter();
                case 118: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.ClientBundleIdFormatter();
                case 119: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotTypeFormatter();
                case 120: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotStateFormatter();
                // The history event kind enum for the WarpSlotHistoryEventInfo class at key 371.
                case 121: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.TWC.WarpSlotHistoryEventTypeFormatter();
                // The key is PromoParam.PromoIdScope, but the formatter namespace stops at
                // Modules.UserLogic with no PromoParam segment. This enum also forms the key side
                // of the dictionary at key 44.
                case 122: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.PromoIdScopeFormatter();
                // ItemParams.ItemType maps to GameParameters.ItemTypeFormatter, again dropping the
                // segment before the enum name.
                case 123: return new MessagePack.Formatters.SA.Shared.Logic.Parameters.GameParameters.ItemTypeFormatter();
                case 124: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.PlanetShieldTypeFormatter();
                // SortEnum is the only enum from SA.Messenger.Models; the messenger classes start
                // at key 444.
                case 125: return new MessagePack.Formatters.SA.Messenger.Models.SortEnumFormatter();
                // NicknameChangeResult shares the Commands.Results namespace with ResultCode (95),
                // ErrorCode (96), ErrorContainer (213) and VoidResult (214).
                case 126: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Results.NicknameChangeResultFormatter();
                // SystemActionType closes the enum block at key 127. The request message
                // RequestSystemAction at key 546 is a separate entry.
                case 127: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.SystemActionTypeFormatter();
                // ICommand is an interface and QuestActionParams sits in an Abstract namespace.
                // Both are registered as types in their own right, so a field declared with the
                // base type resolves here rather than to a concrete derived formatter.
                case 128: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Common.ICommandFormatter();
                // Elements of an action params type declared as the base resolve here. The
                // concrete action params at keys 226 to 230 are reached only by exact type.
                case 129: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract.QuestActionParamsFormatter();
                // The base reward formatter used for every element of List<UserQuestRewardInfo> at
                // key 4. The reward classes at keys 320 to 323 have their own entries.
                case 130: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Quests.UserQuestRewardInfoFormatter();
                // Reached from IList<QuestDependencyInfo> at key 5 and from any field declared
                // with this base type.
                case 131: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Quests.Abstract.QuestDependencyInfoFormatter();
                // Every element of List<TutorialStep> (key 6) is written by this formatter, not by
                // the step classes at keys 239 to 263.
                case 132: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepFormatter();
                // Shared by ItemInfo[] (key 13) and List<ItemInfo> (key 33) for their elements.
                case 133: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.ItemInfoFormatter();
                // The Storable base member info; the Transferable CorporationMemberInfo at key 274
                // is a different type and formatter.
                case 134: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.BasicCorporationMemberInfoFormatter();
                // Elements of List<BuffInfo> (key 34) come here.
                case 135: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.BuffInfoFormatter();
                // Elements of IList<CustomRewardInfo> (key 37) come here.
                case 136: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.CustomRewardInfoFormatter();
                // ParticipantInfo is the base; UserParticipantInfo (335) and NpcParticipantInfo
                // (343) are reached only by exact type.
                case 137: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Participants.ParticipantInfoFormatter();
                // Every element of Report[] at key 85 is written through this formatter.
                case 138: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.ReportFormatter();
                // Elements of List<BaseVisualEventInfo> at key 40 come here.
                case 139: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.BaseVisualEventInfoFormatter();
                // FlightNpcTargetInfo (348) and FlightPlayerTargetInfo (349) have their own
                // formatters; a field declared as FlightTargetInfo selects this one.
                case 140: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FlightTargetInfoFormatter();
                // Elements of IList<FlightBehaviorInfo> at key 25 come here.
                case 141: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FlightBehaviorInfoFormatter();
                // FlightInfo (142) and FlightInfoBase (143) are separate keys;
                // List<FlightInfoBase> at key 28 reaches 143, not this one.
                case 142: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FlightInfoFormatter();
                // Elements of List<FlightInfoBase> at key 28 are written through this formatter.
                case 143: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FlightInfoBaseFormatter();
                // Elements of List<RankingEntity> at key 60 come here.
                case 144: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.RankingEntityFormatter();
                // DynamicInfo sits in GalaxyLogic beside the galaxy classes at 398 to 407 but is
                // keyed here with the base types.
                case 145: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.DynamicInfoFormatter();
                // Notice is in an Abstract namespace; the notice classes at keys 415 to 433 are
                // reached only when a field names one exactly.
                case 146: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Abstract.NoticeFormatter();
                // Keys 147 to 152 cover the Versioning data classes, and their formatters share
                // the SA.Common.Versioning namespace with the enums at keys 89 and 90.
                case 147: return new MessagePack.Formatters.SA.Common.Versioning.ClientSharedLogicUserDataFormatter();
                // Elements of List<SocialNetworkData> (key 0) and IList<SocialNetworkData> (key
                // 48) are written here.
                case 148: return new MessagePack.Formatters.SA.Common.Versioning.SocialNetworkDataFormatter();
                case 149: return new MessagePack.Formatters.SA.Common.Versioning.ClientToBackendDataFormatter();
                case 150: return new MessagePack.Formatters.SA.Common.Versioning.ServerAddressFormatter();
                case 151: return new MessagePack.Formatters.SA.Common.Versioning.ServerStatusFormatter();
                case 152: return new MessagePack.Formatters.SA.Common.Versioning.RegistrationResponseDataFormatter();
                // Each command class from 153 to 223 has its own key. A field declared as ICommand
                // resolves to key 128 instead, so registering a new command class does not change
                // what that field gets.
                case 153: return new MessagePack.Formatters.SA.Shared.Logic.Commands.ActivateUnitCmdFormatter();
                case 154: return new MessagePack.Formatters.SA.Shared.Logic.Commands.ApplyEntityCompletionFormatter();
                // ItemTarget is in Modules.UserLogic.Items, not a command, yet it is keyed among
                // the commands. Key order has no effect on lookups; only the match between each
                // value and its case number matters.
                case 155: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Items.ItemTargetFormatter();
                case 156: return new MessagePack.Formatters.SA.Shared.Logic.Commands.ApplyItemCmdFormatter();
                case 157: return new MessagePack.Formatters.SA.Shared.Logic.Commands.ApplyRewardItemCmdFormatter();
                case 158: return new MessagePack.Formatters.SA.Shared.Logic.Commands.ApplyShieldCmdFormatter();
                case 159: return new MessagePack.Formatters.SA.Shared.Logic.Commands.BuyAndApplyItemCmdFormatter();
                case 160: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.BuyBookmarkSlotCmdFormatter();
                case 161: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.BuyFleetPresetSlotCmdFormatter();
                case 162: return new MessagePack.Formatters.SA.Shared.Logic.Commands.BuyItemCmdFormatter();
                case 163: return new MessagePack.Formatters.SA.Shared.Logic.Commands.CancelBuildingProcessCmdFormatter();
                case 164: return new MessagePack.Formatters.SA.Shared.Logic.Commands.CancelFlightCmdFormatter();
                case 165: return new MessagePack.Formatters.SA.Shared.Logic.Commands.CancelResearchCmdFormatter();
                case 166: return new MessagePack.Formatters.SA.Shared.Logic.Commands.CancelUnitProductionCmdFormatter();
                // PlanetId is a struct (it appears in Nullable at key 8). This formatter handles
                // bare PlanetId fields and the elements of PlanetId[] at key 59.
                case 167: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.GalaxyLogic.PlanetIdFormatter();
                case 168: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.BookmarkSlotInfoFormatter();
                case 169: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.ChangeBookmarkSlotCmdFormatter();
                case 170: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UnitPresetInfoFormatter();
                case 171: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.ChangeFleetPresetSlotCmdFormatter();
                case 172: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.ChangePushSettingsFormatter();
                // Keys 173 to 195 are the Cheat_ command classes, interleaved with data types such
                // as Resources (174) and UnitInfo (179). Each cheat class resolves only by its
                // exact type.
                case 173: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_AddPremiumCmdFormatter();
                // Resources owns the nested Type enum at key 106, whose formatter is under
                // UserLogic with the Resources segment removed.
                case 174: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.ResourcesFormatter();
                case 175: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_AddResourcesCmdFormatter();
                case 176: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.Cheats.Cheat_AddTeleportItemFormatter();
                case 177: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitCmdFormatter();
                case 178: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToMaintenanceCmdFormatter();
                // Element formatter for List<UnitInfo> (3) and IList<UnitInfo> (2).
                case 179: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UnitInfoFormatter();
                case 180: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_AddUnitsToWarpCmdFormatter();
                case 181: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_ApplyRandomDefeatReportFormatter();
                case 182: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_CollectAllRewardsFormatter();
                case 183: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_CreateFleetFormatter();
                case 184: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_IncreaseFleetSpeedFormatter();
                case 185: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_InstantReturnFleetsFormatter();
                case 186: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_PlanetHighCmdFormatter();
                // The Cheat_PlanetLow classes from 187 to 190 are four separate types with four
                // separate formatters; none is shared by another key.
                case 187: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow3DaysCmdFormatter();
                case 188: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow5DaysCmdFormatter();
                case 189: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow7DaysCmdFormatter();
                case 190: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_PlanetLow10DaysCmdFormatter();
                case 191: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_PlanetMediumCmdFormatter();
                case 192: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_RecieveRandomFleetFormatter();
                case 193: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_SetEntityCmdFormatter();
                case 194: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_SkipTutorialCmdFormatter();
                case 195: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Cheats.Cheat_SwitchAdminStatusFormatter();
                // Not every command name ends in Cmd; ClearWarpsHistory and
                // InstantSpeedUpTimelineCommand (202) still match only by exact Type, so a name
                // pattern cannot be used to find them.
                case 196: return new MessagePack.Formatters.SA.Shared.Logic.Commands.ClearWarpsHistoryFormatter();
                case 197: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.FinishTutorialCmdFormatter();
                case 198: return new MessagePack.Formatters.SA.Shared.Logic.Commands.GetQuestRewardCmdFormatter();
                case 199: return new MessagePack.Formatters.SA.Shared.Logic.Commands.InstantBuildingCmdFormatter();
                case 200: return new MessagePack.Formatters.SA.Shared.Logic.Commands.InstantFleetCmdFormatter();
                case 201: return new MessagePack.Formatters.SA.Shared.Logic.Commands.InstantResearchCmdFormatter();
                case 202: return new MessagePack.Formatters.SA.Shared.Logic.Commands.InstantSpeedUpTimelineCommandFormatter();
                case 203: return new MessagePack.Formatters.SA.Shared.Logic.Commands.InstantUnitsRepairCmdFormatter();
                case 204: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.MarkMergeNewsAsSeenCmdFormatter();
                case 205: return new MessagePack.Formatters.SA.Shared.Logic.Commands.MoveAllUnitsToMaintenanceCmdFormatter();
                case 206: return new MessagePack.Formatters.SA.Shared.Logic.Commands.MoveUnitsToMaintenenceCmdFormatter();
                case 207: return new MessagePack.Formatters.SA.Shared.Logic.Commands.RecallAllUnitsFromBunkerCmdFormatter();
                case 208: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.ReceiveRateUsRewardCmdFormatter();
                case 209: return new MessagePack.Formatters.SA.Shared.Logic.Commands.RemoveVisualEventCmdFormatter();
                case 210: return new MessagePack.Formatters.SA.Shared.Logic.Commands.RemoveNameEnteredVisualEventCmdFormatter();
                case 211: return new MessagePack.Formatters.SA.Shared.Logic.Commands.RemoveBuildingsUpgradedVisualEventCmdFormatter();
                case 212: return new MessagePack.Formatters.SA.Shared.Logic.Commands.RemoveVisualEventsCmdFormatter();
                // ErrorContainer and VoidResult (214) share Commands.Results with the ResultCode
                // and ErrorCode enums at keys 95 and 96.
                case 213: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Results.ErrorContainerFormatter();
                case 214: return new MessagePack.Formatters.SA.Shared.Logic.Commands.Results.VoidResultFormatter();
                // SendFleetFlightCmd and SendPlainFlightCmd (216) are separate keys, like the
                // FleetFlightInfo and PlainFlightInfo pair at 346 and 347.
                case 215: return new MessagePack.Formatters.SA.Shared.Logic.Commands.SendFleetFlightCmdFormatter();
                case 216: return new MessagePack.Formatters.SA.Shared.Logic.Commands.SendPlainFlightCmdFormatter();
                case 217: return new MessagePack.Formatters.SA.Shared.Logic.Commands.SpeedUpCmdFormatter();
                case 218: return new MessagePack.Formatters.SA.Shared.Logic.Commands.StartBuildingProcessCmdFormatter();
                case 219: return new MessagePack.Formatters.SA.Shared.Logic.Commands.StartResearchCmdFormatter();
                case 220: return new MessagePack.Formatters.SA.Shared.Logic.Commands.StartUnitProductionCmdFormatter();
                case 221: return new MessagePack.Formatters.SA.Shared.Logic.Commands.StartUnitsRepairingCmdFormatter();
                case 222: return new MessagePack.Formatters.SA.Shared.Logic.Commands.TutorialFakePirateAttackQuestFinishCmdFormatter();
                case 223: return new MessagePack.Formatters.SA.Shared.Logic.Commands.UpdateBunkerCmdFormatter();
                // Element formatter for PublicBuff[] at key 52.
                case 224: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Buffs.PublicBuffFormatter();
                // PushSettings is one of three related entries: the PushTypes enum (93) and the
                // ChangePushSettings command (172).
                case 225: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.PushSettingsFormatter();
                // Keys 226 to 230 are the action params classes; fields declared as the base
                // QuestActionParams go to key 129 instead.
                case 226: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdLvlActionParamsFormatter();
                case 227: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.IdQntActionParamsFormatter();
                case 228: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.QntActionParamsFormatter();
                case 229: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingIdQntActionParamsFormatter();
                case 230: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.TargetingQntActionParamsFormatter();
                case 231: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.CompletedQuestFormatter();
                case 232: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.QuestConfigInfoFormatter();
                case 233: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.QuestIdInfoFormatter();
                // UserQuestProgressInfo lives in Storable.Quests while its neighbours are in
                // Modules.UserLogic.Quests; its formatter namespace follows its own namespace, not
                // its key's position.
                case 234: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Quests.UserQuestProgressInfoFormatter();
                // Element formatter for IList<UserQuestInfo> at key 45.
                case 235: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestInfoFormatter();
                // Element formatter for List<UserQuestContainer> at key 86.
                case 236: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Quests.UserQuestContainerFormatter();
                // TutorialBookmark (237) in Modules is a different type from TutorialBookmarkInfo
                // (344) in Storable.Tutorial; each has its own formatter.
                case 237: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialBookmarkFormatter();
                case 238: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialSequenceFormatter();
                // Keys 239 to 263 are the tutorial step classes from the TutorialStepDerived
                // namespace; List<TutorialStep> at key 6 never selects them per element.
                case 239: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BackOverrideEnterScreenTutorialStepFormatter();
                case 240: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.BlockTechnologiesDragTutorialStepFormatter();
                case 241: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.EnterScreenTutorialStepFormatter();
                case 242: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeCreatePirateTutorialStepFormatter();
                case 243: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakePlanetPopupTutorialStepFormatter();
                case 244: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSendFleetTutorialStepFormatter();
                case 245: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetMaxMilitaryTutorialStepFormatter();
                case 246: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FakeSetPredictionPanelTutorialStepFormatter();
                case 247: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishBuildingTutorialStepFormatter();
                case 248: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FinishResearchingTutorialStepFormatter();
                case 249: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FocusOnBuildingTutorialStepFormatter();
                case 250: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ForceEnterScreenTutorialStepFormatter();
                case 251: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.FunctionBtnPressedTutorialStepFormatter();
                case 252: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.HighlightWidgetTutorialStepFormatter();
                case 253: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.QuestClaimedTutorialStepFormatter();
                case 254: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ReportScrollTutorialStepFormatter();
                case 255: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.SetConstructionToOneUnitTutorialStepFormatter();
                case 256: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.ShowTextTutorialStepFormatter();
                case 257: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartBuildingTutorialStepFormatter();
                case 258: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.StartResearchingTutorialStepFormatter();
                case 259: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TapOnBuildingTutorialStepFormatter();
                case 260: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingBringSpeedUpBtnBackTutorialStepFormatter();
                case 261: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.TrainingStartedTutorialStepFormatter();
                case 262: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForFrameTutorialStepFormatter();
                case 263: return new MessagePack.Formatters.SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived.WaitForRefreshTutorialStepFormatter();
                // Element formatter for CorporationApplicationRequest[] at key 10; the matching
                // result type is key 265.
                case 264: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationRequestFormatter();
                case 265: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations.CorporationApplicationResultFormatter();
                // SharedColor and SharedCorporationSprite (267) are separate entries next to
                // CorporationFlag (268), and the flag formatter may ask for them.
                case 266: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.SharedColorFormatter();
                case 267: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.SharedCorporationSpriteFormatter();
                // Handles non-nullable CorporationFlag; CorporationFlag? goes to key 21.
                case 268: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.CorporationFlagFormatter();
                // CorporationCreationModel (269) in Modules.World is distinct from
                // CorporationCreationInfo (386) in Transferable.
                case 269: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations.CorporationCreationModelFormatter();
                case 270: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.CorporationNewsEntryInfoFormatter();
                case 271: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.CorporationNewsInfoFormatter();
                case 272: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.CorporationAssetsInfoFormatter();
                case 273: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.MemberCorporationInfoFormatter();
                // The Transferable member info and element formatter for
                // IList<CorporationMemberInfo> at key 75.
                case 274: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations.CorporationMemberInfoFormatter();
                case 275: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.UserCorporationMemberInfoFormatter();
                case 276: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.EntityInfoFormatter();
                case 277: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.FlightReportInfoFormatter();
                // CorporationData and CorporationEditModel (279) sit in Modules.World.Corporations
                // with the other models at 264 to 281.
                case 278: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations.CorporationDataFormatter();
                case 279: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations.CorporationEditModelFormatter();
                case 280: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations.FullCorporationApplicationRequestFormatter();
                case 281: return new MessagePack.Formatters.SA.Shared.Logic.Modules.World.Corporations.RecommendedCorporationSearchInfoFormatter();
                // Keys 282 to 285 are the event parameter classes, each also used by one array
                // entry at 14, 51, 15 and 50.
                case 282: return new MessagePack.Formatters.SA.Shared.Logic.Parameters.EventRewardFormatter();
                case 283: return new MessagePack.Formatters.SA.Shared.Logic.Parameters.EventLeagueRewardsFormatter();
                case 284: return new MessagePack.Formatters.SA.Shared.Logic.Parameters.EventMilestoneFormatter();
                case 285: return new MessagePack.Formatters.SA.Shared.Logic.Parameters.EventLeagueMilestonesFormatter();
                // BasicCorporationInfo, CorporationInfo and HistoricalCorporationInfo (286 to 288)
                // each resolve only by exact type.
                case 286: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.BasicCorporationInfoFormatter();
                case 287: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.CorporationInfoFormatter();
                case 288: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Corporations.HistoricalCorporationInfoFormatter();
                // Element formatter for FleetInfo[] at key 16.
                case 289: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.FleetInfoFormatter();
                case 290: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.AnsibleRingInfoFormatter();
                case 291: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.AutoCountResourcePackInfoFormatter();
                case 292: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.AutoCountShipPackInfoFormatter();
                case 293: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.AutoShipPackInfoFormatter();
                // Element formatter for IList<BuffPublicInfo> at key 26.
                case 294: return new MessagePack.Formatters.SA.Shared.Logic.Storable.BuffPublicInfoFormatter();
                // Element formatter for IList<BuildingInfo> at key 17; BunkerBuildingInfo at 296
                // is not reached from that list.
                case 295: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.BuildingInfoFormatter();
                case 296: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.BunkerBuildingInfoFormatter();
                // TimelineProcessInfo is in UserLogic, keyed among the Planet entries.
                // GlobalTimelineProcessInfo at key 355 is a separate type.
                case 297: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.TimelineProcessInfoFormatter();
                case 298: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.CustomBuffInfoFormatter();
                case 299: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.CustomChestItemInfoFormatter();
                case 300: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.CustomChestMilestoneItemInfoFormatter();
                case 301: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.CustomPremiumPackInfoFormatter();
                // The formatter name copies the type's spelling exactly, including the lowercase
                // info; CustomShipPackIteminfo at key 307 does the same.
                case 302: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.CustomResourcePackIteminfoFormatter();
                case 303: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.CustomResourceTierPackInfoFormatter();
                case 304: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.NormalCustomRewardInfoFormatter();
                case 305: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.EventPlaceCustomRewardInfoFormatter();
                case 306: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.MilestoneCustomRewardInfoFormatter();
                case 307: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.CustomShipPackIteminfoFormatter();
                case 308: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.NormalBuffInfoFormatter();
                case 309: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.NormalItemInfoFormatter();
                case 310: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.ConstructionInfoFormatter();
                // Element formatter for IList<ConstructionSlotInfo> at key 18.
                case 311: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.ConstructionSlotInfoFormatter();
                case 312: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.PlanetBuildingsInfoFormatter();
                case 313: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.PlanetStateInfoFormatter();
                // Element formatter for List<UnitRepairInfo> at key 19.
                case 314: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.UnitRepairInfoFormatter();
                case 315: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.TWCBuildingInfoFormatter();
                case 316: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.UnitProductionInfoFormatter();
                // Element formatter for IList<UnitProductionSlotInfo> at key 20.
                case 317: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.UnitProductionSlotInfoFormatter();
                case 318: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.UnitProductionBuildingsInfoFormatter();
                case 319: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Planet.UserPlanetInfoFormatter();
                // Keys 320 to 323 are the reward classes from UserQuestRewardDerived; elements of
                // List<UserQuestRewardInfo> (key 4) go to 130, not here.
                case 320: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomResourcePackUserQuestRewardFormatter();
                case 321: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.CustomShipPackUserQuestRewardFormatter();
                case 322: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.ItemUserQuestRewardFormatter();
                case 323: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived.PremiumUserQuestRewardFormatter();
                // Keys 324 to 328 are the corporation report classes; Report[] at key 85 reaches
                // only the base formatter at 138.
                case 324: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Corporations.CorporationJoinedReportFormatter();
                case 325: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Corporations.CorporationLeaderChangedReportFormatter();
                case 326: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestApprovedReportFormatter();
                case 327: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Corporations.CorporationRequestRefusedReportFormatter();
                case 328: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Corporations.RemovedFromCorporationReportFormatter();
                case 329: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.DailyEventFinishedReportFormatter();
                case 330: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.MilestoneReachedReportFormatter();
                // Element formatter for IList<TechnologyInfo> at key 22.
                case 331: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.TechnologyInfoFormatter();
                // Nested types such as BattleReport.Opponent get formatter names joined with an
                // underscore, BattleReport_OpponentFormatter. The dictionary key still uses the
                // nested type, BattleReport.Opponent.
                case 332: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport_OpponentFormatter();
                // Same nested naming as case 332: BattleReport.BattleResources maps to
                // BattleReport_BattleResourcesFormatter.
                case 333: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReport_BattleResourcesFormatter();
                // BattleReport itself is a top-level type, so its formatter has no underscore; its
                // nested enums at 111 and 112 drop the BattleReport part entirely.
                case 334: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Battle.BattleReportFormatter();
                // UserParticipantInfo and NpcParticipantInfo (343) are reached only by exact type,
                // not through ParticipantInfo at 137.
                case 335: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Participants.UserParticipantInfoFormatter();
                // DefenderEspionageReport and EspionageReport (337) are two separate keys in the
                // Espionage namespace.
                case 336: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Espionage.DefenderEspionageReportFormatter();
                case 337: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Espionage.EspionageReportFormatter();
                // MissionImpossibleReport pairs with the MissionImpossibleCode enum at key 114.
                case 338: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.MissionImpossibleReportFormatter();
                // WarningCanceledReport and WarningReport (340) come from the Warning namespace
                // and resolve only by exact type.
                case 339: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningCanceledReportFormatter();
                case 340: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Flight.Warning.WarningReportFormatter();
                // UserLeagueChangedReport and CorporationLeagueChangedReport (342) are the two
                // league report classes.
                case 341: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Leagues.UserLeagueChangedReportFormatter();
                case 342: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Leagues.CorporationLeagueChangedReportFormatter();
                case 343: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Reports.Participants.NpcParticipantInfoFormatter();
                case 344: return new MessagePack.Formatters.SA.Shared.Logic.Storable.Tutorial.TutorialBookmarkInfoFormatter();
                case 345: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.BookmarksInfoFormatter();
                // FleetFlightInfo and PlainFlightInfo (347) resolve by exact type;
                // List<FlightInfoBase> at key 28 does not reach them per element.
                case 346: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FleetFlightInfoFormatter();
                case 347: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.PlainFlightInfoFormatter();
                // FlightNpcTargetInfo and FlightPlayerTargetInfo (349) are the concrete target
                // classes next to FlightTargetInfo at 140.
                case 348: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FlightNpcTargetInfoFormatter();
                case 349: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FlightPlayerTargetInfoFormatter();
                // FlightEmptyBehaviorInfo and FlightTimelineBehaviorInfo (351) are not chosen per
                // element by IList<FlightBehaviorInfo> at key 25.
                case 350: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FlightEmptyBehaviorInfoFormatter();
                case 351: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FlightTimelineBehaviorInfoFormatter();
                case 352: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.FreeDailyIncomeInfoFormatter();
                case 353: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.InstallationDataFormatter();
                case 354: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.ResearchInfoFormatter();
                case 355: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.GlobalTimelineProcessInfoFormatter();
                case 356: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UnitPresetSlotInfoFormatter();
                // The module info classes (357 to 368, 372, 373, 377, 380) each have their own key
                // and are reached only by exact type.
                case 357: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserCorporationModuleInfoFormatter();
                case 358: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserFlightsModuleInfoFormatter();
                case 359: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserGameStatsModuleInfoFormatter();
                case 360: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserSystemModuleInfoFormatter();
                case 361: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserMessengerModuleInfoFormatter();
                case 362: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserStatsModuleInfoFormatter();
                case 363: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserPremiumModuleInfoFormatter();
                case 364: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserPlanetsModuleInfoFormatter();
                case 365: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserTutorialModuleInfoFormatter();
                // Element formatter for IList<ResearchSlotInfo> at key 32.
                case 366: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.ResearchSlotInfoFormatter();
                case 367: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserTechnologiesModuleInfoFormatter();
                case 368: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserInventoryModuleInfoFormatter();
                // WarpSlotContentsInfo, WarpSlotInfo and WarpSlotHistoryEventInfo (369 to 371);
                // the latter two are also reached through the lists at keys 38 and 39.
                case 369: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.WarpSlotContentsInfoFormatter();
                case 370: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.WarpSlotInfoFormatter();
                case 371: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.WarpSlotHistoryEventInfoFormatter();
                case 372: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserTwcInfoFormatter();
                case 373: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserVisualEventsModuleInfoFormatter();
                // Keys 374 to 376 are element formatters for the promo arrays at keys 41 to 43.
                case 374: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserPromoInfoFormatter();
                case 375: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.TierGivenDateInfoFormatter();
                case 376: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.GivenPromoInfoFormatter();
                case 377: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserPromoModuleInfoFormatter();
                // UserInfo at key 378 sits among the module infos; its formatter presumably asks
                // the resolver for each module type it holds.
                case 378: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserInfoFormatter();
                // Element formatter for both UserPromoFullInfo[] (63) and IList<UserPromoFullInfo>
                // (65).
                case 379: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserPromoFullInfoFormatter();
                case 380: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.UserQuestsModuleInfoFormatter();
                // Keys 381 to 383 are the visual event classes; List<BaseVisualEventInfo> at key
                // 40 sends its elements to 139 instead.
                case 381: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.BuildingUpgradedVisualEventInfoFormatter();
                case 382: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.ItemAcquiredVisualEventInfoFormatter();
                case 383: return new MessagePack.Formatters.SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived.NicknameChangeVisualEventInfoFormatter();
                // Element formatter for ParamsTransferInfo[] at key 47.
                case 384: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Params.ParamsTransferInfoFormatter();
                case 385: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.ConnectionDataFormatter();
                // CorporationCreationInfo through PageInfo (386 to 392) are the Transferable
                // corporation classes; 388 and 390 are also element formatters for the IList
                // entries at 74 and 79.
                case 386: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations.CorporationCreationInfoFormatter();
                case 387: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations.CorporationStatsInfoFormatter();
                case 388: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations.CorporationExtendedInfoFormatter();
                case 389: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations.PublicCorporationInfoFormatter();
                case 390: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations.LeagueCorporationFormatter();
                // OwnCorporationExtendedInfo is not selected for elements of
                // IList<CorporationExtendedInfo> at key 74.
                case 391: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations.OwnCorporationExtendedInfoFormatter();
                case 392: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Corporations.PageInfoFormatter();
                // Keys 393 to 396 are the element formatters for the four daily event lists at
                // keys 80 to 83.
                case 393: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Transferable.DailyEventCorporationFormatter();
                case 394: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Transferable.DailyEventTransferableFormatter();
                case 395: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Transferable.PersonalDailyEventTransferableFormatter();
                case 396: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Transferable.DailyEventUserFormatter();
                // Element formatter for FlightPublicInfo[] at key 66.
                case 397: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.FlightPublicInfoFormatter();
                // Keys 398 to 407 are the GalaxyLogic transfer classes; 398 to 402 are also
                // element formatters for arrays and lists registered in the first block.
                case 398: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.GalaxyEntityLoadInfoFormatter();
                case 399: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.IntKvpFormatter();
                case 400: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.PlanetInfoDynamicFormatter();
                case 401: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.NpcInfoFormatter();
                case 402: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.QuadInfoFormatter();
                // LoadQuadsInfo and LoadQuadsCmdInfo (404) are two separate types; a field must
                // name the exact one to get the matching formatter.
                case 403: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsInfoFormatter();
                case 404: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.LoadQuadsCmdInfoFormatter();
                case 405: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.RadarInfoFormatter();
                // ZoomCmdInfo and ZoomInfo (407) are separate entries, like the LoadQuads pair
                // above.
                case 406: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.ZoomCmdInfoFormatter();
                case 407: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.GalaxyLogic.ZoomInfoFormatter();
                // Element formatter for IList<LeagueUser> at key 78.
                case 408: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.LeagueUserFormatter();
                // Handles non-nullable SharedVec2; SharedVec2? goes to key 58.
                case 409: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic.SharedVec2Formatter();
                // Keys 410 to 414 are the MapLogic classes.
                case 410: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic.PlanetInfoStaticFormatter();
                case 411: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic.SolarInfoFormatter();
                case 412: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic.StaticMapInfoFormatter();
                case 413: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic.StaticMapSettingsFormatter();
                case 414: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.MapLogic.StaticMapStatusFormatter();
                // Keys 415 to 433 are the notice classes; a field declared as Notice resolves to
                // 146 instead.
                case 415: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.ApplyNicknameTokenNoticeFormatter();
                case 416: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.BaseTeleportedNoticeFormatter();
                case 417: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.ChangeNicknameNoticeFormatter();
                // Keys 418 to 425 are the corporation notice classes in the Notices.Corporations
                // namespace.
                case 418: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations.CorporationAssetsUpdatedNoticeFormatter();
                case 419: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations.CorporationEfficiencyEarnedNoticeFormatter();
                case 420: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations.CorporationNewsAddedNoticeFormatter();
                case 421: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations.CorporationRequestCanceledNoticeFormatter();
                case 422: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations.CorporationSalaryReceivedNoticeFormatter();
                case 423: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations.MemberEditedCorporationNoticeFormatter();
                case 424: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations.MemberJoinedTheCorporationNoticeFormatter();
                case 425: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.Corporations.MemberLeftTheCorporationNoticeFormatter();
                case 426: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.DailyEventPlaceChangedNoticeFormatter();
                case 427: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.DailyEventStartedNoticeFormatter();
                case 428: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.ForeignTeleportNoticeFormatter();
                case 429: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.NpcDestroyedNoticeFormatter();
                case 430: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.PlanetDestroyedNoticeFormatter();
                case 431: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.PromoBoughtNoticeFormatter();
                case 432: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.PromosUpdatedNoticeFormatter();
                case 433: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Notices.TriggerableRewardReceivedNoticeFormatter();
                // Element formatter for DownloadableParamsTransferInfo[] at key 84.
                case 434: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Params.DownloadableParamsTransferInfoFormatter();
                // Keys 435 to 440 are the quest dependency classes; IList<QuestDependencyInfo> at
                // key 5 sends its elements to 131.
                case 435: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Quests.BuildingDependencyInfoFormatter();
                case 436: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Quests.QuestCompleteDependencyInfoFormatter();
                case 437: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Quests.QuestRewardedDependencyInfoFormatter();
                case 438: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Quests.QuestStartedDependencyInfoFormatter();
                case 439: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Quests.SequenceCompleteDependencyInfoFormatter();
                case 440: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.Quests.TechnologyDependencyInfoFormatter();
                // Element formatter for ShortUserInfo[] at key 77.
                case 441: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.ShortUserInfoFormatter();
                // StartSessionData and VerificationResult (443) are Transferable classes keyed
                // just before the messenger block.
                case 442: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.StartSessionDataFormatter();
                case 443: return new MessagePack.Formatters.SA.Shared.Logic.Transferable.VerificationResultFormatter();
                // Keys 444 to 454 are the messenger model classes, with the SortEnum enum at key
                // 125.
                case 444: return new MessagePack.Formatters.SA.Messenger.Models.BasicContactFormatter();
                // Element formatter for Contact[] (67) and IList<Contact> (70); BasicContact (444)
                // has its own entry.
                case 445: return new MessagePack.Formatters.SA.Messenger.Models.ContactFormatter();
                // Element formatter for IList<Group> (68) and Group[] (73).
                case 446: return new MessagePack.Formatters.SA.Messenger.Models.GroupFormatter();
                case 447: return new MessagePack.Formatters.SA.Messenger.Models.ContactGroupFormatter();
                // ContactDetails and ContactDetailsWithStatus (449) are separate keys; neither is
                // reached by a field declared as the other.
                case 448: return new MessagePack.Formatters.SA.Messenger.Models.ContactDetailsFormatter();
                case 449: return new MessagePack.Formatters.SA.Messenger.Models.ContactDetailsWithStatusFormatter();
                // Element formatter for Message[] at key 72.
                case 450: return new MessagePack.Formatters.SA.Messenger.Models.MessageFormatter();
                case 451: return new MessagePack.Formatters.SA.Messenger.Models.MessagePostConfirmationFormatter();
                case 452: return new MessagePack.Formatters.SA.Messenger.Models.CorrespondencePackFormatter();
                // FindOptions and FindMessagesOptions (454) are separate entries.
                case 453: return new MessagePack.Formatters.SA.Messenger.Models.FindOptionsFormatter();
                case 454: return new MessagePack.Formatters.SA.Messenger.Models.FindMessagesOptionsFormatter();
                // Protocol message types nested in ClientToFrontendProtocol, ClientToGameProtocol
                // and GameToClientProtocol follow the same underscore naming. The container name
                // becomes a prefix of the formatter class.
                case 455: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnNicknameChangedFormatter();
                // Keys 455 to 501 are the ClientToFrontendProtocol messages; request and response
                // types such as Attach (472) and AttachResponse (473) each get their own key.
                case 456: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnBannedFormatter();
                case 457: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnColorChangedFormatter();
                case 458: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_ReceivePersonalMessageFormatter();
                case 459: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_ReceiveGroupMessageFormatter();
                case 460: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnGroupJoinedFormatter();
                case 461: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnGroupLeavedFormatter();
                case 462: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnGroupJoinedByContactFormatter();
                case 463: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnGroupLeavedByContactFormatter();
                case 464: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnFriendAddedFormatter();
                case 465: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnFriendRemovedFormatter();
                case 466: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnFriendAttachedFormatter();
                case 467: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnFriendDettachedFormatter();
                case 468: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnCorpTagChangedFormatter();
                case 469: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnCorpTierChangedFormatter();
                case 470: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnLeagueChangedFormatter();
                case 471: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_OnAvatarUrlChangedFormatter();
                // Attach, AttachResponse and Detach (472 to 474) each resolve only by exact type.
                case 472: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_AttachFormatter();
                case 473: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_AttachResponseFormatter();
                case 474: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_DetachFormatter();
                case 475: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_PostToGroupFormatter();
                case 476: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_PostToContactFormatter();
                case 477: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_PostToContactResponseFormatter();
                case 478: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_ChangeNicknameFormatter();
                case 479: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_ChangeColorFormatter();
                case 480: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_AddFriendFormatter();
                case 481: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_AddFriendResponseFormatter();
                case 482: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_RemoveFriendFormatter();
                case 483: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_RemoveFriendResponseFormatter();
                // The FindContact family (484 to 489) has three requests and three responses, six
                // keys in total.
                case 484: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindContactFormatter();
                case 485: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindContactResponseFormatter();
                case 486: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindContactMaskFormatter();
                case 487: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindContactMaskResponseFormatter();
                case 488: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindContactFilteredFormatter();
                case 489: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindContactFilteredResponseFormatter();
                // The group requests and responses run from key 490 to 499.
                case 490: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_CreateGroupFormatter();
                case 491: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_CreateGroupResponseFormatter();
                case 492: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_LeaveGroupFormatter();
                case 493: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_LeaveGroupResponseFormatter();
                case 494: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_InviteToGroupFormatter();
                case 495: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_InviteToGroupResponseFormatter();
                case 496: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindGroupFormatter();
                case 497: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindGroupResponseFormatter();
                case 498: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindGroupFilteredFormatter();
                case 499: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_FindGroupFilteredResponseFormatter();
                // GetCorrespondence and its response (500, 501) close the ClientToFrontendProtocol
                // block.
                case 500: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_GetCorrespondenceFormatter();
                case 501: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToFrontendProtocol_GetCorrespondenceResponseFormatter();
                // Keys 502 to 569 are the ClientToGameProtocol messages, using the same
                // container_member naming.
                case 502: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ValidateCorporationNameFormatter();
                case 503: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ValidateCorporationTagFormatter();
                case 504: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_FindRecommendedCorporationsFormatter();
                case 505: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_FindRecommendedCorporationsResponseFormatter();
                case 506: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_FindCorporationsFormatter();
                case 507: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_FindCorporationsResponseFormatter();
                case 508: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetTopCorporationsFormatter();
                case 509: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetTopCorporationsResponseFormatter();
                case 510: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetCorporationInfoFormatter();
                case 511: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ApplyToCorporationFormatter();
                case 512: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ApplyToCorporationResponseFormatter();
                case 513: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_CancelRequestFormatter();
                case 514: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_CreateCorporationFormatter();
                case 515: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetCorporationMembersResponseFormatter();
                case 516: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetCorporationMemberFormatter();
                case 517: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_MarkNewsAsSeenFormatter();
                case 518: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetApplicationRequestsResponseFormatter();
                case 519: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ReplyToCorporationRequestFormatter();
                case 520: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_EditCorporationFormatter();
                case 521: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_KickFromCorporationFormatter();
                case 522: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_SetRankFormatter();
                case 523: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_AddNewsFormatter();
                case 524: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_IncreaseEfficiencyTierFormatter();
                case 525: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_DecreaseEfficiencyTierFormatter();
                // ClientConnectAndVerify, ClientReconnect, ClientUserReady and ClientParamsReady
                // (526 to 529) are four separate keys.
                case 526: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ClientConnectAndVerifyFormatter();
                case 527: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ClientReconnectFormatter();
                case 528: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ClientUserReadyFormatter();
                case 529: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ClientParamsReadyFormatter();
                // ExecuteCommand has its own formatter; any ICommand field inside it resolves
                // separately, to key 128.
                case 530: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ExecuteCommandFormatter();
                case 531: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_SetAvatarUrlFormatter();
                case 532: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_LoadDataForQuadsFormatter();
                case 533: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetUsersFormatter();
                case 534: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetUsersResponseFormatter();
                case 535: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetZoomFormatter();
                case 536: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ListenToQuadChangesFormatter();
                case 537: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_AddMessengerFriendFormatter();
                case 538: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ApplyNicknameTokenFormatter();
                case 539: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ApplyNicknameTokenResponseFormatter();
                // ValidateNameResponse (540) comes before ValidateName (541); key order has no
                // effect, as each Type is looked up by exact match.
                case 540: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ValidateNameResponseFormatter();
                case 541: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ValidateNameFormatter();
                case 542: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_LoadSolarsFormatter();
                case 543: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetPlanetInfoCommandFormatter();
                case 544: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_RequestUserNameChangeFormatter();
                case 545: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_RequestUserNameChangeResponseFormatter();
                case 546: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_RequestSystemActionFormatter();
                // ConfirmTimelineProcessStarted and ConfirmTimelineProcessCompleted (547, 548) are
                // separate entries.
                case 547: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ConfirmTimelineProcessStartedFormatter();
                case 548: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ConfirmTimelineProcessCompletedFormatter();
                case 549: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_BuyPromoFormatter();
                case 550: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_BanUserFormatter();
                case 551: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_ConfirmQuestCompletedFormatter();
                case 552: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_CheckNpcFreeFormatter();
                case 553: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetPlanetIdByContactIdFormatter();
                // The league requests and responses run from key 554 to 559.
                case 554: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetLeagueUsersFormatter();
                case 555: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetLeagueUsersResponseFormatter();
                case 556: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetLeagueCorporationsFormatter();
                case 557: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetLeagueCorporationsResponseFormatter();
                case 558: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetLeagueUserFormatter();
                case 559: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetLeagueCorporationFormatter();
                // The event top requests and responses run from key 560 to 568.
                case 560: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetCurrentEventsResponseFormatter();
                case 561: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetNextEventsResponseFormatter();
                case 562: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetCorporateEventTopFormatter();
                case 563: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetCorporateEventTopResponseFormatter();
                case 564: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetPersonalEventTopFormatter();
                case 565: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetPersonalEventTopResponseFormatter();
                case 566: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetNextEventsFormatter();
                case 567: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetCorporationPersonalEventTopFormatter();
                case 568: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_GetCorporationPersonalEventTopResponseFormatter();
                // TeleportBase is the last ClientToGameProtocol key; the notice
                // BaseTeleportedNotice at key 416 is a separate type.
                case 569: return new MessagePack.Formatters.SA.Shared.Protocol.ClientToGameProtocol_TeleportBaseFormatter();
                // Keys 570 to 585 are the GameToClientProtocol messages.
                case 570: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SoftStopFormatter();
                case 571: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_ParamsDownloadFormatter();
                case 572: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_ConfirmTimelineProcessCreationFormatter();
                case 573: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_CompleteTimelineProcessCommandFormatter();
                // SendNotice is a protocol message; the Notice classes it may carry resolve
                // separately through keys 146 and 415 to 433.
                case 574: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendNoticeFormatter();
                case 575: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_OfflineReportsCommandFormatter();
                case 576: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendContactIdFormatter();
                // SendQuestsCommand and SendQuestCompleted (578) are separate keys.
                case 577: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendQuestsCommandFormatter();
                case 578: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendQuestCompletedFormatter();
                case 579: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SetTutorialCommandFormatter();
                // SendNpcRemoved and SendNpcAdded (581) are separate keys.
                case 580: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendNpcRemovedFormatter();
                case 581: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendNpcAddedFormatter();
                // The flight messages run from key 582 to 585.
                case 582: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendForeignFlightsFormatter();
                case 583: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendForeignFlightFormatter();
                case 584: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendCorporationFlightFormatter();
                case 585: return new MessagePack.Formatters.SA.Shared.Protocol.GameToClientProtocol_SendCorporationForeignFlightFormatter();
                // The highest key is 586, a command in SharedLogic.Commands placed after the
                // protocol block. A new type would take key 587, need a case 587 here, and raise
                // the initial capacity to 588.
                case 586: return new MessagePack.Formatters.SA.Shared.Logic.SharedLogic.Commands.MarkFaceBookGroupAsVisitedCmdFormatter();
                // Reached only if a dictionary value has no matching case. A key in the table
                // without a case returns null, just like a type missing from the table.
                default: return null;
            }
        }
    }
}

#pragma warning restore 168
#pragma warning restore 414
#pragma warning restore 612
#pragma warning restore 618
