/*
 * Collects the per-user notices. A few events cover name, avatar, promos, quest rewards and quest
 * resources, and many raisers cover premium spending, resource use, battles, fleets, the bunker,
 * items, chests, leagues and corporation actions. Most raisers take the User first, while the name
 * and avatar raisers take only the new string. Only a handful of raisers have a matching event
 * here.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events
{
    public interface IUserWarnings
    {
        #region Events

        /// <summary>
        /// The event keeps the ItemParams and the quest id string. OnQuestResourcesIncome also
        /// takes the User and the Item.
        /// </summary>
        event Action<ItemParams, string>                     QuestResourcesIncomeEvent;
        event Action<string>                                 NameChanged;
        event Action<string>                                 AvatarChanged;
        event Action<User, UserPromo>                        PromoBought;
        /// <summary>
        /// Despite the On prefix, this is an event. Its User and UserQuest shape matches the
        /// OnQuestUnitsReward raiser.
        /// </summary>
        event Action<User, UserQuest>                        OnQuestRewarded;
        event Action<User, string>                           PromoStart;
        event Action<User, string>                           PromoEnd;
        #endregion

        #region Event raisers

        void OnUserAvatarChanged(string newAvatarUrl);
        /// <summary>
        /// Cost and count are uint in the premium raisers, so a caller cannot pass a negative
        /// value.
        /// </summary>
        void OnItemPremiumUsage(User user, ItemParams item, uint cost, uint count, ItemTarget target);
        void OnPremiumBought(User user, string offerId, uint count);
        void OnPremiumChestOpen(User user, string chestId, uint count);
        void OnUnitChestOpen(User user, UnitInfo[] units, string chestId);
        void OnQuestResourcesIncome(User user, ItemParams itemParams, Item item, string questId);
        /// <summary>
        /// The research, building and production resource-use raisers report cancellation through
        /// isCanceled rather than through separate methods.
        /// </summary>
        void OnResearchResourceUsage(User user, Research research, ushort researchIndex, bool isCanceled);
        void OnBuildingResourceUsage(User user, Construction building, ushort buildingIndex, bool isCanceled);
        /// <summary>
        /// deltaPercent is a byte, which limits it to values from 0 to 255.
        /// </summary>
        void OnProductionResourceUsage(User user, UnitProduction unit, byte deltaPercent, bool isCanceled);
        void OnBuildingPremiumUsage(User user, Construction building, uint amount, uint secRemain);
        void OnResearchPremiumUsage(User user, Research research, uint amount, uint secRemain);
        void OnTwcPremiumUsage(User user, List<UnitInfo> units, uint amount, uint secRemain);
        void OnQuestPremiumIncome(User user, string questId, uint amount);
        void OnSpeedUpPremiumUsage(User user, string speedUpType, uint total, uint remaining, uint amount);
        /// <summary>
        /// OnBattleResourceIncome is overloaded. This form also takes the Fleet, while the form
        /// below takes only the user and the report.
        /// </summary>
        void OnBattleResourceIncome(User user, BattleReport report, Fleet fleet);
        void OnRewardAdded(User user, CustomReward placeReward);
        void OnBattleResourceIncome(User user, BattleReport report);
        void OnBattleResourceLoose(User user, BattleReport report);
        void OnFleetSent(User user, Flight flight);
        /// <summary>
        /// Both the old and the new power are passed, so the change is the new value minus the
        /// previous one: 1200 followed by 1500 gives a gain of 300.
        /// </summary>
        void OnPowerValueChanged(User user, long powerPrevious, long powerNew);
        void OnUserNameChanged(string newName);
        void OnShopResourceIncome(User user, ItemParams itemParams, Item item);
        void OnFleetReturned(User user, Flight flight);
        void OnAddedToBunker(User user, Fleet unitsAdded);
        void OnRemovedFromBunker(User user, Fleet unitsRemoved);
        void OnFleetRecall(User user, Flight flight);
        void OnUnitProduction(User user, UnitProduction unitProduction, int count);
        void OnUnitUnlocked(UserPlanet planet, EntityParams upgradedEntity);
        void OnQuestUnitsReward(User user, UserQuest quest);
        /// <summary>
        /// Takes the units at the start and the units that died as separate lists, plus whether the
        /// encounter was PvP, the mission type and its FlightActionResult.
        /// </summary>
        void OnUserEncounter(User user, List<UnitInfo> startUnits, List<UnitInfo> deadUnits, bool isPvp, FlightMissionType missionType, FlightActionResult result);
        void OnUserEncounterEspionage(User user, bool isPvp);
        void OnItemUsed(User user, ItemParams itemParams, Item item, ItemTarget target);
        void OnFleetEncounter(User user, Flight flight, BattleReport report);
        /// <summary>
        /// The corporation raisers from here through OnCorporationLeaderChanged take the User and a
        /// CorporationExtendedInfo. The salary, effectiveness, assets and tier raisers add their
        /// numbers after these two.
        /// </summary>
        void OnCorporationCreated(User user, CorporationExtendedInfo corporationInfo);
        void OnCorporationNewsUpdated(User user, CorporationExtendedInfo corporationInfo);
        void OnUserKickedFromCorporation(User user, CorporationExtendedInfo corporationInfo);
        void OnLeaveCorporation(User user, CorporationExtendedInfo corporationInfo);
        void OnPlayerApplicationSent(User user, CorporationExtendedInfo corporationInfo);
        void OnPlayerApplicationAccepted(User user, CorporationExtendedInfo corporationInfo);
        void OnPlayerApplicationDeclined(User user, CorporationExtendedInfo corporationInfo);
        void OnSalaryTaken(User user, CorporationExtendedInfo corporationInfo, int takenSalary);
        void OnEffectivenessChanged(User user, CorporationExtendedInfo corporationInfo, long efficiencyIncome);
        void OnAssetsIncome(User user, CorporationExtendedInfo corporationInfo, int salaryIncome, int assetsIncome);
        void OnTierChanged(User user, CorporationExtendedInfo corporationInfo, int newTier);
        void OnCorporationLeaderChanged(User user, CorporationExtendedInfo corporationInfo);
        void OnUserEncounterEspionageDefense(User user);
        void OnPromoBought(User user, UserPromo promo);
        /// <summary>
        /// count is a signed int here, unlike the uint counts of the premium raisers, and source is
        /// a free-form string.
        /// </summary>
        void OnItemAdded(User user, ItemParams itemParams, Item item, int count, string source);
        /// <summary>
        /// improve and corporate are two independent flags on the league change.
        /// </summary>
        void OnLeagueChanged(User user, LeagueParam leagueParam, bool improve, bool corporate);
        void OnFleetDefense(User user, BattleReport report);
        void OnChestOpened(User user, CustomChestItem chest);
        void OnRewardApplied(User user, CustomReward reward, Item rewardItem);
        void OnPackResourceIncome(User user, ItemParams itemParams, Item item);
        void OnPromoStart(User user, string promoId);
        void OnPromoEnd(User user, string promoId);

        #endregion
    }
}
