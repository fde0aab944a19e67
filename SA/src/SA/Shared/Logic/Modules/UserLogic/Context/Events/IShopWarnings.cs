/*
 * Pairs shop and item events with raisers of the same name, and each of them passes the Item
 * together with its ItemParams. Only ItemBoughtEvent adds a flag, which OnItemBought names
 * isPromo. OnApplyItem takes a planet and an item id string instead, and it has no event here.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events
{
    public interface IShopWarnings
    {
        event Action<Item, ItemParams, bool> ItemBoughtEvent;
        event Action<Item, ItemParams> ItemUsedEvent;
        event Action<Item, ItemParams> ItemActivatedEvent;
        event Action<Item, ItemParams> ItemQuestRewardedEvent;
        event Action<Item, ItemParams> ItemFromChestEvent;
        event Action<Item, ItemParams> ItemLeagueRewardedEvent;
        event Action<Item, ItemParams> RewardItemAppliedEvent;

        void OnApplyItem(UserPlanet userPlanet, string id);
        void OnItemBought(Item item, ItemParams itemParams, bool isPromo);
        void OnItemUsed(Item item, ItemParams itemParams);
        void OnItemActivated(Item item, ItemParams itemParams);
        void OnItemQuestRewarded(Item item, ItemParams itemParams);
        void OnItemFromChest(Item item, ItemParams itemParams);
        void OnItemLeagueRewarded(Item item, ItemParams itemParams);
        void OnRewardItemApplied(Item item, ItemParams itemParams);
    }
}
