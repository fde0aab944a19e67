using System;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Client.Context
{
    /// <summary>
    /// Hub for item notifications: each On method raises its event. Every method is virtual, so
    /// a client subclass can add its own feedback and call the base to keep the events.
    /// </summary>
    public class BaseShopWarnings : IShopWarnings
    {
        public event Action<Item, ItemParams, bool> ItemBoughtEvent;
        public event Action<Item, ItemParams> ItemUsedEvent;
        public event Action<Item, ItemParams> ItemActivatedEvent;
        public event Action<Item, ItemParams> ItemQuestRewardedEvent;
        public event Action<Item, ItemParams> ItemFromChestEvent;
        public event Action<Item, ItemParams> ItemLeagueRewardedEvent;
        public event Action<Item, ItemParams> RewardItemAppliedEvent;

        /// <summary>
        /// The interface has no event for applying an item, so nothing is raised here.
        /// </summary>
        public virtual void OnApplyItem(UserPlanet userPlanet, string id)
        {
        }

        public virtual void OnItemBought(Item item, ItemParams itemParams, bool isPromo)
        {
            ItemBoughtEvent?.Invoke(item, itemParams, isPromo);
        }

        public virtual void OnItemUsed(Item item, ItemParams itemParams)
        {
            ItemUsedEvent?.Invoke(item, itemParams);
        }

        public virtual void OnItemActivated(Item item, ItemParams itemParams)
        {
            ItemActivatedEvent?.Invoke(item, itemParams);
        }

        public virtual void OnItemQuestRewarded(Item item, ItemParams itemParams)
        {
            ItemQuestRewardedEvent?.Invoke(item, itemParams);
        }

        public virtual void OnItemFromChest(Item item, ItemParams itemParams)
        {
            ItemFromChestEvent?.Invoke(item, itemParams);
        }

        public virtual void OnItemLeagueRewarded(Item item, ItemParams itemParams)
        {
            ItemLeagueRewardedEvent?.Invoke(item, itemParams);
        }

        public virtual void OnRewardItemApplied(Item item, ItemParams itemParams)
        {
            RewardItemAppliedEvent?.Invoke(item, itemParams);
        }
    }
}
