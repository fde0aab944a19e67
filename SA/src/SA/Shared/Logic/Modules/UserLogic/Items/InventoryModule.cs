/*
 * Keeps a user's items, pending custom rewards, per-type usage counts and the sets of league and
 * unique rewards already gained. The constructor rebuilds all of this from the stored UserInfo,
 * and ToInfo writes it back. CreateItem turns stored item descriptions into concrete items,
 * resolving auto packs against the current game parameters and this user. Items enter through
 * AddItem or AddCustomItem, which merge by id and raise warnings. ApplyItem consumes one unit and
 * runs its effects, calling itself again for chest contents and auto-applied items. Rewards are
 * queued with GiveReward and claimed one item at a time with ApplyRewardItem, while the Can*
 * methods check preconditions without changing any state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.FleetMovementLogging.UnitOwners;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
    public class InventoryModule : BaseUserModule
    {
        /// <summary>
        /// Carries the user's id and is passed as the owner whenever items or promos add units to
        /// the planet fleet.
        /// </summary>
        private readonly InventoryUnitOwner _unitOwner;

        /// <summary>
        /// Holds one entry per id, because the add methods merge into an existing entry. ApplyItem
        /// removes an entry once its count reaches zero.
        /// </summary>
        public List<Item> Items { get; private set; }
        /// <summary>
        /// Pending reward bundles. ApplyRewardItem drops a bundle when its last item is claimed.
        /// </summary>
        public List<CustomReward> Rewards { get; private set; }
        /// <summary>
        /// Keyed by the ItemType name as a string and incremented once per ApplyItem call.
        /// </summary>
        public IDictionary<string, int> UsedItemsCount { get; private set; }

        /// <summary>
        /// Only loaded in the constructor and saved in ToInfo within this module.
        /// </summary>
        public HashSet<int> GainedLeagueRewards { get; private set; }
        public HashSet<int> GainedCorpLeagueRewards { get; private set; }
        /// <summary>
        /// Stays null when the stored data has none. GiveReward(description, items, rewardId)
        /// creates it on first use, and ToInfo skips it while it is null.
        /// </summary>
        public HashSet<string> UniqueRewards { get; private set; }

        /// <summary>
        /// The buff of the first transit coupon while the user holds one; User rewards the end of
        /// the coupon once it is no longer active.
        /// </summary>
        public Buffs.Buff FirstTransitCoupon { get; set; }

        public int LastRewardId { get { return _lastRewardIndex; } }

        /// <summary>
        /// The id the next reward built by GiveReward(description, items) will take. It is restored
        /// on load so that numbering continues after the stored rewards.
        /// </summary>
        private int _lastRewardIndex;

        /// <summary>
        /// Each stored collection that is null leaves its set empty, except UniqueRewards, which
        /// stays null. Items are rebuilt through CreateItem, so any stored auto packs are resolved
        /// at load time.
        /// </summary>
        public InventoryModule(User user, UserInfo info) : base(user, info)
        {
            Items = new List<Item>();
            Rewards = new List<CustomReward>();
            UsedItemsCount = new Dictionary<string, int>();
            GainedLeagueRewards = new HashSet<int>();
            GainedCorpLeagueRewards = new HashSet<int>();

            _unitOwner = new InventoryUnitOwner
            {
                UserId = user.Id
            };

            if (info.InventoryModule.Items != null)
            {
                foreach (var itemInfo in info.InventoryModule.Items)
                {
                    Items.Add(CreateItem(itemInfo));
                }
            }

            if (info.InventoryModule.Rewards != null)
            {
                foreach (var rewardInfo in info.InventoryModule.Rewards)
                {
                    // The place and milestone infos are tested before falling back to a plain
                    // CustomReward, so each stored reward subtype is rebuilt as its matching
                    // class.
                    Rewards.Add(rewardInfo is EventPlaceCustomRewardInfo placeInfo ? new EventPlaceCustomReward(placeInfo)
                        : rewardInfo is MilestoneCustomRewardInfo milestoneInfo ? new MilestoneCustomReward(milestoneInfo)
                        : new CustomReward(rewardInfo));
                }
            }

            _lastRewardIndex = info.InventoryModule.LastRewardIndex;

            if (info.InventoryModule.UsedItemsCount != null)
            {
                foreach (var keyValue in info.InventoryModule.UsedItemsCount)
                {
                    UsedItemsCount.Add(keyValue.Key, keyValue.Value);
                }
            }

            if (info.InventoryModule.GainedLeagueRewards != null)
            {
                foreach (var rewardId in info.InventoryModule.GainedLeagueRewards)
                {
                    GainedLeagueRewards.Add(rewardId);
                }
            }

            if (info.InventoryModule.GainedCorpLeagueRewards != null)
            {
                foreach (var rewardId in info.InventoryModule.GainedCorpLeagueRewards)
                {
                    GainedCorpLeagueRewards.Add(rewardId);
                }
            }

            if (info.InventoryModule.UniqueRewards != null)
            {
                // This is the only place the constructor creates UniqueRewards.
                UniqueRewards = new HashSet<string>();
                foreach (var reward in info.InventoryModule.UniqueRewards)
                {
                    UniqueRewards.Add(reward);
                }
            }
        }

        /// <summary>
        /// Returns the concrete item for each info subtype and throws on null or on an unrecognised
        /// type. The milestone chest check comes before the plain chest check, so a milestone info
        /// is never built as a plain CustomChestItem.
        /// </summary>
        public Item CreateItem(ItemInfo info)
        {
            if (info == null)
            {
                throw new Exception("Null item info received");
            }

            if (info is NormalItemInfo)
            {
                return new Item(info);
            }

            var tierResourcePack = info as CustomResourceTierPackInfo;
            if (tierResourcePack != null)
            {
                // Collects the resource items available to this user for the pack's resource type
                // and sorts them in ascending order by how much of that resource each gives, so a
                // higher tier means a larger item.
                var resourceItemsForPack =
                    GameParams.Helper.GetResourceItemsForUser(_user, tierResourcePack.Type)
                        .OrderBy(i => i.Resources.GetValue(tierResourcePack.Type)).ToArray();
                if (resourceItemsForPack.Length == 0)
                {
                    throw new Exception("No suitable item found");
                }

                // PackTier is 1-based and clamped into the list. With three candidates, tier 0
                // gives index 0, tier 2 gives index 1, and tier 5 gives index 2.
                var packTier = Math.Max(0, Math.Min(tierResourcePack.PackTier - 1, resourceItemsForPack.Length - 1));
                return new Item(resourceItemsForPack[packTier].Id, tierResourcePack.Quantity);
            }

            var sPackInfo = info as AutoShipPackInfo;
            if (sPackInfo != null)
            {
                // Walks combat units from highest damage down and stops at the first one whose
                // cost for Multiplicity copies fits within CreditWorth. If none fits, the last
                // unit visited, the lowest-damage one, is kept. If there are no combat units, the
                // id stays empty.
                var shipId = string.Empty;
                var gameParams = GameParams.Instance;
                foreach (var ship in
                    gameParams
                        .GetUnitsParamsByType(UnitParams.CategoryType.Combat)
                        .OrderByDescending(u => u.Damage)) //getting best(most powerful) existing ship
                {
                    shipId = ship.Id;

                    var shipCost = gameParams.SpeedUpParams.GetResourceCost(_user, ship.Resources * sPackInfo.Multiplicity);
                    if (shipCost <= sPackInfo.CreditWorth)
                    {
                        break;
                    }
                }

                // ConvertAutoShipPack then raises the quantity until the pack's cost reaches
                // CreditWorth.
                return ConvertAutoShipPack(shipId, sPackInfo.CreditWorth, sPackInfo.Multiplicity);
            }

            var csPackInfo = info as AutoCountShipPackInfo;
            if (csPackInfo != null)
            {
                // The ship is fixed by the info here, so only the quantity is derived from
                // CreditWorth.
                return ConvertAutoShipPack(csPackInfo.ShipId, csPackInfo.CreditWorth, csPackInfo.Multiplicity);
            }

            var rAutoPackInfo = info as AutoCountResourcePackInfo;
            if (rAutoPackInfo != null)
            {
                // Tier selection works the same way as for the tiered pack above, but the item
                // count is then derived from the credit worth instead of taken from the info.
                var resourceItemsForPack =
                    GameParams.Helper.GetResourceItemsForUser(_user, rAutoPackInfo.Type)
                        .OrderBy(i => i.Resources.GetValue(rAutoPackInfo.Type)).ToArray();
                var packTier = Math.Max(0, Math.Min(rAutoPackInfo.PackTier - 1, resourceItemsForPack.Length - 1));
                var itemParams = resourceItemsForPack[packTier];
                // The cast to double keeps the fraction before rounding up, and the result is at
                // least 1. For CreditWorth 250 and Cost 100, 2.5 rounds up to a count of 3.
                var count = (int)Math.Max(1, Math.Ceiling((double)rAutoPackInfo.CreditWorth / itemParams.Cost));
                return new Item(itemParams.Id, count);
            }

            if (info is CustomResourcePackIteminfo)
            {
                return new CustomResourcePackItem(info as CustomResourcePackIteminfo);
            }

            if (info is CustomShipPackIteminfo)
            {
                return new CustomShipPackItem(info as CustomShipPackIteminfo);
            }

            if (info is CustomPremiumPackInfo)
            {
                return new CustomPremiumPack(info as CustomPremiumPackInfo);
            }

            var milestoneItem = info as CustomChestMilestoneItemInfo;
            if (milestoneItem != null)
            {
                return new CustomChestMilestoneItem(milestoneItem);
            }

            var chest = info as CustomChestItemInfo;
            if (chest != null)
            {
                return new CustomChestItem(chest);
            }

            throw new Exception("Unknown item info received: " + info.GetType() + " " + info.Id);
        }

        /// <summary>
        /// HashSet.Add returns false for an id already present, so each rewardId yields at most one
        /// queued reward. The id is recorded before the inner GiveReward runs, and that call's
        /// result is not returned.
        /// </summary>
        public void GiveReward(string description, ItemInfo[] items, string rewardId)
        {
            if (UniqueRewards == null)
            {
                UniqueRewards = new HashSet<string>();
            }

            if (!UniqueRewards.Add(rewardId))
            {
                return;
            }

            GiveReward(description, items);
        }

        /// <summary>
        /// Starting from one batch of multiplicity ships, quantity grows until the batch cost is at
        /// least creditWorth. If GetResourceCost returns 300, 600 and 900 for one, two and three
        /// batches of 2 ships, a creditWorth of 800 stops at quantity 3 and yields 6 ships.
        /// </summary>
        private CustomShipPackItem ConvertAutoShipPack(string shipId, uint creditWorth, uint multiplicity)
        {
            var gameParams = GameParams.Instance;

            var quantity = 1u;
            var shipResources = gameParams.GetUnitParams(shipId).Resources;
            // Scaling by multiplicity happens once here, and the loop then scales this batch by
            // quantity.
            shipResources *= multiplicity;
            var shipCost = gameParams.SpeedUpParams.GetResourceCost(_user, shipResources);
            while (shipCost < creditWorth)
            {
                quantity++;
                shipCost = gameParams.SpeedUpParams.GetResourceCost(_user, shipResources * quantity);
            }

            return new CustomShipPackItem(shipId, multiplicity * quantity);
        }

        /// <summary>
        /// Every collection is rebuilt from scratch, so entries in info that are not in memory do
        /// not survive.
        /// </summary>
        public override void ToInfo(UserInfo info)
        {
            info.InventoryModule.Items = new List<ItemInfo>();
            foreach (var item in Items)
            {
                info.InventoryModule.Items.Add(item.ToInfo());
            }

            info.InventoryModule.UsedItemsCount = new Dictionary<string, int>();
            foreach (var keyValue in UsedItemsCount)
            {
                info.InventoryModule.UsedItemsCount.Add(keyValue.Key, keyValue.Value);
            }

            info.InventoryModule.Rewards = new List<CustomRewardInfo>();
            foreach (var reward in Rewards)
            {
                info.InventoryModule.Rewards.Add(reward.ToInfo());
            }

            info.InventoryModule.LastRewardIndex = _lastRewardIndex;
            info.InventoryModule.GainedLeagueRewards = GainedLeagueRewards.ToArray();
            info.InventoryModule.GainedCorpLeagueRewards = GainedCorpLeagueRewards.ToArray();
            // When UniqueRewards is null, the value already in info is left as it was.
            if (UniqueRewards != null)
            {
                info.InventoryModule.UniqueRewards = UniqueRewards.ToArray();
            }
        }

        public Item FindItem(ItemParams.UniqueItem item)
        {
            return FindItem(item.ToString());
        }

        /// <summary>
        /// Returns the first entry with a matching id, or null. Since entries are merged by id,
        /// this is the only entry for that id.
        /// </summary>
        public Item FindItem(string id)
        {
            return Items.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// True when any held item with a positive count has parameters of the given type and a
        /// buff type other than Unknown. Parameters are looked up by id through GameParams for
        /// every item.
        /// </summary>
        public bool HasBuffOfType(ItemParams.ItemType type)
        {
            return Items.Select(item => new { item, itemParams = GameParams.Instance.GetItem(item.Id) })
                .Where(a => a.itemParams.Type == type && a.itemParams.BuffType != BoostTypes.Unknown && a.item.Count > 0)
                .Select(a => a.item)
                .Any();
        }

        public int GetItemCount(ItemParams.UniqueItem itemId)
        {
            var item = FindItem(itemId.ToString());
            // Returns 0 for a missing entry, so callers need not check for null.
            return item != null ? item.Count : 0;
        }

        public int GetItemCount(string id)
        {
            var item = FindItem(id);
            return item != null ? item.Count : 0;
        }

        public ItemParams AddItem(ItemParams.UniqueItem item, int count)
        {
            return AddItem(item.ToString(), count);
        }

        /// <summary>
        /// Throws a SharedException for a non-positive count or an unknown id before touching the
        /// inventory. It then grows the existing entry or appends a new one. The item parameters
        /// are returned so callers such as BuyItem can read AutoApply.
        /// </summary>
        public ItemParams AddItem(string id, int count, string source = null)
        {
            if (count <= 0)
            {
                throw new SharedException(ErrorCode.Item_InvalidCount, "Id: " + id + ". Count: " + count);
            }

            var itemParams = GameParams.Instance.GetItem(id);

            if (itemParams == null)
            {
                throw new SharedException(ErrorCode.Params_Null, "Id: " + id);
            }

            var item = FindItem(id);
            if (item == null)
            {
                item = new Item(id, count);
                Items.Add(item);
            }
            else
            {
                item.Count += count;
            }

            // Runs after the count has changed and receives only the amount added, together with
            // the source, which is the chest id when the item came from a chest.
            _user.Context.UserWarnings.OnItemAdded(_user, itemParams, item, count, source);
            return itemParams;
        }

        /// <summary>
        /// When no entry has this id, the passed object itself becomes the inventory entry, with
        /// its previous Count reset to 0 and its ReceiveDate set to now. When an entry already
        /// exists, only that entry's count grows and the passed instance is not stored.
        /// </summary>
        public void AddCustomItem(CustomItem customItem, int count, string source = null)
        {
            if (count <= 0)
            {
                throw new SharedException(ErrorCode.Item_Zero, "Id: " + customItem.Id + " Count: " + count);
            }

            var item = FindItem(customItem.Id);
            if (item == null)
            {
                Items.Add(customItem);
                item = customItem;
                item.Count = 0;
                item.ReceiveDate = SharedTime.Instance.Now;
            }

            item.Count += count;
            _user.Context.UserWarnings.OnItemAdded(_user, customItem.GetItemParams(), item, count, source);
        }

        /// <summary>
        /// Grants each item of the user's promo directly instead of placing the pack in the
        /// inventory, and then records the purchase. Any exception is logged and returned as
        /// System_ExceptionUnhandled. Grants made before the exception stay in place.
        /// </summary>
        public VoidResult ApplyPromoItem(string itemId, string receipt)
        {
            try
            {
                var userPromo = _user.PromoModule[itemId];
                if (userPromo == null)
                {
                    SharedLogs.Instance.LogError(string.Format("UserPromo {0} not found for user {1}", itemId, _user.Id));
                    return ErrorCode.PromoNotFound;
                }

                foreach (var itemInfo in userPromo.IncludedItems)
                {
                    var csPackInfo = itemInfo as CustomShipPackItem;
                    if (csPackInfo != null)
                    {
                        // Power is read before the units are added so that NotifyPowerChanged can
                        // compare against it.
                        var oldPower = _user.Power;
                        var itemParams = csPackInfo.GetItemParams();
                        _user.Planets.Planet.Fleet.AddUnits(itemParams.Units, _unitOwner);
                        _user.Context.ShopWarnings.OnItemBought(new Item(csPackInfo.Id, csPackInfo.Count), itemParams, true);
                        _user.NotifyPowerChanged(oldPower);
                        continue;
                    }

                    var rPackInfo = itemInfo as CustomResourcePackItem;
                    if (rPackInfo != null)
                    {
                        var itemParams = rPackInfo.GetItemParams();
                        // Pack resources go straight to the planet, using the QuestReward reason.
                        _user.Planets.Planet.AddResources(itemParams.Resources, AddResourcesReason.QuestReward);
                        _user.Context.ShopWarnings.OnItemBought(new Item(rPackInfo.Id, rPackInfo.Count), itemParams, true);
                        continue;
                    }

                    var customPremiumPack = itemInfo as CustomPremiumPack;
                    if (customPremiumPack != null)
                    {
                        _user.PremiumModule.AddForPay(customPremiumPack.Quantity);
                        _user.Context.UserWarnings.OnPremiumBought(_user, itemId, customPremiumPack.Quantity);
                    }
                    else
                    {
                        // Any included item that is not one of the three pack types is added to
                        // the inventory as a normal item, not applied.
                        _user.Inventory.AddItem(itemInfo.Id, itemInfo.Count);
                        _user.Context.ShopWarnings.OnItemBought(new Item(itemInfo.Id, itemInfo.Count),
                            GameParams.Instance.GetItem(itemInfo.Id), true);
                    }
                }

                // These updates run only after every included item has been granted without an
                // exception.
                userPromo.IsUsed = true;
                _user.Donated = true;
                _user.PayCount++;
                _user.PromoModule.LastPaymentDate = SharedTime.Instance.Now;
                _user.PromoModule.SetBought(userPromo.PromoItemId); //so that promo doesn't appear to those who already bought it
                _user.Context.UserWarnings.OnPromoBought(_user, userPromo);
            }
            catch (Exception ex)
            {
                SharedLogs.Instance.LogError(string.Format("Error user {0} applying promo {1} ", _user.Id, itemId) + " with exception " + ex);
                return ErrorCode.System_ExceptionUnhandled;
            }

            return ErrorCode.None;
        }

        /// <summary>
        /// Claims one item from a pending reward. Custom items are added with a count of 1, and
        /// normal items with the count from their info. Exceptions are logged and returned as
        /// System_ExceptionUnhandled, and inventory changes already made are kept.
        /// </summary>
        public VoidResult ApplyRewardItem(int rewardId, string itemId)
        {
            try
            {
                var reward = Rewards.FirstOrDefault(r => r.Id == rewardId);
                if (reward == null || reward.Items == null)
                {
                    return ErrorCode.Item_Null;
                }

                var itemInfo = reward.Items.FirstOrDefault(i => i.Id == itemId);
                if (itemInfo == null)
                {
                    return ErrorCode.Item_Null;
                }

                var item = CreateItem(itemInfo);
                var customItem = item as CustomItem;
                if (customItem != null)
                {
                    AddCustomItem(customItem, 1);
                }
                else
                {
                    AddItem(item.Id, item.Count);
                }

                // Custom items carry their own parameters, while normal items are looked up by id.
                var itemParams = customItem != null ? customItem.GetItemParams() : GameParams.Instance.GetItem(item.Id);

                if (itemParams.AutoApply)
                {
                    // Each ApplyItem call consumes exactly one unit, so this applies the whole
                    // claimed count.
                    for (var i = 0; i < item.Count; ++i)
                    {
                        ApplyItem(item.Id, null);
                    }
                }

                // The info is removed only after the grant succeeds, so a throw earlier in the
                // method leaves the item still claimable.
                reward.Items.Remove(itemInfo);
                if (reward.Items.Count == 0)
                {
                    Rewards.Remove(reward);
                }

                _user.Context.ShopWarnings.OnRewardItemApplied(item, itemParams);
                _user.Context.UserWarnings.OnRewardApplied(_user, reward, item);
            }
            catch (Exception ex)
            {
                SharedLogs.Instance.LogError(string.Format("Error user {0} applying reward {1} ", _user.Id, rewardId) + " with exception " + ex);
                return ErrorCode.System_ExceptionUnhandled;
            }

            return ErrorCode.None;
        }

        /// <summary>
        /// Rejects null or empty item arrays. The new reward takes the current index as its id
        /// before the index advances, so index 5 yields reward id 5 and leaves the index at 6.
        /// </summary>
        public VoidResult GiveReward(string description, ItemInfo[] rewardItems)
        {
            if (rewardItems == null || rewardItems.Length < 1)
            {
                return ErrorCode.Item_InvalidCount;
            }

            var reward = new CustomReward(_lastRewardIndex, description, rewardItems, SharedTime.Instance.Now);
            _lastRewardIndex++;
            Rewards.Add(reward);
            return ErrorCode.None;
        }

        /// <summary>
        /// The reward keeps its own id, but the counter still advances by one.
        /// </summary>
        public VoidResult GiveReward(CustomReward reward)
        {
            if (reward == null)
            {
                return ErrorCode.Item_Null;
            }

            _lastRewardIndex++;
            Rewards.Add(reward);
            return ErrorCode.None;
        }

        /// <summary>
        /// Mirrors the checks in ApplyItem but returns codes instead of throwing, and it changes
        /// nothing.
        /// </summary>
        public VoidResult CanApplyItem(string id, ItemTarget target)
        {
            var item = FindItem(id);
            if (item == null)
            {
                return ErrorCode.Item_Null;
            }

            if (item.Count <= 0)
            {
                return ErrorCode.Item_Zero;
            }

            var customItem = item as CustomItem;
            var itemParams = customItem != null ? customItem.GetItemParams() : GameParams.Instance.GetItem(id);
            
            if (itemParams == null)
            {
                return ErrorCode.Params_Null;
            }

            // A chest must be a CustomChestItem with contents; otherwise the result is Item_Null.
            // A chest with Rank above 0 also needs corporation membership and, when member info is
            // available, an EfficiencyTier of at least Rank. For example, Rank 3 with tier 2 fails
            // with Chest_LowRank. When the provider or the member info is missing, the tier check
            // is skipped.
            if (itemParams.Type == ItemParams.ItemType.Chest)
            {
                var chest = customItem as CustomChestItem;
                if (chest != null && chest.Items != null)
                {
                    if (chest.Rank > 0)
                    {
                        if (!_user.Corporations.InCorporation)
                        {
                            return ErrorCode.Chest_NotInCorporation;
                        }

                        if (_user.Context.CorporationMemberInfoProvider != null)
                        {
                            var memberInfo = _user.Context.CorporationMemberInfoProvider.GetInfo(_user.Id);
                            if (memberInfo != null && memberInfo.EfficiencyTier < chest.Rank)
                            {
                                return ErrorCode.Chest_LowRank;
                            }
                        }
                    }
                }
                else
                {
                    return ErrorCode.Item_Null;
                }
            }

            return CanApplyItemInternal(itemParams, target);
        }

        /// <summary>
        /// A SharedException surfaces its own code, and any other exception becomes Unknown; both
        /// are logged. Codes that ApplyItem returns normally, such as Shield_Aggressor, pass
        /// through unchanged.
        /// </summary>
        public VoidResult TryApplyItem(ItemParams.UniqueItem uniqueItem)
        {
            try
            {
                return ApplyItem(uniqueItem);
            }
            catch (Exception ex)
            {
                SharedLogs.Instance.LogError(ex.ToString());
                var sharedEx = ex as SharedException;
                if (sharedEx != null)
                {
                    return sharedEx.Code;
                }

                return ErrorCode.Unknown;
            }
        }

        public VoidResult ApplyItem(ItemParams.UniqueItem uniqueItem)
        {
            return ApplyItem(uniqueItem.ToString(), null);
        }

        /// <summary>
        /// Throws a SharedException when the planet, the item, a positive count or the parameters
        /// are missing. An aggressor trying to use a planet shield gets Shield_Aggressor before
        /// anything is consumed. Effects are cumulative, so one item can grant resources, items,
        /// units and a buff at the same time.
        /// </summary>
        public ErrorCode ApplyItem(string id, ItemTarget target)
        {
            var planet = _user.Planets.Planet;
            if (planet == null)
            {
                throw new SharedException(ErrorCode.Galaxy_PlanetNull);
            }

            var item = FindItem(id);
            if (item == null)
            {
                throw new SharedException(ErrorCode.Item_Null, "Id: " + id);
            }

            if (item.Count <= 0)
            {
                throw new SharedException(ErrorCode.Item_Zero, "Id: " + id);
            }

            var customItem = item as CustomItem;
            var itemParams = customItem != null ? customItem.GetItemParams() : GameParams.Instance.GetItem(id);
            if (itemParams == null)
            {
                throw new SharedException(ErrorCode.Params_Null, "Id: " + id);
            }

            if (itemParams.BuffType == BoostTypes.PlanetShield && _user.IsAggressor)
            {
                return ErrorCode.Shield_Aggressor;
            }

            // The unit is consumed before any effect runs, so an exception from a later step
            // leaves it consumed.
            item.Count--;

            if (itemParams.Type == ItemParams.ItemType.Chest)
            {
                var chest = customItem as CustomChestItem;
                if (chest == null)
                {
                    throw new SharedException(ErrorCode.Item_Null, "Id: " + id);
                }

                // Select is lazy, so CreateItem runs for each chest entry during the loop.
                // Contents are added with the chest id as their source, and custom sub-items are
                // added with a count of 1.
                var chestItems = chest.Items.Select(CreateItem);
                foreach (var chestItem in chestItems)
                {
                    var subCustomItem = chestItem as CustomItem;
                    if (subCustomItem != null)
                    {
                        AddCustomItem(subCustomItem, 1, chest.Id);
                    }
                    else
                    {
                        AddItem(chestItem.Id, chestItem.Count, chest.Id);
                    }

                    var iParams = subCustomItem != null
                        ? subCustomItem.GetItemParams()
                        : GameParams.Instance.GetItem(chestItem.Id);

                    // Auto-apply contents are applied at once through a recursive call, after the
                    // premium or unit chest warning has been raised.
                    if (iParams.AutoApply)
                    {
                        if (iParams.Type == ItemParams.ItemType.Premium)
                        {
                            _user.Context.UserWarnings.OnPremiumChestOpen(planet.User, chest.Id, (uint)itemParams.Quantity);
                        }
                        else if (iParams.Units != null)
                        {
                            _user.Context.UserWarnings.OnUnitChestOpen(_user, iParams.Units, chest.Id);
                        }

                        ApplyItem(chestItem.Id, null);
                    }
                }

                _user.Context.UserWarnings.OnChestOpened(_user, chest);
            }

            // Resources are added for every item type, before the type-specific effects below.
            planet.AddResources(itemParams.Resources, AddResourcesReason.Item);
            if (itemParams.Type == ItemParams.ItemType.Resource)
            {
                // IsShopItem decides whether the income is reported as shop income or as pack
                // income.
                if (itemParams.IsShopItem)
                {
                    planet.User.Context.UserWarnings.OnShopResourceIncome(planet.User, itemParams, item);
                }
                else
                {
                    planet.User.Context.UserWarnings.OnPackResourceIncome(planet.User, itemParams, item);
                }
            }

            if (itemParams.Type == ItemParams.ItemType.Premium)
            {
                planet.User.PremiumModule.AddForFree((uint)itemParams.Quantity);
            }

            // The speed-up runs only when a target is given, and it acts on the target's timeline.
            if (itemParams.Type == ItemParams.ItemType.TimeReduce && target != null)
            {
                SharedLogs.Instance.LogInfo(string.Format("Apply speed up item {0} for user {1} for timeline {2}", id, _user.Id, target.TimelineId));
                planet.User.Timelines.SpeedUpTimelineProcess(target.TimelineId, itemParams.Quantity, itemParams.SpeedUpType);
            }

            // Each listed id is added one at a time, and it is applied immediately only when
            // AutoApplyItems is set.
            if (itemParams.Items != null)
            {
                foreach (var addItemId in itemParams.Items)
                {
                    AddItem(addItemId, 1);
                    if (itemParams.AutoApplyItems)
                    {
                        ApplyItem(addItemId, null);
                    }
                }
            }

            if (itemParams.Units != null)
            {
                // Power is read before the units are added so that NotifyPowerChanged can compare
                // against it.
                var oldPower = _user.Power;
                planet.Fleet.AddUnits(itemParams.Units, _unitOwner);
                _user.NotifyPowerChanged(oldPower);
            }

            // The copy reports a single use, whatever count remains on the entry.
            var itemCopy = new Item(item.Id, 1);

            if (itemParams.BuffType != BoostTypes.Unknown)
            {
                planet.User.Buffs.NAddBuff(itemParams);
                _user.Context.ShopWarnings.OnItemActivated(itemCopy, itemParams);
                planet.User.Context.ShopWarnings.OnApplyItem(planet, id);
            }
            else
            {
                _user.Context.ShopWarnings.OnItemUsed(itemCopy, itemParams);
            }

            // For example, applying two Resource items leaves UsedItemsCount["Resource"] at 2.
            var typeString = itemParams.Type.ToString();
            if (!UsedItemsCount.ContainsKey(typeString))
            {
                UsedItemsCount[typeString] = 0;
            }

            UsedItemsCount[typeString]++;
            _user.Context.UserWarnings.OnItemUsed(_user, itemParams, item, target);

            // Removal happens last, so nested ApplyItem calls for this id can still find the
            // entry.
            if (item.Count == 0)
            {
                Items.Remove(item);
            }

            return ErrorCode.None;
        }

        public bool IsEmpty()
        {
            // Also true for an empty list, and entries whose count is zero or below count as
            // empty.
            return Items.All(item => item.Count <= 0);
        }

        /// <summary>
        /// Checks that the parameters exist, that the item is a shop item and that the count is
        /// positive, in that order. It then prices the purchase from the count and the user's
        /// power. A cost of 0 means the item is unlisted, and otherwise the cost must not exceed
        /// the user's premium total.
        /// </summary>
        public VoidResult CanBuyItem(string id, int count)
        {
            var itemParams = GameParams.Instance.GetItem(id);
            if (itemParams == null)
            {
                return VoidResult.CreateFailed(ErrorCode.Params_Null, id);
            }

            if (!itemParams.IsShopItem)
            {
                return VoidResult.CreateFailed(ErrorCode.Item_NotShopItem, id);
            }

            if (count <= 0)
            {
                return VoidResult.CreateFailed(ErrorCode.Item_InvalidCount, count.ToString());
            }

            var totalCost = itemParams.CalculateTotalCost(count, _user.Power);
            if (totalCost == 0)
            {
                return VoidResult.CreateFailed(ErrorCode.Item_Unlisted, id);
            }

            var success = totalCost <= _user.PremiumModule.Total;
            return success ? VoidResult.CreateSuccess() : VoidResult.CreateFailed(ErrorCode.Premium_NotEnough);
        }

        /// <summary>
        /// Performs no checks of its own. An AutoApply item is applied once, whatever the count.
        /// The cost is computed after adding and applying, so it uses _user.Power as it stands at
        /// that point.
        /// </summary>
        public void BuyItem(string id, int count, ItemTarget target)
        {
            var item = _user.Inventory.AddItem(id, count);
            if (item.AutoApply)
            {
                _user.Inventory.ApplyItem(id, null);
            }

            var totalCost = GameParams.Instance.GetItem(id).CalculateTotalCost(count, _user.Power);
            _user.PremiumModule.Spend(totalCost);
            _user.Context.UserWarnings.OnItemPremiumUsage(_user, item, totalCost, (uint)Math.Max(1, count), target);
            _user.Context.ShopWarnings.OnItemBought(new Item(id, count), item, false);
        }

        /// <summary>
        /// Repeats the first lookups of ApplyRewardItem without changing anything.
        /// </summary>
        public VoidResult CanApplyRewardItem(int rewardId, string itemId)
        {
            var reward = Rewards.FirstOrDefault(r => r.Id == rewardId);
            if (reward == null || reward.Items == null)
            {
                return ErrorCode.Item_Null;
            }

            var itemInfo = reward.Items.FirstOrDefault(i => i.Id == itemId);
            if (itemInfo == null)
            {
                return ErrorCode.Item_Null;
            }

            return ErrorCode.None;
        }

        /// <summary>
        /// Checks only that the parameters exist and that a speed-up target is valid; owning the
        /// item is not required.
        /// </summary>
        public VoidResult CanApplyItemFromStore(string id, ItemTarget target)
        {
            var itemParams = GameParams.Instance.GetItem(id);
            if (itemParams == null)
            {
                return VoidResult.CreateFailed(ErrorCode.Params_Null, id);
            }

            return CanApplyItemInternal(itemParams, target);
        }

        /// <summary>
        /// Only TimeReduce items need a check, which asks the timelines whether the target's
        /// timeline accepts this speed-up type. Target must be non-null for them, and every other
        /// type passes.
        /// </summary>
        private VoidResult CanApplyItemInternal(ItemParams itemParams, ItemTarget target)
        {
            return itemParams.Type == ItemParams.ItemType.TimeReduce
                ? _user.Timelines.CanSpeedUp(target.TimelineId, itemParams.SpeedUpType)
                : ErrorCode.None;
        }
    }
}
