/*
 * Static helpers that turn a user quest into what the client shows for it: the screen to open,
 * localized title and goal text, icons, progress text and the running build or research process.
 * Text is built from locale keys made of the quest type name plus a suffix. The values filled into
 * those strings come from GetArguementsForQuestStrings, which picks a fixed argument layout from
 * the kind of action params the quest config carries. Several methods cast the quest to a concrete
 * subclass based on its Type, so Type and subclass must agree. Player data is read live from the
 * GameClient singleton on every call.
 */
using System;
using System.Linq;
using UI.Helpers;
using Core;
using Core.Resources.Atlases;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using QUATELOR.Screens;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams;
using SA.Shared.Logic.Modules.UserLogic.Quests.ActionParams.Abstract;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using UI.NScreens.NBuildingScreen;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NWarpComplexScreen;
using UnityEngine;

namespace Client.Helpers
{
    public static class QuestHelper
    {
        /// <summary>
        /// Uses the same folder prefix as GetPathToQuestIcon, but ends in Default instead of a
        /// quest type name.
        /// </summary>
        public const string PathToDefaultQuestIcon = "DynamicContent/Textures/QuestIcons/Default";

        /// <summary>
        /// Reads the live quest collection on each access, so it reflects quests added or removed
        /// since the last check.
        /// </summary>
        public static bool HasQuests => GameClient.Instance.User.Quests.UserQuests.Count > 0;

        /// <summary>
        /// Opens the screen where the player can act on the quest. Each cast relies on Type
        /// matching the concrete quest class, and a mismatch throws InvalidCastException. Some
        /// actions need a specific building on the user planet. When that building is missing, a
        /// message popup names it instead of opening the screen. Types with no case here only log
        /// an error, and no screen opens.
        /// </summary>
        public static void ShowQuestRelatedScreen(UserQuest userQuest)
        {
            switch (userQuest.Type)
            {
                case QuestActionType.Produce:
                    // Produce and StartProduction both open fleet construction with the target id
                    // of the unit to build.
                    ShowUIScreen.ShowFleetConstructionScreen(((ProduceUserQuest)userQuest).TargetId);
                    break;
                case QuestActionType.StartProduction:
                    ShowUIScreen.ShowFleetConstructionScreen(((StartProductionUserQuest)userQuest).TargetId);
                    break;
                case QuestActionType.StartConstructBuilding:
                    // The building target id goes in as the entity parameter, so the Building
                    // screen opens on that building.
                    QUATELORSystem.Instance.ShowScreen(ScreenType.Building,
                        new NEntityScreenParameters("Buildings", ((BuildingUserQuest)userQuest).TargetId));
                    break;
                case QuestActionType.StartResearch:
                    ShowUIScreen.ShowTechnologyScreen(((TechnologyUserQuest)userQuest).TargetId);
                    break;
                case QuestActionType.AttackObject:
                    // The buildings collection holds key/value pairs, and only the values are
                    // checked. Any stops at the first building whose specialization matches.
                    var buildings = GameClient.Instance.PlanetProvider.UserPlanet.Buildings.Select(kvp => kvp.Value);
                    var hasTerminal = buildings.Any(b => b.Params.Specialization == BuildingParams.SpecializationType.Twc);
                    if (hasTerminal)
                    {
                        QUATELORSystem.Instance.ShowScreen(ScreenType.Twc, new WarpComplexScreenParams());
                    }
                    else
                    {
                        // The localized popup text is a format string whose first placeholder
                        // receives the localized name of the missing building.
                        var msg = string.Format(NLocaleSystem.GetString("Popup_BuildingIsNotBuilt"),
                            CommonUIHelpers.GetBuildingName("TWC"));
                        MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                            new UI.NDialogs.DialogMessage.MessageDialogParameters(string.Empty,
                                msg, NLocaleSystem.GetString("Common_OkBtn")));
                    }
                    break;
                // Defend and both deposit combat types share one gate: they need a Bunker and lead
                // to the HyperBunker screen.
                case QuestActionType.DefendObject:
                case QuestActionType.AttackObjectInDeposit:
                case QuestActionType.DefendObjectInDeposit:
                    var buildings1 = GameClient.Instance.PlanetProvider.UserPlanet.Buildings.Select(kvp => kvp.Value);
                    var hasBunker = buildings1.Any(b => b.Params.Specialization == BuildingParams.SpecializationType.Bunker);
                    if (hasBunker)
                    {
                        QUATELORSystem.Instance.ShowScreen(ScreenType.HyperBunker, new BaseScreenParameters());
                    }
                    else
                    {
                        var msg = string.Format(NLocaleSystem.GetString("Popup_BuildingIsNotBuilt"),
                            CommonUIHelpers.GetBuildingName("Bunker"));
                        MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                            new UI.NDialogs.DialogMessage.MessageDialogParameters(string.Empty,
                                msg, NLocaleSystem.GetString("Common_OkBtn")));
                    }
                    break;
                // StartOffer needs an AnsibleRing, while ReceiveApplication below needs a
                // Spaceport. Both lead to the same CorporationMain screen.
                case QuestActionType.StartOffer:
                    var buildings2 = GameClient.Instance.PlanetProvider.UserPlanet.Buildings.Select(kvp => kvp.Value);
                    var hasAnsibleRing = buildings2.Any(b => b.Params.Specialization == BuildingParams.SpecializationType.AnsibleRing);
                    if (hasAnsibleRing)
                    {
                        QUATELORSystem.Instance.ShowScreen(ScreenType.CorporationMain, new BaseScreenParameters());
                    }
                    else
                    {
                        var msg = string.Format(NLocaleSystem.GetString("Popup_BuildingIsNotBuilt"),
                            CommonUIHelpers.GetBuildingName("AnsibleRing"));
                        MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                            new UI.NDialogs.DialogMessage.MessageDialogParameters(string.Empty,
                                msg, NLocaleSystem.GetString("Common_OkBtn")));
                    }
                    break;
                case QuestActionType.ReceiveApplication:
                    var buildings3 = GameClient.Instance.PlanetProvider.UserPlanet.Buildings.Select(kvp => kvp.Value);
                    var hasSpacePort = buildings3.Any(b => b.Params.Specialization == BuildingParams.SpecializationType.Spaceport);
                    if (hasSpacePort)
                    {
                        QUATELORSystem.Instance.ShowScreen(ScreenType.CorporationMain, new BaseScreenParameters());
                    }
                    else
                    {
                        var msg = string.Format(NLocaleSystem.GetString("Popup_BuildingIsNotBuilt"),
                            CommonUIHelpers.GetBuildingName("Spaceport"));
                        MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                            new UI.NDialogs.DialogMessage.MessageDialogParameters(string.Empty,
                                msg, NLocaleSystem.GetString("Common_OkBtn")));
                    }
                    break;
                // These types are not gated by any building, and all open the planet system screen
                // of the user's own planet.
                case QuestActionType.CollectGoodsInDeposit:
                case QuestActionType.Kill:
                case QuestActionType.ScanPlanetSystem:
                case QuestActionType.BuildEntityInDeposit:
                case QuestActionType.MoveUnitsToDeposit:
                case QuestActionType.AttackObjectInDepositByName:
                case QuestActionType.DestroyObject:
                    ShowUIScreen.ShowPlanetSystemScreen(GameClient.Instance.PlanetProvider.UserPlanet.Id);
                    break;
                // The log names the unhandled type to make a new QuestActionType easy to spot.
                default:
                    uLogger.Log("Developer Error! Function Btn for " + userQuest.Type + " not implemented!", uLogLevel.Error);
                    break;
            }
        }

        /// <summary>
        /// Chooses the title in three ways. If the first format argument is a string, such as a
        /// localized unit, tech or building name, that string is the title. Otherwise, targeting
        /// params give the key Type_Targeting_Title. Any other quest falls back to the formatted
        /// Title string from GetQuestString, which returns early and gets no level suffix. Example:
        /// a StartConstructBuilding quest whose params resolve the target to a building name, at
        /// level 3, gives "&lt;name&gt; &lt;common_level&gt; 3". A quest with no level params shows
        /// level 0.
        /// </summary>
        public static string GetQuestTitle(UserQuest quest)
        {
            string questTitle;
            int level = GetQuestLevel(quest);
            object[] arguementsForQuestStrings = GetArguementsForQuestStrings(quest);
            if (arguementsForQuestStrings[0] is string)
            {
                questTitle = (string) arguementsForQuestStrings[0];
            }
            else
            {
                var questType = quest.Type.ToString();
                var targetingParams = quest.QuestConfig.ActionParams as ITargetingQuestActionParams;
                if (targetingParams != null)
                {
                    // Example: a quest whose Type is X and whose Targeting is Y looks up the key
                    // "X_Y_Title".
                    questType += "_" + targetingParams.Targeting;
                    questType += "_Title";
                    questTitle = NLocaleSystem.GetString(questType);
                }
                else
                {
                    return GetQuestString(quest, "Title");
                }
            }
            // Only building and research titles get the level appended, because those quests
            // target a specific level.
            switch (quest.Type)
            {
                case QuestActionType.StartConstructBuilding:
                case QuestActionType.StartResearch:
                    return questTitle + " " + NLocaleSystem.GetString("common_level") + " " + level;
                default:
                    return questTitle;
            }
        }

        /// <summary>
        /// A lookup result equal to the key itself is treated as a missing entry. In that case the
        /// type key is used as the description instead.
        /// </summary>
        public static string GetQuestDescription(string id, string type)
        {
            var description = NLocaleSystem.GetString(id);
            if (description == id)
            {
                description = NLocaleSystem.GetString(type);
            }
            return description;
        }

        public static string GetQuestGoal(UserQuest quest)
        {
            return GetQuestString(quest, "Goal");
        }

        /// <summary>
        /// Builds the locale key Type_typeString, preferring a _Single variant when the quest asks
        /// for one item or level 1. Example: a Produce quest with Quantity 1 and typeString "Goal"
        /// first tries "Produce_Goal_Single". If that key does not exist, it uses "Produce_Goal".
        /// The chosen string is then formatted with the quest's argument array.
        /// </summary>
        private static string GetQuestString(UserQuest quest, string typeString)
        {
            var questActionParams = quest.QuestConfig.ActionParams;
            string goal = null;
            var quantityParams = questActionParams as IQntQuestActionParams;
            var levelParams = questActionParams as ILvlQuestActionParams;
            // The && operators bind tighter than ||, so this reads as (quantity params with
            // Quantity 1) or (level params with Level 1).
            if (quantityParams != null && quantityParams.Quantity == 1 || levelParams != null && levelParams.Level == 1)
            {
                var key = quest.Type + "_" + typeString + "_Single";
                // HasString is checked first so that a missing _Single key falls back to the plain
                // key instead of returning a placeholder.
                goal = NLocaleSystem.HasString(key) ? NLocaleSystem.GetString(key) : null;
            }
            if (goal == null)
            {
                goal = NLocaleSystem.GetString(quest.Type + "_" + typeString);
            }
            // The placeholders in the locale string must index into the layout
            // GetArguementsForQuestStrings returns for these params. A placeholder past the
            // array's end makes string.Format throw FormatException.
            goal = string.Format(goal, GetArguementsForQuestStrings(quest));
            return goal;
        }

        public static string GetPathToQuestIcon(UserQuest userQuest)
        {
            // The file name is the enum member name of the quest type, for example
            // QuestIcons/Produce.
            return "DynamicContent/Textures/QuestIcons/" + userQuest.Type;
        }

        /// <summary>
        /// Only building and research quests have a process. It scans the matching entities for the
        /// quest's target id and level and returns the first one whose timeline is initialized.
        /// Every other case, including no match, returns null.
        /// </summary>
        public static ITimelineProcess GetQuestTimelineProcess(UserQuest userQuest)
        {
            // Buildings are searched on User.Planets.Planet, not on the PlanetProvider planet used
            // by ShowQuestRelatedScreen.
            var planet = GameClient.Instance.User.Planets.Planet;
            switch (userQuest.Type)
            {
                case QuestActionType.StartConstructBuilding:
                    var buildingUserQuest = (BuildingUserQuest)userQuest;
                    foreach (var construction in planet.BuildingsModule.Entities)
                    {
                        if (construction.Params.Id == buildingUserQuest.TargetId &&
                            construction.Params.Level == buildingUserQuest.Level)
                        {
                            // A matching entity whose timeline is not initialized is skipped, and
                            // the loop keeps looking, so a later match can still be returned.
                            if (construction.Timeline.IsInited)
                            {
                                return construction;
                            }
                        }
                    }
                    break;
                case QuestActionType.StartResearch:
                    var technologyUserQuest = (TechnologyUserQuest)userQuest;
                    // Researches are searched on the user's technology module, not on the planet.
                    foreach (var research in GameClient.Instance.User.Technologies.Researches)
                    {
                        if (research.Params.Id == technologyUserQuest.TargetId &&
                            research.Params.Level == technologyUserQuest.Level)
                        {
                            if (research.Timeline.IsInited)
                            {
                                return research;
                            }
                        }
                    }
                    break;
            }
            return null;
        }

        public static Texture GetQuestHeaderTexture(UserQuest userQuest)
        {
            return null;
        }

        /// <summary>
        /// Building and research quests show their timeline progress as a percentage. The caller
        /// passes a fraction, for example 0.456 becomes 45.6, floors to 45 and shows "45%". With
        /// the default of 0 this shows "0%". Other types show completed over total, each number
        /// formatted by DivideWithCommas.
        /// </summary>
        public static string QuestProgressToString(UserQuest userQuest, float timelineProgress = 0.0f)
        {
            switch (userQuest.Type)
            {
                case QuestActionType.StartConstructBuilding:
                case QuestActionType.StartResearch:
                    return Mathf.FloorToInt(timelineProgress*100.0f) + "%";
                default:
                    return CommonUIHelpers.DivideWithCommas(userQuest.Progress.AmountCompleted) + "/" +
                           CommonUIHelpers.DivideWithCommas(userQuest.Progress.AmountTotal);
            }
        }

        /// <summary>
        /// Picks the format arguments by testing the params against five types in order, and the
        /// first match wins. A params object that fits several types gets the earlier layout. The
        /// layouts are: {name, quantity, targeting, level}; {quantity, targeting, level}; {name,
        /// quantity}; {name, level}; and {quantity}. Locale strings for a quest type must use the
        /// indices of the layout its params produce.
        /// </summary>
        private static object[] GetArguementsForQuestStrings(UserQuest quest)
        {
            var questActionParams = quest.QuestConfig.ActionParams;

            var targetingIdQntActionParams = questActionParams as TargetingIdQntActionParams;
            if (targetingIdQntActionParams != null)
            {
                // The raw target id is the default name. Only types listed in the switch below
                // swap it for a localized display name.
                string targetName = targetingIdQntActionParams.TargetId;
                switch (quest.Type)
                {
                    case QuestActionType.Kill:
                        // For Kill quests the target id is a unit id, resolved to the unit's
                        // display name.
                        targetName = CommonUIHelpers.GetUnitName(targetingIdQntActionParams.TargetId);
                        break;
                    default:
                        break;
                }
                // The targeting value is localized through the key "Targeting_" followed by its
                // value.
                var targetingName = NLocaleSystem.GetString("Targeting_" + targetingIdQntActionParams.Targeting);
                return new object[]
                       {
                           targetName,
                           targetingIdQntActionParams.Quantity,
                           targetingName,
                           GetQuestLevel(quest)
                       };
            }

            var targetingQntActionParams = questActionParams as TargetingQntActionParams;
            if (targetingQntActionParams != null)
            {
                var targetingName = NLocaleSystem.GetString("Targeting_" + targetingQntActionParams.Targeting);
                return new object[]
                       {
                           targetingQntActionParams.Quantity,
                           targetingName,
                           GetQuestLevel(quest)
                       };
            }

            var idQntActionParams = questActionParams as IdQntActionParams;
            if (idQntActionParams != null)
            {
                string name = idQntActionParams.TargetId;
                switch (quest.Type)
                {
                    case QuestActionType.Produce:
                    case QuestActionType.StartProduction:
                        // Produce and StartProduction targets are units. The three resource types
                        // below look up "Common_Resource_" plus the target id instead.
                        name = CommonUIHelpers.GetUnitName(idQntActionParams.TargetId);
                        break;
                    case QuestActionType.BuyResource:
                    case QuestActionType.SaleResource:
                    case QuestActionType.MoveResourceToDeposit:
                        name = NLocaleSystem.GetString("Common_Resource_" + idQntActionParams.TargetId);
                        break;
                    default:
                        break;
                }
                return new object[] {name, idQntActionParams.Quantity};
            }

            var idActionParams = questActionParams as IIdActionParams;
            if (idActionParams != null)
            {
                string name = idActionParams.TargetId;
                switch (quest.Type)
                {
                    case QuestActionType.StartResearch:
                        // Research and building ids resolve through their own name lookups, and
                        // the level goes second, for strings like "<name> level {1}".
                        name = CommonUIHelpers.GetTechName(idActionParams.TargetId);
                        break;
                    case QuestActionType.StartConstructBuilding:
                        name = CommonUIHelpers.GetBuildingName(idActionParams.TargetId);
                        break;
                    default:
                        break;
                }
                return new object[] { name, GetQuestLevel(quest) };
            }

            var iQntQuestActionParams = questActionParams as IQntQuestActionParams;
            if (iQntQuestActionParams != null)
            {
                return new object[] { iQntQuestActionParams.Quantity };
            }

            uLogger.Log("Developer Error! Localization missing!", uLogLevel.Error);
            // The fallback still has three entries, so strings using placeholders {0} to {2}
            // format without throwing. Its first entry is a string, which GetQuestTitle then uses
            // as the title.
            return new object[] { string.Empty, string.Empty, string.Empty };
        }

        /// <summary>
        /// Gives 0 when the params carry no level, and that 0 then appears in level placeholders
        /// and title suffixes.
        /// </summary>
        private static int GetQuestLevel(UserQuest quest)
        {
            var ilvlQuestActionParams = quest.QuestConfig.ActionParams as ILvlQuestActionParams;
            return (ilvlQuestActionParams == null ? 0 : ilvlQuestActionParams.Level);
        }

        /// <summary>
        /// A non-null param takes precedence, and its icon is returned whatever the reward type.
        /// Otherwise the reward is cast according to RewardType, so the reward's RewardType must
        /// match its concrete class. Unknown types log an error and return null.
        /// </summary>
        public static string GetRewardSpriteName(UserQuestRewardInfo reward, ItemGrade grade = ItemGrade.None, ItemParams param = null)
        {
            if (param != null)
            {
                return UI.Helpers.CommonUIHelpers.GetIcon(param);
            }
            switch (reward.RewardType)
            {
                case UserQuestRewardType.Premium:
                    return "content_resource_credits_L";
                case UserQuestRewardType.CustomShipPack:
                    var shipPackReward = (CustomShipPackUserQuestReward) reward;
                    // The ship pack's unit params are looked up by ship id and drawn at the
                    // default size and color.
                    return IconsHelper.GetUnitSpriteName(GameParams.Instance.GetUnitParams(shipPackReward.ShipId), IconsHelper.SpriteSizeType.Default, IconsHelper.SpriteColorType.Default);
                case UserQuestRewardType.CustomResourcePack:
                    var resourcePackReward = (CustomResourcePackUserQuestReward) reward;
                    return CommonUIHelpers.GetIconResource(resourcePackReward.Type, CommonUIHelpers.SizeChart.L);
                default:
                    uLogger.Log("Developer Error! Reward type: " + reward.RewardType + " - is not implemented!", uLogLevel.Error);
                    return null;
            }
        }

        /// <summary>
        /// Maps the quest type to a sprite name and the atlas that holds it. Building and ship
        /// icons are composed from the target id with an "_XL" suffix, for example "content_ship_"
        /// + id + "_XL". The id must therefore have a matching sprite in IconsAtlas. Several types
        /// share one icon. Types not listed return null, which callers must handle.
        /// </summary>
        public static IconAndAtlas GetIconNameFromQuest(UserQuest userQuest)
        {
            switch (userQuest.Type)
            {
                case QuestActionType.StartConstructBuilding:
                    return new IconAndAtlas("content_building_" + ((BuildingUserQuest)userQuest).TargetId + "_XL", AtlasProvider.Atlases.IconsAtlas);
                case QuestActionType.StartResearch:
                    return new IconAndAtlas("common_icon_indicator_research_center_m", AtlasProvider.Atlases.UIAtlas);
                case QuestActionType.Produce:
                    return new IconAndAtlas("content_ship_" + ((ProduceUserQuest)userQuest).TargetId + "_XL", AtlasProvider.Atlases.IconsAtlas);
                case QuestActionType.BuyResource:
                case QuestActionType.SaleResource:
                case QuestActionType.MoveResourceToDeposit:
                    return new IconAndAtlas("content_resource_metal_L", AtlasProvider.Atlases.UIAtlas);
                case QuestActionType.VisitStarGate:
                    return new IconAndAtlas("content_building_StarGate_XL", AtlasProvider.Atlases.IconsAtlas);
                case QuestActionType.DefendObject:
                    return new IconAndAtlas("content_building_Bunker_XL", AtlasProvider.Atlases.IconsAtlas);
                case QuestActionType.AttackObject:
                    return new IconAndAtlas("content_building_TWC_XL", AtlasProvider.Atlases.IconsAtlas);
                case QuestActionType.Kill:
                case QuestActionType.AttackObjectInDepositByName:
                case QuestActionType.BuildEntityInDeposit:
                case QuestActionType.MoveUnitsToDeposit:
                case QuestActionType.DestroyObject:
                    return new IconAndAtlas("common_icon_buff_War_crosshair_m", AtlasProvider.Atlases.UIAtlas);
                case QuestActionType.ScanPlanetSystem:
                    return new IconAndAtlas("common_icon_eye", AtlasProvider.Atlases.UIAtlas);
                case QuestActionType.ReceiveApplication:
                case QuestActionType.StartOffer:
                    return new IconAndAtlas("common_icon_alliance_m", AtlasProvider.Atlases.UIAtlas);
                case QuestActionType.StartProduction:
                    return new IconAndAtlas("content_ship_" + ((StartProductionUserQuest)userQuest).TargetId + "_XL", AtlasProvider.Atlases.IconsAtlas);
                // The deposit combat types reuse the Bunker icon, matching the Bunker gate they
                // share in ShowQuestRelatedScreen.
                case QuestActionType.AttackObjectInDeposit:
                case QuestActionType.DefendObjectInDeposit:
                    return new IconAndAtlas("content_building_Bunker_XL", AtlasProvider.Atlases.IconsAtlas);
                default:
                    return null;
            }
        }

    }
}
