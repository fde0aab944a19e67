/*
 * Gives a default implementation of IUserWarnings in which every notification method is virtual
 * and most are empty, so a subclass overrides only the notifications it cares about. Seven methods
 * also forward their arguments to a matching C# event, so client code can subscribe without
 * subclassing: quest resource income, name change, avatar change, quest unit reward, promo bought,
 * promo start and promo end. Each event is raised with a null-conditional call, so with no
 * subscribers the method does nothing. Handlers run synchronously inside the notification call, in
 * subscription order, and an exception from one handler stops the rest and reaches the caller of
 * the notification.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Client.Context
{
    public class BaseUserWarnings : IUserWarnings
    {
        /// <summary>
        /// Raised only by OnQuestResourcesIncome, which passes just the item parameters and the
        /// quest id; the user and the Item instance are not forwarded, so subscribers cannot tell
        /// which user got the income.
        /// </summary>
        public event Action<ItemParams, string> QuestResourcesIncomeEvent;

        /// <summary>
        /// Raised by OnUserNameChanged with the new name only; no previous name is kept or passed.
        /// </summary>
        public event Action<string> NameChanged;

        /// <summary>
        /// Raised by OnUserAvatarChanged with the new avatar URL exactly as received.
        /// </summary>
        public event Action<string> AvatarChanged;

        public event Action<Logic.Modules.UserLogic.User, UserPromo> PromoBought;

        /// <summary>
        /// Raised only from OnQuestUnitsReward; OnQuestResourcesIncome and OnQuestPremiumIncome do
        /// not raise it.
        /// </summary>
        public event Action<Logic.Modules.UserLogic.User, UserQuest> OnQuestRewarded;

        /// <summary>
        /// PromoStart and PromoEnd carry the promo id string, whereas PromoBought carries a
        /// UserPromo object.
        /// </summary>
        public event Action<Logic.Modules.UserLogic.User, string> PromoStart;

        public event Action<Logic.Modules.UserLogic.User, string> PromoEnd;

        /// <summary>
        /// The premium spending and purchase hooks are empty here, so nothing in the base records
        /// or forwards cost and count; a subclass that needs them must override each one.
        /// </summary>
        public virtual void OnItemPremiumUsage(Logic.Modules.UserLogic.User user, ItemParams item, uint cost,
            uint count, ItemTarget target)
        {
        }

        public virtual void OnPremiumBought(Logic.Modules.UserLogic.User user, string offerId, uint count)
        {
        }

        public virtual void OnPremiumChestOpen(Logic.Modules.UserLogic.User user, string chestId, uint count)
        {
        }

        public virtual void OnQuestResourcesIncome(Logic.Modules.UserLogic.User user, ItemParams itemParams, Item item,
            string questId)
        {
            // The event is the only effect of this hook, so an override that skips
            // base.OnQuestResourcesIncome stops QuestResourcesIncomeEvent from firing for every
            // subscriber.
            QuestResourcesIncomeEvent?.Invoke(itemParams, questId);
        }

        public virtual void OnProductionResourceUsage(Logic.Modules.UserLogic.User user, UnitProduction unit,
            byte deltaPercent, bool isCanceled)
        {
        }

        public virtual void OnBuildingPremiumUsage(Logic.Modules.UserLogic.User user, Construction building, uint amount,
            uint secRemain)
        {
        }

        public virtual void OnResearchPremiumUsage(Logic.Modules.UserLogic.User user, Research research, uint amount,
            uint secRemain)
        {
        }

        public virtual void OnTwcPremiumUsage(Logic.Modules.UserLogic.User user, List<UnitInfo> units, uint amount,
            uint secRemain)
        {
        }

        public virtual void OnQuestPremiumIncome(Logic.Modules.UserLogic.User user, string questId, uint amount)
        {
        }

        public virtual void OnSpeedUpPremiumUsage(Logic.Modules.UserLogic.User user, string speedUpType, uint total,
            uint remaining, uint amount)
        {
        }

        /// <summary>
        /// There are two OnBattleResourceIncome overloads, with and without the fleet; overriding
        /// one has no effect on calls that resolve to the other, so an override meant to see every
        /// battle income needs both.
        /// </summary>
        public virtual void OnBattleResourceIncome(Logic.Modules.UserLogic.User user, BattleReport report,
            Logic.Modules.UserLogic.Flights.Fleet fleet)
        {
        }

        public virtual void OnBattleResourceIncome(Logic.Modules.UserLogic.User user, BattleReport report)
        {
        }

        public virtual void OnBattleResourceLoose(Logic.Modules.UserLogic.User user, BattleReport report)
        {
        }

        public virtual void OnFleetSent(Logic.Modules.UserLogic.User user, Flight flight)
        {
        }

        public virtual void OnPowerValueChanged(Logic.Modules.UserLogic.User user, long powerPrevious, long powerNew)
        {
        }

        public virtual void OnUserNameChanged(string newName)
        {
            // Like the other forwarding hooks, an override that does not call base leaves
            // NameChanged subscribers without notice.
            NameChanged?.Invoke(newName);
        }

        public virtual void OnUserAvatarChanged(string newAvatarUrl)
        {
            // No check on the URL is made before forwarding; null or empty values reach
            // subscribers unchanged.
            AvatarChanged?.Invoke(newAvatarUrl);
        }

        public virtual void OnResearchResourceUsage(Logic.Modules.UserLogic.User user, Research research,
            ushort researchIndex, bool isCanceled)
        {
        }

        public virtual void OnBuildingResourceUsage(Logic.Modules.UserLogic.User user,
            Construction building, ushort buildingIndex,
            bool isCanceled)
        {
        }

        public virtual void OnShopResourceIncome(Logic.Modules.UserLogic.User user, ItemParams itemParams, Item item)
        {
        }

        public virtual void OnFleetReturned(Logic.Modules.UserLogic.User user, Flight flight)
        {
        }

        public virtual void OnAddedToBunker(Logic.Modules.UserLogic.User user, Logic.Modules.UserLogic.Flights.Fleet unitsAdded
        )
        {
        }

        public virtual void OnRemovedFromBunker(Logic.Modules.UserLogic.User user, Logic.Modules.UserLogic.Flights.Fleet unitsRemoved
        )
        {
        }

        public virtual void OnFleetRecall(Logic.Modules.UserLogic.User user, Flight flight)
        {
        }

        public virtual void OnUnitProduction(Logic.Modules.UserLogic.User user, UnitProduction unitProduction,
            int count)
        {
        }

        public virtual void OnUnitUnlocked(Logic.Modules.UserLogic.UserPlanetLogic.UserPlanet planet,
            EntityParams upgradedEntity)
        {
        }

        public virtual void OnQuestUnitsReward(Logic.Modules.UserLogic.User user, UserQuest quest)
        {
            // Forwards user and quest unchanged; the base neither inspects nor applies the reward
            // itself.
            OnQuestRewarded?.Invoke(user, quest);
        }

        /// <summary>
        /// The base ignores every encounter argument, including the PvP flag and mission result, so
        /// any counting or reporting has to live in an override.
        /// </summary>
        public virtual void OnUserEncounter(Logic.Modules.UserLogic.User user, List<UnitInfo> startUnits,
            List<UnitInfo> deadUnits, bool isPvp, FlightMissionType missionType,
            FlightActionResult result)
        {
        }

        public virtual void OnUserEncounterEspionage(Logic.Modules.UserLogic.User user, bool isPvp)
        {
        }

        public virtual void OnItemUsed(Logic.Modules.UserLogic.User user, ItemParams itemParams, Item item,
            ItemTarget target)
        {
        }

        public virtual void OnFleetDefense(Logic.Modules.UserLogic.User user, BattleReport report)
        {
        }

        public virtual void OnChestOpened(Logic.Modules.UserLogic.User user, CustomChestItem chest)
        {
        }

        public virtual void OnFleetEncounter(Logic.Modules.UserLogic.User user, Flight flight, BattleReport report)
        {
        }

        /// <summary>
        /// The corporation hooks from here on are empty by default and none of them raises an
        /// event, so their calls can only be observed through a subclass.
        /// </summary>
        public virtual void OnCorporationCreated(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo)
        {
        }

        public virtual void OnCorporationNewsUpdated(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo)
        {
        }

        public virtual void OnUserKickedFromCorporation(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo)
        {
        }

        public virtual void OnLeaveCorporation(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo)
        {
        }

        public virtual void OnPlayerApplicationSent(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo)
        {
        }

        public virtual void OnPlayerApplicationAccepted(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo)
        {
        }

        public virtual void OnPlayerApplicationDeclined(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo)
        {
        }

        public virtual void OnSalaryTaken(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo, int takenSalary)
        {
        }

        public virtual void OnEffectivenessChanged(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo,
            long efficiencyIncome)
        {
        }

        public virtual void OnAssetsIncome(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo,
            int salaryIncome, int assetsIncome)
        {
        }

        public virtual void OnTierChanged(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo, int newTier)
        {
        }

        public virtual void OnCorporationLeaderChanged(Logic.Modules.UserLogic.User user, CorporationExtendedInfo corporationInfo)
        {
        }

        public virtual void OnUserEncounterEspionageDefense(Logic.Modules.UserLogic.User user)
        {
        }

        public virtual void OnPromoBought(Logic.Modules.UserLogic.User user, UserPromo promo)
        {
            // The same user and promo are passed on without a null check.
            PromoBought?.Invoke(user, promo);
        }

        public virtual void OnItemAdded(Logic.Modules.UserLogic.User user, ItemParams itemParams, Item item, int count, string source)
        {
        }

        /// <summary>
        /// The base ignores both flags; since improve and corporate are independent booleans, an
        /// override may receive any of their four combinations.
        /// </summary>
        public virtual void OnLeagueChanged(Logic.Modules.UserLogic.User user, LeagueParam leagueParam, bool improve, bool corporate)
        {
        }

        public virtual void OnUnitChestOpen(Logic.Modules.UserLogic.User user, UnitInfo[] units, string chestId)
        {
        }

        public virtual void OnRewardAdded(Logic.Modules.UserLogic.User user, CustomReward placeReward)
        {
        }

        public virtual void OnRewardApplied(Logic.Modules.UserLogic.User user, CustomReward reward, Item rewardItem)
        {
        }

        public virtual void OnPackResourceIncome(Logic.Modules.UserLogic.User user, ItemParams itemParams, Item item)
        {
        }

        public virtual void OnPromoStart(Logic.Modules.UserLogic.User user, string promoId)
        {
            // Only the id is forwarded; whatever string arrives, including null, is passed on as
            // is.
            PromoStart?.Invoke(user, promoId);
        }

        public virtual void OnPromoEnd(Logic.Modules.UserLogic.User user, string promoId)
        {
            PromoEnd?.Invoke(user, promoId);
        }
    }
}
